/*
 * Holds two values of any types as a protobuf-net contract under tags 10 and 20, and Equals
 * compares both items using each item's own Equals.
 */
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class DorvimexTuple<T1, T2>
    {
        [ProtoMember(10)]  public T1 item1 = default(T1);
        [ProtoMember(20)]  public T2 item2 = default(T2);

        public DorvimexTuple(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }

        public DorvimexTuple() { }

        public bool Equals(DorvimexTuple<T1, T2> obj) { return item1.Equals(obj.item1) && item2.Equals(obj.item2); }
    }
}
