/*
 * Protobuf message that holds two item lists, drops and sweep rewards. Each list starts empty
 * rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class DropAndSweepItemList
    {
        [ProtoMember(10)]
        public List<ItemDBEntity> dropItemList
            = new List<ItemDBEntity>();

        [ProtoMember(20)]
        public List<ItemDBEntity> sweepItemList
            = new List<ItemDBEntity>();

    }
}
