/*
 * An attribute naming the CSV column a member maps to. The constructor requires the column name
 * and leaves Translator empty and EnumType null, both of which named arguments can set.
 */
#region

using System;

#endregion

namespace Dorvimex.Core.Libraries.CSV
{
    public class CSVDataAttribute : Attribute
    {
        public string Column;
        public string Translator;
        public Type EnumType;

        private CSVDataAttribute() { }

        //csv의 어떤 column에 매칭시킬 것인지 설정
        public CSVDataAttribute(string columnName)
        {
            Column = columnName;
            Translator = string.Empty;
            EnumType = null;
        }
    }
}
