/*
 * A gift-name row whose only stored text is the picture. Name and desc are fetched from the
 * localizer on every read, keyed by id in separate name and description categories.
 */
using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;


namespace Dorvimex.Game.Entity
{
[ProtoContract]
public class MilkGiftNameExcelEntity : DataWithID<string>
{
    [CSVData("id"),
    ProtoMember(10)]
    public string id
    {
        get;
        set;
    }
    private static string s_MilkGiftNameCategory = "MilkGiftNameCategory";
    public string name
    {
        get
        {
            return Localizer.GetLocalization(s_MilkGiftNameCategory, id, true);
        }
    }
    [CSVData("pic"),
    ProtoMember(30)]
    public string pic
    {
        get;
        set;
    }
    private static string s_MilkGiftDescCategory = "MilkGiftDescCategory";
    public string desc
    {
        get
        {
            return Localizer.GetLocalization(s_MilkGiftDescCategory, id, true);
        }
    }
    public override string ID
    {
        get
        {
            return id;
        }
    }
}
}
