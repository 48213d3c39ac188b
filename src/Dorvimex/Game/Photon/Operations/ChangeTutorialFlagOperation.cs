/*
 * Sends one integer tutorial flag value under the ChangeTutorialFlag op code and carries back only
 * a result code. Each class serializes itself to a string with OperationBase.Serialize.
 * CreateInstanceFromString builds an empty instance through the private constructor, and
 * Deserialize copies the decoded fields onto it, leaving them alone when decoding returns null.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ChangeTutorialFlagRequest : RequestBase
    {    
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
        [ProtoMember(10)] public int value;

        private ChangeTutorialFlagRequest() { }

        public ChangeTutorialFlagRequest(int value)
        {
            this.value = value;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.ChangeTutorialFlag; }
        }
        
        /// <summary>
        /// Returns the NoConstraint enum name as a string, whereas the sigil requests in this
        /// namespace return SigilSystem.
        /// </summary>
        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }
        
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            ChangeTutorialFlagRequest t = new ChangeTutorialFlagRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ChangeTutorialFlagRequest>(this);
        }

        public override void Deserialize(string str)
        {
            ChangeTutorialFlagRequest t = OperationBase.Deserialize<ChangeTutorialFlagRequest>(str);
            // Only value and the page list are copied, so a field added to the contract later must
            // be added here too or it will be dropped on parsing.
            if (t != null)
            {
			value = t.value;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ChangeTutorialFlagResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;

        private ChangeTutorialFlagResponse() { }

        public ChangeTutorialFlagResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        /// <summary>
        /// Returns the same op code as ChangeTutorialFlagRequest.
        /// </summary>
        public override byte Code
        {
            get { return (byte)GameOPCode.ChangeTutorialFlag; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            ChangeTutorialFlagResponse t = new ChangeTutorialFlagResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<ChangeTutorialFlagResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // With a null decode, resultCode keeps its default, the enum's zero value.
            ChangeTutorialFlagResponse t = OperationBase.Deserialize<ChangeTutorialFlagResponse>(str);
            if (t != null)
            {
			resultCode = t.resultCode;
            }
        }
        
    }
}
