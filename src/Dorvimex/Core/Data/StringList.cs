using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// One inner list of a table cell read by DataBase.StringToListOfStringList, kept as a class
    /// so that a list of them can be serialized with the rest of a row.
    /// </summary>
    [ProtoContract]
    public class StringList
    {
        [ProtoMember(10)]
        public List<string> List = new List<string>();
    }
}
