/*
 * Groups four values as a protobuf-net contract with tags 10 through 40. The four-argument
 * constructor sets them, or the empty constructor leaves them at defaults for deserialization.
 */
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class DorvimexTuple<T1, T2, T3, T4>
    {
        [ProtoMember(10)]  public T1 item1 = default(T1);
        [ProtoMember(20)]  public T2 item2 = default(T2);
        [ProtoMember(30)]  public T3 item3 = default(T3);
        [ProtoMember(40)]  public T4 item4 = default(T4);

        public DorvimexTuple(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
            this.item4 = item4;
        }

        public DorvimexTuple() { }

        /// <summary>
        /// This is an overload for this tuple type, not an override of object.Equals. It checks
        /// items in order and stops at the first mismatch.
        /// </summary>
        public bool Equals(DorvimexTuple<T1, T2, T3, T4> obj)
        {
            return item1.Equals(obj.item1) && item2.Equals(obj.item2) && item3.Equals(obj.item3) && item4.Equals(obj.item4);
        }
    }
}
