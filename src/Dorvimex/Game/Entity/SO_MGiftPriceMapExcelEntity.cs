/*
 * Holds one milk-gift price row: a sequence range with inclusive bounds and a float price per item
 * category. isMatch tests whether a sequence number falls in the range. priceTable gathers the
 * per-category prices by reflection so getOneItemPrice can look them up by MilkItemCategory. The
 * row's key is sequenceMapId.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using System.Reflection;
using Dorvimex.Core.DataStructures;


namespace Dorvimex.Game.Entity
{
    using Utilities;
[ProtoContract]
public class SO_MGiftPriceMapExcelEntity : DataWithID<int>
{
    [CSVData("sequenceMapId",Translator="StringToInt"),
    ProtoMember(10)
    ]
    public int sequenceMapId
    {
        get;
        set;
    }
    [CSVData("sequenceForm",Translator="StringToInt"),
    ProtoMember(20)
    ]
    public int sequenceForm
    {
        get;
        set;
    }
    [CSVData("sequenceTo",Translator="StringToInt"),
    ProtoMember(30)
    ]
    public int sequenceTo
    {
        get;
        set;
    }
    /// <summary>
    /// Both bounds are inclusive, and -1 leaves a bound open. With sequenceForm 3 and sequenceTo
    /// -1, sequence 3 and anything above match while 2 does not. With both bounds at -1, every
    /// sequence matches.
    /// </summary>
    public bool isMatch(int sequence)
    {
        bool flag1 = false;
        if (sequenceForm==-1||sequence >= sequenceForm)
        {
            
            flag1 = true;
        }
        bool flag2 = false;
        if (sequenceTo == -1||sequence <= sequenceTo)
        {
            
            flag2 = true;
        }
        return (flag1 && flag2);
    }
    /// <summary>
    /// This float and the others below are category prices that priceTable picks up through their
    /// property names.
    /// </summary>
    [CSVData("SoulGem_R",Translator="StringToFloat"),
    ProtoMember(40)
    ]
    public float SoulGem_R
    {
        get;
        set;
    }
    [CSVData("SoulGem_SR",Translator="StringToFloat"),
    ProtoMember(50)
    ]
    public float SoulGem_SR
    {
        get;
        set;
    }
    [CSVData("SoulGem_UR",Translator="StringToFloat"),
    ProtoMember(60)
    ]
    public float SoulGem_UR
    {
        get;
        set;
    }
    [CSVData("Ticket_SR",Translator="StringToFloat"),
    ProtoMember(70)
    ]
    public float Ticket_SR
    {
        get;
        set;
    }
    [CSVData("Ticket_SRUR",Translator="StringToFloat"),
    ProtoMember(80)
    ]
    public float Ticket_SRUR
    {
        get;
        set;
    }
    [CSVData("Diamond",Translator="StringToFloat"),
    ProtoMember(90)
    ]
    public float Diamond
    {
        get;
        set;
    }
    [CSVData("Sub_AwakenCrystal",Translator="StringToFloat"),
    ProtoMember(100)
    ]
    public float Sub_AwakenCrystal
    {
        get;
        set;
    }
    [CSVData("Sub_EquipCrystal",Translator="StringToFloat"),
    ProtoMember(110)
    ]
    public float Sub_EquipCrystal
    {
        get;
        set;
    }
    [CSVData("Sub_AwakenMaterial",Translator="StringToFloat"),
    ProtoMember(120)
    ]
    public float Sub_AwakenMaterial
    {
        get;
        set;
    }
    [CSVData("Sub_EquipMaterial",Translator="StringToFloat"),
    ProtoMember(130)
    ]
    public float Sub_EquipMaterial
    {
        get;
        set;
    }
    [CSVData("Sub_SweepTicket",Translator="StringToFloat"),
    ProtoMember(140)
    ]
    public float Sub_SweepTicket
    {
        get;
        set;
    }
    [CSVData("Sub_RouletteTicket",Translator="StringToFloat"),
    ProtoMember(150)
    ]
    public float Sub_RouletteTicket
    {
        get;
        set;
    }
    [CSVData("Sub_EnergyPotion",Translator="StringToFloat"),
    ProtoMember(160)
    ]
    public float Sub_EnergyPotion
    {
        get;
        set;
    }
    [CSVData("Sub_EnchantCoin",Translator="StringToFloat"),
    ProtoMember(170)
    ]
    public float Sub_EnchantCoin
    {
        get;
        set;
    }
    [CSVData("Sub_GachaTicket",Translator="StringToFloat"),
    ProtoMember(180)
    ]
    public float Sub_GachaTicket
    {
        get;
        set;
    }
    [CSVData("Sub_Gold",Translator="StringToFloat"),
    ProtoMember(190)
    ]
    public float Sub_Gold
    {
        get;
        set;
    }
    /// <summary>
    /// Cache for priceTable, built once on first read and not refreshed afterwards.
    /// </summary>
    Dictionary<MilkItemCategory, float> _priceTable;
    /// <summary>
    /// Reflection picks the public properties whose names are exactly MilkItemCategory member names
    /// and whose value is a float. The int sequence fields never enter, even if named like a
    /// category. Names must match enum members letter for letter, so renaming a price property
    /// drops it from the table.
    /// </summary>
    public Dictionary<MilkItemCategory, float> priceTable
    {
        get
        {
            if (_priceTable == null)
            {
                _priceTable = new Dictionary<MilkItemCategory, float>();

                foreach (PropertyInfo prop in this.GetType().GetProperties())
                {
                    if (System.Enum.IsDefined(typeof(MilkItemCategory), prop.Name))
                    {
                        object obj = prop.GetValue(this, null);
                        if (obj.GetType() == typeof(float))
                        {
                            MilkItemCategory category = (MilkItemCategory)System.Enum.Parse(typeof(MilkItemCategory), prop.Name);
                            _priceTable.Add(category, (float)obj);
                        }
                    }
                }
            }
            return _priceTable;
        }

    }
    /// <summary>
    /// A category without a float property returns float.MaxValue, larger than any finite price,
    /// instead of throwing.
    /// </summary>
    public float getOneItemPrice(MilkItemCategory category)
    {
        if (priceTable.ContainsKey(category))
        {
            return priceTable[category];
        }
        else
        {
            return float.MaxValue;
        }
    }
    /// <summary>
    /// The table key is sequenceMapId, not either sequence bound.
    /// </summary>
    public override int ID
    {
        get
        {
            return sequenceMapId;
        }

    }
}
}
