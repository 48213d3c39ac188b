/*
 * Request for SendRivalMessage carrying the message text at tag 10 beside the tag-1 page list. The
 * public constructor sets the text. CreateInstanceFromString with Deserialize restores the text
 * and the list on the receiving side, and levelConstraintName names the GuildPage subsystem.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendRivalMessageRequest : RequestBase
    {
        // NECESSARY
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Starts as an empty string, not null. The constructor stores its argument as given,
        /// without trimming or checks.
        /// </summary>
        [ProtoMember( 10 )]
        public string messageContent = string.Empty;

        private SendRivalMessageRequest()
        {
        }

        /// <summary>
        /// Sets only the message text. The page list keeps its empty initial list.
        /// </summary>
        public SendRivalMessageRequest( string messageContent )
        {
            this.messageContent = messageContent;
        }

        // NECESSARY
        public override byte Code
        {
            get
            {
                return (byte)PhotonOperationCode.SendRivalMessage;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.GuildPage.ToString();
            }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return _pageList;
            }
            set
            {
                _pageList = value;
            }
        }

        // NECESSARY
        public override RequestBase CreateInstanceFromString( string str )
        {
            // An unfilled result here has an empty message and an empty page list.
            SendRivalMessageRequest selField = new SendRivalMessageRequest();
            selField.Deserialize( str );
            return selField;
        }

        // NECESSARY
        public override string Serialize()
        {
            return Serialize<SendRivalMessageRequest>( this );
        }

        // NECESSARY
        public override void Deserialize( string str )
        {
            SendRivalMessageRequest selDeserializedData = Deserialize<SendRivalMessageRequest>( str );
            // A null decode leaves the text and the list alone. Otherwise both are copied from the
            // decoded request.
            if ( selDeserializedData != null )
            {
                messageContent = selDeserializedData.messageContent;
                pageList       = selDeserializedData.pageList;
            }
        }
    }
}
