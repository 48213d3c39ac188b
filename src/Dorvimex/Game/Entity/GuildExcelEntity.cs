/*
 * Loads guild image rows from CSV, mapping the integer ID column to an image name, and exposes a
 * shared manager instance for lookups by that ID.
 */
using UnityEngine;

using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildImageExcelEntity : DataWithID<int>
    {
        [ProtoMember(10)]
        [CSVData("ID", Translator = "StringToInt")]
        public int Id { get; set; }

        [ProtoMember(20)]
        [CSVData("Name")]
        public string Name { get; set; }

        public override int ID
        {
            get
            {
                return this.Id;
            }
        }
    }
    public class GuildImageExcelManager : DataWithIDManager<GuildImageExcelEntity, int>
    {
        public static GuildImageExcelManager Instance = new GuildImageExcelManager();
    }
}
