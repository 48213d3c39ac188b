/*
 * Holds chat messages as a serialized list and offers them as a queue that is rebuilt on each
 * read, so enqueued messages are kept only when the queue is assigned back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	[ProtoBuf.ProtoContract]
    public class QueueOfChatMessage
    {
        [ProtoBuf.ProtoMember(10)]
        public List<ChatMessage> list = new List<ChatMessage>();

        public Queue<ChatMessage> queue
        {
            get { return new Queue<ChatMessage>(list); }
            set { list = value.ToList(); }
        }
    }
}
