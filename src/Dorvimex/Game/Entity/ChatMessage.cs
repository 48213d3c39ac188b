/*
 * Protobuf message for one chat line between server and client, carrying its type, sender and
 * receiver keys, time, text and the partial data of the player shown with it.
 */
using System;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    //서버와 클라이언트간 채팅 내용
    [ProtoContract]
    public class ChatMessage : ICloneable
    {
        [ProtoMember(10)]
        public ChatMessageType chatMessageType;

        [ProtoMember(20)]
        public int senderKey;

        [ProtoMember(30)]
        public int recieverkey;

        [ProtoMember(40)]
        public DateTime messageTime = default(DateTime);

        [ProtoMember(50)]
        public string messageContent = string.Empty;

        [ProtoMember(60)]
        public PlayerPartialData targetPlayerData = new PlayerPartialData();

        public ChatMessage()
        {
        }

        //얕은 복사(이때 구조체를 제외한 모든 객체는 레퍼런스를 복사)
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Formats as "[type] name: content", with "SYSTEM" in place of the name when
        /// targetPlayerData is null. Because the field starts as a new instance, that label appears
        /// only if it is set to null explicitly.
        /// </summary>
        public override string ToString()
        {
            var targetDataString = targetPlayerData != null ? targetPlayerData.nickName : "SYSTEM";

            return "[" + chatMessageType.ToString() +"] "+ targetDataString + ": " + messageContent;
        }
    } 
}
