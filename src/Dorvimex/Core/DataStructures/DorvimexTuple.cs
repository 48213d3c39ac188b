/*
 * Wraps a single value as a protobuf-net contract under tag 10, and Equals compares it with the
 * other wrapper's value.
 */
using System;
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class DorvimexTuple<T1>
    {
        [ProtoMember(10)]  public T1 item1 = default(T1);

        public DorvimexTuple(T1 item1)
        {
            this.item1 = item1;
        }

        public DorvimexTuple() { }

        public bool Equals(DorvimexTuple<T1> obj) { return item1.Equals(obj.item1); }
    }
}
