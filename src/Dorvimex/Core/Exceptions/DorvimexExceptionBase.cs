/*
 * Common base for the exception types here, deriving from Exception and marked Serializable. Each
 * constructor passes its message, inner exception or serialization data straight to Exception.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Dorvimex.Core.Exceptions
{
    [Serializable]
    public class DorvimexExceptionBase : Exception
    {
        public DorvimexExceptionBase() { }

        public DorvimexExceptionBase(string message) : base(message) { }

        public DorvimexExceptionBase(string message, Exception innerException) : base(message, innerException) { }

        protected DorvimexExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
