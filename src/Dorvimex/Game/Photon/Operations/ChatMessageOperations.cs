/*
 * Defines the protobuf-net messages for joining and leaving chat rooms, for sending a chat
 * message, and for pushing a sent message out as an event. Each request keeps a page list under
 * tag 1, exposed through the overridden pageList property, and returns the ChatPage subsystem name
 * as its level constraint. The request and response of one operation return the same Code: 29, 30
 * or 31. In every class, Serialize hands this instance to the base helper.
 * CreateInstanceFromString builds an empty instance through the private constructor, then
 * Deserialize decodes a temporary object and copies its fields over; if decoding yields null, the
 * fields keep their current values.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Marked ProtoContract so protobuf-net encodes only the ProtoMember fields, each by its tag
    /// number. Renumbering a tag stops data written with the old number from decoding into that
    /// field.
    /// </summary>
    [ProtoContract]
    public class JoinChatRoomsRequest : RequestBase
    {
        /// <summary>
        /// Backing store for pageList, serialized under tag 1. It starts as an empty list, so a
        /// request built without pages still holds a non-null list.
        /// </summary>
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Private parameterless constructor used by CreateInstanceFromString. All fields keep
        /// their initializers, so pageList starts empty.
        /// </summary>
        JoinChatRoomsRequest()
        {

        }

        /// <summary>
        /// Public constructor that never reads its int argument, leaving the request with only an
        /// empty page list.
        /// </summary>
        public JoinChatRoomsRequest(int redundantInt)
        {
        }

        public override byte Code
        {
            // Operation number 29, the same value JoinChatRoomsResponse.Code returns.
            get { return 29; }
        }

        public override string levelConstraintName
        {
            // Returns the enum member's name through ToString, which is "ChatPage" here. Renaming
            // that enum member changes this string.
            get { return SubSystemType.ChatPage.ToString(); }
        } 
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            // Replaces the list reference instead of copying its items, so the caller's list
            // becomes this request's list.
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            // The empty instance is filled in place by Deserialize instead of being returned from
            // the decode helper directly.
            var operation = new JoinChatRoomsRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            // Decodes into a separate object whose fields are then moved onto this instance.
            var operation = Deserialize<JoinChatRoomsRequest>(str);
            // When decoding gives null, nothing is copied and pageList keeps whatever it held
            // before.
            if (operation != null)
            {
                // Copies the reference, so the decoded list is shared with the temporary object
                // rather than cloned.
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class JoinChatRoomsResponse : ResponseBase
    {
        /// <summary>
        /// Result code under tag 5; the message table uses tag 10.
        /// </summary>
        [ProtoMember(5)]  public GameOPResultCode result;
        /// <summary>
        /// Message queues keyed by chat message type. The initializer gives an empty dictionary,
        /// but the public constructor stores whatever reference it receives, including null.
        /// </summary>
        [ProtoMember(10)] public Dictionary<ChatMessageType, QueueOfChatMessage> chatMessages = new Dictionary<ChatMessageType, QueueOfChatMessage>();

        JoinChatRoomsResponse()
        {

        }

        public JoinChatRoomsResponse(GameOPResultCode result, Dictionary<ChatMessageType,QueueOfChatMessage> chatMessages)
        {
            this.result = result;
            this.chatMessages = chatMessages;
        }
        public override byte Code
        {
            // Same code, 29, as JoinChatRoomsRequest.
            get { return 29; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new JoinChatRoomsResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<JoinChatRoomsResponse>(str);
            // Both fields are copied only for a non-null decode result. Otherwise an instance from
            // CreateInstanceFromString keeps the default result and an empty dictionary.
            if (operation != null)
            {
                result = operation.result;
                chatMessages = operation.chatMessages;
            }

        }
    }


    [ProtoContract]
    public class LeaveChatRoomsRequest : RequestBase
    {
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();

        LeaveChatRoomsRequest()
        {

        }

        public LeaveChatRoomsRequest(int redundantInt)
        {
        }

        public override byte Code
        {
            // Code 30, matching LeaveChatRoomsResponse.Code.
            get { return 30; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.ChatPage.ToString(); }
        }    
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new LeaveChatRoomsRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<LeaveChatRoomsRequest>(str);
            if (operation != null)
            {
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class LeaveChatRoomsResponse : ResponseBase
    {
        /// <summary>
        /// The only payload of this response, identified by tag 10 on the wire.
        /// </summary>
        [ProtoMember(10)]  public GameOPResultCode result;

        LeaveChatRoomsResponse()
        {

        }

        public LeaveChatRoomsResponse(GameOPResultCode result )
        {
            this.result = result;
        }
        public override byte Code
        {
            get { return 30; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new LeaveChatRoomsResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<LeaveChatRoomsResponse>(str);
            if (operation != null)
            {
                result = operation.result;
            }

        }
    }


    [ProtoContract]
    public class SendChatMessageRequest : RequestBase
    {
        [ProtoMember(1)] private List<DorvimexTuple<string, DateTime>> _pageList =  new List<DorvimexTuple<string, DateTime>>();
        /// <summary>
        /// Message payload under tag 10, next to the page list at tag 1.
        /// </summary>
        [ProtoMember(10)] public ChatMessage chatMessage = new ChatMessage();

        SendChatMessageRequest()
        {

        }

        /// <summary>
        /// Sets only the message; pageList stays the empty list from its initializer.
        /// </summary>
        public SendChatMessageRequest(ChatMessage chatMessage)
        {
            this.chatMessage = chatMessage;
        }

        public override byte Code
        {
            // Code 31, matching SendChatMessageResponse.Code.
            get { return 31; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.ChatPage.ToString(); }
        }        
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }
        
        public override RequestBase CreateInstanceFromString(string str)
        {
            var operation = new SendChatMessageRequest();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<SendChatMessageRequest>(str);
            if (operation != null)
            {
                // Copies both the message and the page-list references from the decoded object.
                chatMessage = operation.chatMessage;
                pageList = operation.pageList;
            }
        }
    }

    [ProtoContract]
    public class SendChatMessageResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;
        /// <summary>
        /// Item record returned with the result. It defaults to a new ItemDBEntity when the private
        /// constructor is used.
        /// </summary>
        [ProtoMember(20)] public ItemDBEntity costItem = new ItemDBEntity();
        /// <summary>
        /// Int carried under tag 30 with no range check in this class.
        /// </summary>
        [ProtoMember(30)] public int afterServerWideCount;

        SendChatMessageResponse()
        {

        }

        public SendChatMessageResponse(GameOPResultCode result, ItemDBEntity costItem, int afterServerWideCount)
        {
            this.result = result;
            this.costItem = costItem;
            this.afterServerWideCount = afterServerWideCount;
        }
        public override byte Code
        {
            get { return 31; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var operation = new SendChatMessageResponse();
            operation.Deserialize(str);
            return operation;

        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var operation = Deserialize<SendChatMessageResponse>(str);
            if (operation != null)
            {
                result = operation.result;
                costItem = operation.costItem;
                afterServerWideCount = operation.afterServerWideCount;
            }

        }
    }

    [ProtoContract]
    public class SendChatMessageEvent : EventBase
    {
        /// <summary>
        /// Same ChatMessage type as SendChatMessageRequest.chatMessage, so a request's message can
        /// be passed straight to this event's constructor.
        /// </summary>
        [ProtoMember(10)] public ChatMessage chatMessage = new ChatMessage();

        SendChatMessageEvent()
        {

        }

        public SendChatMessageEvent(ChatMessage chatMessage)
        {
            this.chatMessage = chatMessage;
        }

        public override byte Code
        {
            // Overrides EventBase.Code with 1, while the send operation's request and response use
            // 31.
            get { return 1; }
        }

        public override EventBase CreateInstanceFromString(string str)
        {
            var operation = new SendChatMessageEvent();
            operation.Deserialize(str);
            return operation;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result leaves chatMessage as the new ChatMessage from the initializer.
            var operation = Deserialize<SendChatMessageEvent>(str);
            if (operation != null)
            {
                chatMessage = operation.chatMessage;
            }
        }
    }
}
