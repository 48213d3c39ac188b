using System;
using System.Collections.Generic;
using System.Globalization;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// Base of every table row. The StringToXXX translators turn one CSV cell into the value of a
    /// column (CSVDataAttribute.Translator names them); they are public and return object so that
    /// the CSV loader finds them by name. Line breaks in a cell are dropped, a null or empty cell
    /// gives the empty value of its kind, and a malformed number throws.
    /// Lists are written "a,b,c", lists of lists "a,b|c,d", ranges "start,end" (both ends
    /// included).
    /// </summary>
    public class DataBase
    {
        private const char LIST_SEPARATOR = ',';
        private const char LIST_OF_LIST_SEPARATOR = '|';

        private static string Clean(string str)
        {
            if (str == null) {
                return string.Empty;
            }
            return str.Replace("\n", string.Empty).Replace("\r", string.Empty).Trim();
        }

        private static List<string> Split(string str, char separator)
        {
            var result = new List<string>();
            foreach (var part in Clean(str).Split(separator)) {
                var item = part.Trim();
                if (item != string.Empty) {
                    result.Add(item);
                }
            }
            return result;
        }

        public object StringToInt(string str)
        {
            str = Clean(str);
            if (str == string.Empty) {
                return 0;
            }
            return int.Parse(str, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As StringToInt, but an empty cell gives -1 (no value).
        /// </summary>
        public object StringToIntNullReturnNegative(string str)
        {
            if (Clean(str) == string.Empty) {
                return -1;
            }
            return StringToInt(str);
        }

        public object StringToFloat(string str)
        {
            str = Clean(str);
            if (str == string.Empty) {
                return 0f;
            }
            return float.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "T", "TRUE" or "1" (any case) is true; anything else, the empty cell included, is false.
        /// </summary>
        public object StringToTFBool(string str)
        {
            str = Clean(str).ToUpperInvariant();
            return str == "T" || str == "TRUE" || str == "1";
        }

        /// <summary>
        /// Takes the member's name (any case) or its number; an empty cell gives the enum's zero
        /// value, an unknown name throws.
        /// </summary>
        public object StringToEnumObject(string str, Type enumType)
        {
            str = Clean(str);
            if (str == string.Empty) {
                return Enum.ToObject(enumType, 0);
            }
            return Enum.Parse(enumType, str, true);
        }

        public object StringToStringList(string str)
        {
            return Split(str, LIST_SEPARATOR);
        }

        public object StringToIntList(string str)
        {
            return Split(str, LIST_SEPARATOR).ConvertAll(s => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture));
        }

        public object StringToFloatList(string str)
        {
            return Split(str, LIST_SEPARATOR).ConvertAll(s => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        public object StringToListOfStringList(string str)
        {
            var result = new List<StringList>();
            foreach (var part in Split(str, LIST_OF_LIST_SEPARATOR)) {
                var inner = new StringList();
                inner.List = Split(part, LIST_SEPARATOR);
                result.Add(inner);
            }
            return result;
        }

        /// <summary>
        /// "k,v|k,v"; a later pair with the same key replaces the earlier one, a pair without two
        /// numbers throws.
        /// </summary>
        public object StringToIntIntDictionary(string str)
        {
            var result = new Dictionary<int, int>();
            foreach (var pair in (List<StringList>)StringToListOfStringList(str)) {
                if (pair.List.Count != 2) {
                    throw new FormatException("expected key,value: " + string.Join(",", pair.List.ToArray()));
                }
                result[(int)StringToInt(pair.List[0])] = (int)StringToInt(pair.List[1]);
            }
            return result;
        }

        /// <summary>
        /// "start,end" with both ends included, or one number for a range of just that number; an
        /// empty cell gives the empty range at 0.
        /// </summary>
        public object StringToIntRange(string str)
        {
            var values = (List<int>)StringToIntList(str);
            if (values.Count == 0) {
                return new IntRange(0, 0);
            }
            var first = values[0];
            var last = values[values.Count > 1 ? 1 : 0];
            return new IntRange(Math.Min(first, last), Math.Max(first, last) + 1);
        }

        /// <summary>
        /// "start,end", or one number for the range of just that value.
        /// </summary>
        public object StringToFloatRange(string str)
        {
            var values = (List<float>)StringToFloatList(str);
            if (values.Count == 0) {
                return new FloatRange(0f, 0f);
            }
            return new FloatRange(values[0], values[values.Count > 1 ? 1 : 0]);
        }
    }
}
