/*
 * Holds an item ID and a ratio parsed from text of the form "itemId:ratio".
 */
using System;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ItemRatio
    {
        [ProtoMember(10)]
        public int itemId { get; set; }

        [ProtoMember(20)]
        public float ratio { get; set; }

        /// <summary>
        /// 通过字符串获得回购返还的信息
        /// </summary>
        public static ItemRatio StringToItemRatio(string str)
        {
            // Returns null for null input, for text that is empty once line breaks are removed,
            // and for any field count other than two. Non-numeric fields make Convert throw.
            if (str == null)
                return null;

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            if (str == string.Empty || str == null)
                return null;
            
            ItemRatio rank = new ItemRatio();

            string[] section = str.Split(":".ToCharArray());

            if (section.Length != 2)
                return null;
            rank.itemId = Convert.ToInt32(section[0]);
            // Example: "1001:0.5" gives itemId 1001 and ratio 0.5. The invariant culture means '.'
            // is always the decimal separator.
            rank.ratio= Convert.ToSingle(section[1], System.Globalization.CultureInfo.InvariantCulture);

            return rank;
        }
    }
}
