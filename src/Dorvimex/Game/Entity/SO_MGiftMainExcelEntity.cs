/*
 * Holds one milk-gift generation row: the fixed first items and main category, and numeric tuning
 * values such as the item count range, total value, main item ratio, soul gem chance and diamond
 * threshold. It also holds one true/false flag per item category. avalibleTable turns those flags
 * into a category lookup by reflection, and getOneItemAvalible reads it. StringToItemList parses
 * item cells for the CSV loader.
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
public class SO_MGiftMainExcelEntity : DataWithID<string>
{
    public override string ID
    {
        get
        {
            return id;
        }
    }
    [CSVData("id")
    ,ProtoMember(10)
    ]
    public string id
    {
        get;
        set;
    }
    [CSVData("firstItems",Translator="StringToItemList"),
    ProtoMember(11)
    ]
    public List<ItemDBEntity> firstItems
    {
        get;
        set;
    }
    /// <summary>
    /// Parsed by the generic enum translator as a MilkItemCategory, the same enum that
    /// avalibleTable uses as its key.
    /// </summary>
    [CSVData("firstMainItemCategory",Translator="StringToEnumObject",EnumType=typeof(MilkItemCategory)),
    ProtoMember(12)]
    public MilkItemCategory firstMainItemCategory
    {
        get;
        set;
    }
    [CSVData("NOneAndLarger",Translator="StringToFloat"),
    ProtoMember(13)
    ]
    public float NOneAndLarger
    {
        get;
        set;
    }
    [CSVData("NOneAndSmaller",Translator="StringToFloat"),
    ProtoMember(14)
    ]
    public float NOneAndSmaller
    {
        get;
        set;
    }
    [CSVData("itemCount",Translator="StringToIntRange"),
    ProtoMember(20)
    ]
    public IntRange itemCount
    {
        get;
        set;
    }
    [CSVData("totalItemValues",Translator="StringToFloat"),
    ProtoMember(21)
    ]
    public float totalItemValues
    {
        get;
        set;
    }
    [CSVData("mainItemRatio",Translator="StringToFloat"),
    ProtoMember(22)
    ]
    public float mainItemRatio
    {
        get;
        set;
    }
    [CSVData("soulGemChance",Translator="StringToFloat"),
    ProtoMember(28)
    ]
    public float soulGemChance
    {
        get;
        set;
    }
    /// <summary>
    /// This flag and the other bool flags below are read by property name through avalibleTable.
    /// Renaming one away from its category name drops it from the table.
    /// </summary>
    [CSVData("SoulGem_R",Translator="StringToTFBool"),
    ProtoMember(30)]
    public bool SoulGem_R
    {
        get;
        set;
    }
    [CSVData("SoulGem_SR",Translator="StringToTFBool"),
    ProtoMember(40)
    ]
    public bool SoulGem_SR
    {
        get;
        set;
    }
    [CSVData("SoulGem_UR",Translator="StringToTFBool"),
    ProtoMember(50)
    ]
    public bool SoulGem_UR
    {
        get;
        set;
    }
    [CSVData("diamondThreshold",Translator="StringToInt"),
    ProtoMember(60)]
    public int diamondThreshold
    {
        get;
        set;
    }
    [CSVData("Diamond",Translator="StringToFloat"),ProtoMember(65)]
    public float Diamond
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
    [CSVData("Sub_AwakenCrystal",Translator="StringToTFBool"),
    ProtoMember(100)]
    public bool Sub_AwakenCrystal
    {
        get;
        set;
    }
    [CSVData("Sub_EquipCrystal",Translator="StringToTFBool"),
    ProtoMember(110)
    ]
    public bool Sub_EquipCrystal
    {
        get;
        set;
    }
    [CSVData("Sub_AwakenMaterial",Translator="StringToTFBool"),
    ProtoMember(120)]
    public bool Sub_AwakenMaterial
    {
        get;
        set;
    }
    [CSVData("Sub_EquipMaterial",Translator="StringToTFBool"),
    ProtoMember(130)]
    public bool Sub_EquipMaterial
    {
        get;
        set;
    }
    [CSVData("Sub_SweepTicket",Translator="StringToTFBool"),
    ProtoMember(140)
    ]
    public bool Sub_SweepTicket
    {
        get;
        set;
    }
    [CSVData("Sub_RouletteTicket",Translator="StringToTFBool"),
    ProtoMember(150)]
    public bool Sub_RouletteTicket
    {
        get;
        set;
    }
    [CSVData("Sub_EnergyPotion",Translator="StringToTFBool"),
    ProtoMember(160)]
    public bool Sub_EnergyPotion
    {
        get;
        set;
    }
    [CSVData("Sub_EnchantCoin",Translator="StringToTFBool"),
    ProtoMember(170)
    ]
    public bool Sub_EnchantCoin
    {
        get;
        set;
    }
    [CSVData("Sub_GachaTicket",Translator="StringToTFBool"),
    ProtoMember(180)
    ]
    public bool Sub_GachaTicket
    {
        get;
        set;
    }
    [CSVData("Sub_Gold",Translator="StringToTFBool"),
    ProtoMember(190)]
    public bool Sub_Gold
    {
        get;
        set;
    }
    /// <summary>
    /// Cache for avalibleTable: null until the first read, then never rebuilt, so later changes to
    /// the flag properties are not seen.
    /// </summary>
    Dictionary<MilkItemCategory, bool> _avalibleTable;
    /// <summary>
    /// Built on first access by reflecting over this object's public properties. A property is
    /// included only when its name is exactly, case included, a MilkItemCategory member name and
    /// its value is a bool. Float properties such as Diamond or Ticket_SR are therefore left out
    /// even if their names are categories, and they read as unavailable.
    /// </summary>
    public Dictionary<MilkItemCategory, bool> avalibleTable
    {
        get
        {
            if (_avalibleTable == null)
            {
                _avalibleTable = new Dictionary<MilkItemCategory, bool>();

                foreach (PropertyInfo prop in this.GetType().GetProperties())
                {
                    if (System.Enum.IsDefined(typeof(MilkItemCategory), prop.Name))
                    {
                        object obj = prop.GetValue(this, null);
                        if (obj.GetType() == typeof(bool))
                        {
                            // IsDefined has already confirmed the name, so parsing it back to the
                            // enum value cannot fail here.
                            MilkItemCategory category = (MilkItemCategory)System.Enum.Parse(typeof(MilkItemCategory), prop.Name);
                            _avalibleTable.Add(category, (bool)obj);
                        }
                    }
                }
            }
            return _avalibleTable;
        }

    }
    /// <summary>
    /// True only when the category has an entry and that entry is true. A category with no matching
    /// bool property counts as unavailable rather than throwing.
    /// </summary>
    public bool getOneItemAvalible(MilkItemCategory category)
    {
        return (avalibleTable.ContainsKey(category)) && (avalibleTable[category] == true);
    }
    /// <summary>
    /// Parses the same way as the mission table. Line breaks are removed and an empty cell gives an
    /// empty list. Only rows of exactly two numbers, item id then quantity, become items; any other
    /// row is skipped.
    /// </summary>
    public object StringToItemList(string str)
    {
        str = str.Replace("\n", String.Empty);
        str = str.Replace("\r", String.Empty);

        if (str == System.String.Empty || str == null)
        {
            return new List<ItemDBEntity>();
        }
        List<ItemDBEntity> rtv = new List<ItemDBEntity>();
        List<StringList> strlist = (List<StringList>)StringToListOfStringList(str);
        foreach (var str2 in strlist)
        {
            if (str2.List.Count == 2)
            {
                try
                {
                    ItemDBEntity entity = new ItemDBEntity();
                    entity.itemId = Convert.ToInt32(str2.List[0]);
                    entity.quantity = Convert.ToInt32(str2.List[1]);
                    rtv.Add(entity);
                }
                catch (Exception)
                {
                }
            }

        }
        return rtv;
    }
}
}
