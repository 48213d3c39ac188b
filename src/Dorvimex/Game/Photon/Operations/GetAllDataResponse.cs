/*
 * Carries the reply to the GetAllData operation: player data, a set of PlayerDataType values, an
 * XWholeDatas block and a map from PlayerPartialData to HeroDBEntity. The sender builds it with
 * the public constructor and calls Serialize to get a string. The receiver calls
 * CreateInstanceFromString, which makes an empty instance and fills it through Deserialize.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XData;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetAllDataResponse : ResponseBase
    {
        /// <summary>
        /// Stores the given references as they are, so a null argument replaces the field's default
        /// empty collection with null.
        /// </summary>
        public GetAllDataResponse(PlayerData playerData, HashSet<PlayerDataType> ignoreDataType, XWholeDatas xWholeData,
            Dictionary<PlayerPartialData, HeroDBEntity> friendList)
        {
            this.playerData = playerData;
            this.ignoreDataType = ignoreDataType;
            this.xWholeData = xWholeData;
            this.friendList = friendList;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetAllData; }
        }

        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetAllDataResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetAllDataResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetAllDataResponse>(str);
            // A null decode leaves every field at its current value, so on the
            // CreateInstanceFromString path playerData stays null and the collections stay empty.
            if (operation != null)
            {
                playerData = operation.playerData;
                ignoreDataType = operation.ignoreDataType;
                xWholeData = operation.xWholeData;
                friendList = operation.friendList;
            }
        }

        private GetAllDataResponse()
        {
        }

        [ProtoMember(10)] public PlayerData playerData;
        [ProtoMember(20)] public HashSet<PlayerDataType> ignoreDataType = new HashSet<PlayerDataType>();
        [ProtoMember(30)] public XWholeDatas xWholeData = new XWholeDatas();
        [ProtoMember(40)] public Dictionary<PlayerPartialData, HeroDBEntity> friendList = new Dictionary<PlayerPartialData, HeroDBEntity>();
    }
}
