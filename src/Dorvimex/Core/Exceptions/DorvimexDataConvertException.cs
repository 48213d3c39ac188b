/*
 * A named exception deriving from DorvimexExceptionBase. Every constructor forwards straight to
 * the base, and the protected serialization constructor lets the runtime rebuild it from
 * SerializationInfo.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Dorvimex.Core.Exceptions
{
    [Serializable]
    public class DorvimexDataConvertException : DorvimexExceptionBase
    {
        public DorvimexDataConvertException() { }

        public DorvimexDataConvertException(string message) : base(message) { }

        public DorvimexDataConvertException(string message, Exception innerException) : base(message, innerException) { }

        protected DorvimexDataConvertException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
