/*
 * Keeps a bounded history queue of chat messages for each ChatMessageType. Messages arrive as live
 * Photon events through the handler registered in initialize, in bulk through setChatMessageQueue,
 * or as coop messages through onRecieveCoopMessage. All three paths end in ReceiveChatMessage.
 * Messages carrying the weighted gift marker are never stored: live ones merge gift data into the
 * player's weightedGiftList and set a show-up flag. CheckShowWeightedGiftShowUp consumes that flag
 * and arms the hint flag, so the hint popup can only follow a show-up popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Photon;
using UnityEngine;
using ExitGames.Client.Photon;

public class ChatData
{
    public System.Action<SendChatMessageEvent> recieveChatCallback;
    Dictionary<ChatMessageType, Queue<ChatMessage>> chatMessageDictionary = new Dictionary<ChatMessageType, Queue<ChatMessage>>();

    bool isNeedToShowWeightedGiftShowUp;
    bool isNeedToShowWeightedGiftHint;

    public WeightedGiftDBEntity newestGift;

    public void initialize()
    {
        // Unregistering before registering lets initialize run more than once without depending on
        // the handler being absent.
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<SendChatMessageEvent>(HandleSendChatMessageEventEvent);
        DorvimexPhotonClientWrapper.Instance.registerCallback<SendChatMessageEvent>(HandleSendChatMessageEventEvent, false);
    }

    /// <summary>
    /// The queue is emptied but its key stays, so getLastChatMessage simply skips it; an unknown
    /// type is a no-op.
    /// </summary>
    public void ClearMessageByType(ChatMessageType messageType)
    {
        if (chatMessageDictionary.ContainsKey(messageType))
        {
            chatMessageDictionary[messageType].Clear();
        }
    }

    /// <summary>
    /// The caller's queue is drained and left empty. Messages go in as not new, so weighted gift
    /// updates among them are dropped and recieveChatCallback is not fired. A null queue is treated
    /// as empty.
    /// </summary>
    public void setChatMessageQueue(Queue<ChatMessage> queue)
    {
        if (queue == null)
        {
            queue = new Queue<ChatMessage>();
        }
        while (queue.Count > 0)
        {
            ChatMessage chatMessage = queue.Dequeue();

            ReceiveChatMessage(chatMessage, false);
        }
    }

    /// <summary>
    /// Returns the stored queue itself, creating an empty one on first request, so changes a caller
    /// makes to it alter the kept history.
    /// </summary>
    public Queue<ChatMessage> getMessageByType(ChatMessageType messageType)
    {
        if (!chatMessageDictionary.ContainsKey(messageType))
        {
            chatMessageDictionary.Add(messageType, new Queue<ChatMessage>());
        }

        return chatMessageDictionary[messageType];
    }

    public void HandleSendChatMessageEventEvent(SendChatMessageEvent eventInstance)
    {
        // The callback runs only when the message was actually stored, so gift updates and null
        // messages never reach listeners.
        bool isAdd = ReceiveChatMessage(eventInstance.chatMessage, true);

        if (isAdd && recieveChatCallback != null)
        {
            recieveChatCallback(eventInstance);
        }
    }

    /// <summary>
    /// Receives the chat message.
    /// 
    /// 
    /// 來自server 的更新項目要加這裡
    /// </summary>
    /// <param name="chatMessage">Chat message.</param>
    private bool ReceiveChatMessage(ChatMessage chatMessage, bool isNewMessage)
    {
        // The result is true only when the message was enqueued; null and weighted gift messages
        // return false.
        if (chatMessage == null)
        {
            return false;
        }

        if (chatMessage.messageContent.StartsWith("##UpdateWeightedGift##"))
        {
            // Replayed history is skipped so an old gift list cannot overwrite newer player data.
            if (!isNewMessage)
            {
                return false;
            }

            string json = chatMessage.messageContent.Replace("##UpdateWeightedGift##", String.Empty);
            List<WeightedGiftDBEntity> giftList = OperationBase.Deserialize<List<WeightedGiftDBEntity>>(json);

            if (DataManager.Instance.GetPlayerData.weightedGiftList == null)
            {
                DataManager.Instance.GetPlayerData.weightedGiftList = new List<WeightedGiftDBEntity>();
            }

            // Gifts are merged by weightedGiftId: a known id is replaced at the same index and a
            // new one is appended. For example, [A1, B1] merged with [B2, C1] gives [A1, B2, C1].
            foreach (WeightedGiftDBEntity gift in giftList)
            {
                WeightedGiftDBEntity oldGift = DataManager.Instance.GetPlayerData.weightedGiftList.Find(w => w.weightedGiftId == gift.weightedGiftId);

                if (oldGift != null)
                {
                    int index = DataManager.Instance.GetPlayerData.weightedGiftList.IndexOf(oldGift);
                    DataManager.Instance.GetPlayerData.weightedGiftList.Remove(oldGift);
                    DataManager.Instance.GetPlayerData.weightedGiftList.Insert(index, gift);
                }
                else
                {
                    DataManager.Instance.GetPlayerData.weightedGiftList.Add(gift);
                }
            }

            // The first gift in the update becomes newestGift. An empty update leaves it null and
            // raises no popup flag.
            newestGift = giftList.FirstOrDefault();

            if (newestGift != null)
            {
                isNeedToShowWeightedGiftShowUp = true;
            }

            return false;
        }

        if (!chatMessageDictionary.ContainsKey(chatMessage.chatMessageType))
        {
            chatMessageDictionary.Add(chatMessage.chatMessageType, new Queue<ChatMessage>());
        }

        // When the queue is full, the oldest message is dropped before enqueueing, so the size
        // stays at the cap. For example, with a cap of 3 holding [m1, m2, m3], receiving m4 leaves
        // [m2, m3, m4].
        if (chatMessageDictionary[chatMessage.chatMessageType].Count >= GameDefinitions.Instance.MAXIMUM_CHAT_MESSAGE_IN_ONE_ROOM)
        {
            chatMessageDictionary[chatMessage.chatMessageType].Dequeue();
        }

        chatMessageDictionary[chatMessage.chatMessageType].Enqueue(chatMessage);

        return true;
    }

    /// <summary>
    /// Checks the show weighted gift show up.
    /// </summary>
    /// <returns><c>true</c>, if show weighted gift show up was checked, <c>false</c> otherwise.</returns>
    public bool CheckShowWeightedGiftShowUp()
    {
        // This is a one-shot check: it clears its own flag and arms the hint check, which will
        // then fire once.
        if (isNeedToShowWeightedGiftShowUp)
        {
            isNeedToShowWeightedGiftShowUp = false;
            isNeedToShowWeightedGiftHint = true;
            UI_WeightedGiftShowUpPopUp.Instance.Show(true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks the show weighted gift hint.
    /// </summary>
    /// <returns><c>true</c>, if show weighted gift hint was checked, <c>false</c> otherwise.</returns>
    public bool CheckShowWeightedGiftHint()
    {
        // This also clears its flag, so the hint popup shows at most once per show-up.
        if (isNeedToShowWeightedGiftHint)
        {
            isNeedToShowWeightedGiftHint = false;
            UI_WeightedGiftHintPopUp.Instance.Show(true);
            return true;
        }

        return false;
    }

    public ChatMessage getLastChatMessage (HashSet<ChatMessageType> ignoreTypes = null)
    {
        // Only the tail of each non-ignored queue is compared, because it is that type's most
        // recently enqueued message. Ties on messageTime keep the first one found. Returns null
        // when every considered queue is empty.
        ChatMessage targetMessage = null;

        foreach (var pair in chatMessageDictionary)
        {
            if (ignoreTypes != null && ignoreTypes.Contains(pair.Key))
            {
                continue;
            }
            ChatMessage lastMessage = null;
            if (pair.Value.Count > 0)
            {
                lastMessage = pair.Value.Last();

                if (targetMessage == null || targetMessage.messageTime < lastMessage.messageTime)
                {
                    targetMessage = lastMessage;
                }
            }
        }

        return targetMessage;
    }

    public void onRecieveCoopMessage (ChatMessage chatMessage)
    {
        // Wrapping the message in an event makes it count as new: gift updates apply and the
        // callback fires.
        HandleSendChatMessageEventEvent (new SendChatMessageEvent (chatMessage));
    }
}
