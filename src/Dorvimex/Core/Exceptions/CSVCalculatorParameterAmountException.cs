/*
 * A named exception deriving from DorvimexExceptionBase, so catching the base also catches it. Its
 * four constructors only forward to the base, and the protected one restores it from
 * SerializationInfo during deserialization.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Dorvimex.Core.Exceptions
{
    [Serializable]
    public class CSVCalculatorParameterAmountException : DorvimexExceptionBase
    {
        public CSVCalculatorParameterAmountException() { }

        public CSVCalculatorParameterAmountException(string message) : base(message) { }

        public CSVCalculatorParameterAmountException(string message, Exception innerException) : base(message, innerException) { }

        protected CSVCalculatorParameterAmountException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
