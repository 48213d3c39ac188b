// Stand-in for the game's server: the social operations (bonuses, mail, friends, helpers, invites, chat, settings).
// Those whose rule the project holds (ChangePlayerPicGOP, GetDailyBonusGOP, LoginSevenDaysGetItemGOP) run it
// on the server's copy of the player; the others are answered from the request, the player record, the
// tables and what the server keeps beside the player (social.json: the other players and their leader heroes,
// the friend lists, the news and the gift codes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Newtonsoft.Json;

namespace StandInServer
{
    /// <summary>What the server keeps of the other players and the player's social lists.</summary>
    public class SocialRecord
    {
        public List<PlayerDBEntity> players = new List<PlayerDBEntity>();
        public Dictionary<int, HeroDBEntity> leaders = new Dictionary<int, HeroDBEntity>();
        public List<int> friends = new List<int>();
        public List<int> askers = new List<int>();
        public List<int> asked = new List<int>();
        public List<NewsDBEntity> news = new List<NewsDBEntity>();
        public List<GiftCodeEntryDBEntity> giftCodes = new List<GiftCodeEntryDBEntity>();
    }

    public partial class ServerOperations
    {
        /// <summary>The other players, the friend lists, the news and the gift codes.</summary>
        public SocialRecord Social = new SocialRecord();

        private readonly Dictionary<ChatMessageType, QueueOfChatMessage> m_chat = new Dictionary<ChatMessageType, QueueOfChatMessage>();
        private readonly List<EventBase> m_events = new List<EventBase>();

        /// <summary>The events the last operations raised, handed to the connection once.</summary>
        public List<EventBase> TakeEvents()
        {
            lock (m_events)
            {
                List<EventBase> events = new List<EventBase>(m_events);
                m_events.Clear();
                return events;
            }
        }

        partial void AddSocialRules()
        {
            string socialFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_settings.PlayerFile)), "social.json");
            if (File.Exists(socialFile))
            {
                Social = JsonConvert.DeserializeObject<SocialRecord>(File.ReadAllText(socialFile));
            }

            On<ChangePlayerPicRequest>(r => new ChangePlayerPicResponse(Run(new ChangePlayerPicGOP(r.picName, r.frameName))));
            On<GetDailyBonusRequest>(r =>
            {
                GameOPResultCode result = Run(new GetDailyBonusGOP(r.year, r.month, r.dailyCount));
                DailyBonusExcelEntity bonus = DailyBonusExcelManager.Instance.getDataByYMD(r.year, r.month, r.dailyCount);
                return new GetDailyBonusResponse(result, bonus != null ? bonus.normalItem : null, bonus != null ? bonus.vipItem : null, Player.weightedGiftList);
            });
            On<LoginSevenDaysGetItemRequest>(r =>
            {
                var gop = new LoginSevenDaysGetItemGOP(r.day, Player.synchronizedNowTime);
                GameOPResultCode result = Run(gop);
                if (result.IsGeneralSuccsess())
                {
                    Player.playerDBEntity.loginSevenDays.Add(r.day);
                }
                return new LoginSevenDaysGetItemResponse(result, gop.gainItem, Player.playerDBEntity.loginSevenDays);
            });
            On<AquirePeriodBonusRequest>(r =>
            {
                // A card's day: held (bought), not past its days, not yet taken today.
                PeriodBonusDBEntity period;
                Player.periodBonusTable.TryGetValue(r.periodId, out period);
                GameOPResultCode result = period == null ? GameOPResultCode.HaveNotBuyPeriod
                    : period.avalibleDays != -1 && period.currentDays >= period.avalibleDays ? GameOPResultCode.PeriodBonusIsExpire
                    : period.isAquireToday ? GameOPResultCode.PeriodBonusIsAquireToday
                    : GameOPResultCode.Success;
                if (result != GameOPResultCode.Success)
                {
                    return new AquirePeriodBonusResponse(result, r.periodId, period, new List<ItemDBEntity>());
                }
                period.currentDays++;
                period.totalGainCount++;
                period.isAquireToday = true;
                List<ItemDBEntity> gained = PeriodBonusExcelManager.Instance.GetDataByID(r.periodId).getGainItemsByDay(period.currentDays);
                foreach (ItemDBEntity item in gained)
                {
                    Run(new GainItemGOP(item.itemId, item.quantity));
                }
                return new AquirePeriodBonusResponse(result, r.periodId, period, gained);
            });

            On<ReadMailDataRequest>(r =>
            {
                var gained = new List<ItemDBEntity>();
                foreach (int key in r.mailKey)
                {
                    MailDBEntity mail;
                    if (!Player.mailDictionary.TryGetValue(key, out mail))
                    {
                        return new ReadMailDataResponse(GameOPResultCode.NoMailFound, new List<ItemDBEntity>());
                    }
                    foreach (ItemDBEntity item in mail.giftItems)
                    {
                        Run(new GainItemGOP(item));
                        gained.Add(item);
                    }
                    Player.mailDictionary.Remove(key);
                }
                return new ReadMailDataResponse(GameOPResultCode.Success, gained);
            });

            On<ChangeNickNameRequest>(r =>
            {
                PlayerDBEntity self = Player.playerDBEntity;
                string nickname = r.nickname.Trim();
                GameOPResultCode result = GameOPResultCode.Success;
                if (nickname == string.Empty)
                {
                    result = GameOPResultCode.NewNicknameIsEmpty;
                }
                else if (r.changeNewNicknameCount != self.changeNickNameCount + 1)
                {
                    result = GameOPResultCode.ChangeNickNameCountNotMatch;
                }
                else if (Social.players.Any(p => p.nickname == nickname))
                {
                    result = GameOPResultCode.DuplicateNickname;
                }
                if (result == GameOPResultCode.Success)
                {
                    self.nickname = nickname;
                    self.changeNickNameCount = r.changeNewNicknameCount;
                }
                return new ChangeNickNameResponse(result, new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0f), self.nickname, self.changeNickNameCount);
            });

            On<AcceptInviterCodeRequest>(r =>
            {
                PlayerDBEntity self = Player.playerDBEntity;
                int inviterKey = GiftCodeGenerator.Instace.getPlayerKeyFromInviteCode(r.inviteCode);
                PlayerDBEntity inviter = OtherPlayer(inviterKey);
                InviteGiftExcelEntity gift = InviteGiftExcelManager.Instance.GetDataByID(self.levelData.level);
                GameOPResultCode result = GameOPResultCode.Success;
                if (self.inviterKey != null)
                {
                    result = GameOPResultCode.YouAlreadyAcceptTheInviteCode;
                }
                else if (inviterKey == self.playerKey)
                {
                    result = GameOPResultCode.YouCannotInviteYourself;
                }
                else if (inviter == null)
                {
                    result = GameOPResultCode.InviterPlayerIsNotFound;
                }
                if (result != GameOPResultCode.Success)
                {
                    return new AcceptInviterCodeResponse(result, null, null, r.inviteCode, 0);
                }
                self.inviterKey = inviterKey;
                inviter.inviterCount++;
                ItemDBEntity giftItem = gift.initGift.First();
                Run(new GainItemGOP(giftItem));
                return new AcceptInviterCodeResponse(result, new PlayerPartialData(inviter), giftItem, r.inviteCode, inviterKey);
            });
            On<GetConditionGiftRequest>(r =>
            {
                // The inviter's gift for a player it invited who reached the level the params name, once a player.
                PlayerDBEntity self = Player.playerDBEntity;
                PlayerDBEntity invited = OtherPlayer(r.playerKey);
                GameOPResultCode result = invited == null || invited.inviterKey != self.playerKey ? GameOPResultCode.PlayerNotFound
                    : invited.levelData.level < GameDefinitions.Instance.INVITER_REWARD_CONDITION_LEVEL ? GameOPResultCode.InviteeLevelNotEnough
                    : self.ConditionGiftGotMemberList.Contains(r.playerKey) ? GameOPResultCode.ExceedConditionGiftLimit
                    : GameOPResultCode.Success;
                if (result != GameOPResultCode.Success)
                {
                    return new GetConditionGiftResponse(result, new List<ItemDBEntity>());
                }
                List<int> got = self.ConditionGiftGotMemberList;
                got.Add(r.playerKey);
                self.ConditionGiftGotMemberList = got;
                List<ItemDBEntity> gift = InviteGiftExcelManager.Instance.GetDataByID(self.levelData.level).conditionGift;
                foreach (ItemDBEntity item in gift)
                {
                    Run(new GainItemGOP(item));
                }
                return new GetConditionGiftResponse(result, gift);
            });

            On<SearchPlayerRequest>(r =>
            {
                PlayerDBEntity found = Social.players.FirstOrDefault(p => p.nickname == r.playerName);
                if (found == null)
                {
                    return new SearchPlayerResponse(GameOPResultCode.PlayerNotFound, null, AddFriendState.None, null, null, null);
                }
                AddFriendState state = Social.friends.Contains(found.playerKey) ? AddFriendState.Done
                    : Social.askers.Contains(found.playerKey) ? AddFriendState.AskForAccept
                    : found.inviterKey == Player.playerDBEntity.playerKey ? AddFriendState.Invite
                    : AddFriendState.None;
                // The other players are in no arena: no arena data comes with them.
                HeroDBEntity leader;
                Social.leaders.TryGetValue(found.playerKey, out leader);
                return new SearchPlayerResponse(GameOPResultCode.Success, new PlayerPartialData(found), state, leader, null, null);
            });
            On<GetPlayerListRequest>(r =>
            {
                IEnumerable<PlayerDBEntity> list =
                    r.getPlayerListType == GetPlayerListType.FriendList ? Social.friends.Select(OtherPlayer)
                    : r.getPlayerListType == GetPlayerListType.AcceptList ? Social.askers.Select(OtherPlayer)
                    : Social.players.Where(p => p.inviterKey == Player.playerDBEntity.playerKey);
                return new GetPlayerListResponse(GameOPResultCode.Success, r.getPlayerListType, list.Select(p => new PlayerPartialData(p)).ToList(), null);
            });
            // The helpers the team screen offers: the other players with their leader heroes, as many as asked.
            On<GetLeaderListRequest>(r => new GetLeaderListResponse(GameOPResultCode.Success, Social.players.Where(p => Social.leaders.ContainsKey(p.playerKey))
                .Take(r.count).ToDictionary(p => new PlayerPartialData(p), p => Social.leaders[p.playerKey])));
            On<AddFriendRequest>(r =>
            {
                GameOPResultCode result = OtherPlayer(r.playerKey) == null ? GameOPResultCode.PlayerNotFound
                    : Social.friends.Contains(r.playerKey) ? GameOPResultCode.YouAreAlreadyFriends
                    : GameOPResultCode.SuccessAddFriend;
                if (result == GameOPResultCode.SuccessAddFriend && !Social.asked.Contains(r.playerKey))
                {
                    Social.asked.Add(r.playerKey);
                }
                return new AddFriendResponse(result);
            });
            On<AcceptFriendRequest>(r =>
            {
                GameOPResultCode result = !Social.askers.Contains(r.playerKey) ? GameOPResultCode.PlayerNotFound
                    : Social.friends.Count >= Player.playerDBEntity.levelData.playerLevelData.maxFriendAmount ? GameOPResultCode.YouReachMaximumFriendAmount
                    : GameOPResultCode.Success;
                if (result == GameOPResultCode.Success)
                {
                    Social.askers.Remove(r.playerKey);
                    Social.friends.Add(r.playerKey);
                }
                return new AcceptFriendResponse(result);
            });
            On<DeclineFriendRequest>(r =>
            {
                foreach (int key in r.playerKey)
                {
                    Social.askers.Remove(key);
                    Social.friends.Remove(key);
                }
                return new DeclineFriendResponse(GameOPResultCode.Success);
            });

            On<JoinChatRoomsRequest>(r => new JoinChatRoomsResponse(GameOPResultCode.Success, m_chat));
            On<SendChatMessageRequest>(r =>
            {
                PlayerDBEntity self = Player.playerDBEntity;
                ChatMessage message = r.chatMessage;
                ItemDBEntity cost = new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0, 0f);
                if (message.chatMessageType == ChatMessageType.ServerWide)
                {
                    if (self.serverWideChatTimes >= GameDefinitions.Instance.FREE_SERVER_WIDE_CHAT_COUNT)
                    {
                        cost.quantity = GameDefinitions.Instance.SERVER_WIDE_CHAT_DIAMOND_COST;
                        GameOPResultCode paid = Run(new DeleteItemGOP(cost.itemId, cost.quantity));
                        if (!paid.IsGeneralSuccsess())
                        {
                            return new SendChatMessageResponse(paid, cost, self.serverWideChatTimes);
                        }
                    }
                    self.serverWideChatTimes++;
                }
                if (message.chatMessageType == ChatMessageType.WhisperSend)
                {
                    // A whisper names its receiver by key, or by nickname (key -1).
                    PlayerDBEntity receiver = Social.players.FirstOrDefault(p => p.playerKey == message.recieverkey
                        || (message.recieverkey == -1 && message.targetPlayerData != null && p.nickname == message.targetPlayerData.nickName));
                    if (receiver == null)
                    {
                        return new SendChatMessageResponse(GameOPResultCode.PlayerNotFound, cost, self.serverWideChatTimes);
                    }
                    message.recieverkey = receiver.playerKey;
                    message.targetPlayerData = new PlayerPartialData(receiver);
                }
                else
                {
                    message.targetPlayerData = new PlayerPartialData(self);
                }
                message.senderKey = self.playerKey;
                message.messageTime = Player.synchronizedNowTime;
                QueueOfChatMessage kept;
                if (!m_chat.TryGetValue(message.chatMessageType, out kept))
                {
                    m_chat[message.chatMessageType] = kept = new QueueOfChatMessage();
                }
                kept.list.Add(message);
                lock (m_events)
                {
                    m_events.Add(new SendChatMessageEvent(message));
                }
                return new SendChatMessageResponse(GameOPResultCode.Success, cost, self.serverWideChatTimes);
            });

            On<GetNewsRequest>(r => new GetNewsResponse(GameOPResultCode.Success,
                Social.news.Where(n => n.serverKeyList.Contains(Player.playerDBEntity.serverId)).OrderBy(n => n.sequence).ToList()));
            On<AcceptGiftCodeRequest>(r =>
            {
                GiftCodeEntryDBEntity entry = Social.giftCodes.FirstOrDefault(g => g.code == r.giftCode);
                if (entry == null)
                {
                    return new AcceptGiftCodeResponse(GameOPResultCode.ThisGiftCodeIsNotExist, null, null);
                }
                if (entry.takenPlayerKey != null)
                {
                    return new AcceptGiftCodeResponse(GameOPResultCode.ThisGiftCodeIsTakenBySomeone, entry.category, entry);
                }
                entry.takenPlayerKey = Player.playerDBEntity.playerKey;
                foreach (ItemDBEntity item in entry.category.itemList)
                {
                    Run(new GainItemGOP(item));
                }
                return new AcceptGiftCodeResponse(GameOPResultCode.Success, entry.category, entry);
            });
            On<GetLegacyCodeRequest>(r =>
            {
                // The account's code to log in from another device: made once, then kept on the player.
                PlayerDBEntity self = Player.playerDBEntity;
                if (string.IsNullOrEmpty(self.legacyCode) || self.legacyCode == "EMPTY")
                {
                    self.legacyCode = GiftCodeGenerator.Instace.getGiftCodes(0, 1, 8)[0];
                }
                return new GetLegacyCodeResponse(GameOPResultCode.Success, self.legacyCode);
            });
        }

        private PlayerDBEntity OtherPlayer(int playerKey)
        {
            return Social.players.FirstOrDefault(p => p.playerKey == playerKey);
        }
    }
}
