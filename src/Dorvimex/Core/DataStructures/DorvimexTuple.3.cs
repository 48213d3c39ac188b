/*
 * Groups three values as a protobuf-net contract with tags 10, 20 and 30. The parameterless
 * constructor leaves defaults for the serializer to fill, and Equals needs all three items to
 * match.
 */
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class DorvimexTuple<T1, T2, T3>
    {
        [ProtoMember(10)]  public T1 item1 = default(T1);
        [ProtoMember(20)]  public T2 item2 = default(T2);
        [ProtoMember(30)]  public T3 item3 = default(T3);

        public DorvimexTuple(T1 item1, T2 item2, T3 item3)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
        }

        public DorvimexTuple() { }

        public bool Equals(DorvimexTuple<T1, T2, T3> obj) { return item1.Equals(obj.item1) && item2.Equals(obj.item2) && item3.Equals(obj.item3); }
    }
}
