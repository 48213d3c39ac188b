// Stand-in for the game's server: its answers. VersionCheck, LogIn, GetServerStatus and GetAllData
// answer from the settings, the request and the player record (a login by guest, social account or
// transfer code; binding the guest to a social account); operations for which the project holds a rule
// (a GOP class) run it on the server's copy of the player's data; any other operation is answered
// with its response type, its result set to Success; a rule that throws is answered with SystemError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Dorvimex.Core.Data;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XData;
using Newtonsoft.Json;
using UnityEngine;

namespace StandInServer
{
    public partial class ServerOperations
    {
        private readonly ServerSettings m_settings;
        private readonly Dictionary<Type, Func<RequestBase, ResponseBase>> m_rules = new Dictionary<Type, Func<RequestBase, ResponseBase>>();
        private readonly Dictionary<byte, Type> m_responseTypes = new Dictionary<byte, Type>();
        private readonly XWholeDatas m_xOperations;

        /// <summary>The server's copy of the one player's data.</summary>
        public readonly PlayerData Player;

        public ServerOperations(ServerSettings settings)
        {
            m_settings = settings;
            LoadTables();
            // The rules create the player's records through the data factory, set as the client sets it.
            DataFactoryBase.setInstance(new ClientDataFactory());
            Player = JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(settings.PlayerFile));
            Player.missionController.reAddAllRecord();
            m_xOperations = JsonConvert.DeserializeObject<XWholeDatas>(File.ReadAllText(settings.EventsFile));
            foreach (Type type in typeof(ResponseBase).Assembly.GetTypes())
            {
                if (!type.IsAbstract && !type.IsGenericTypeDefinition && typeof(ResponseBase).IsAssignableFrom(type))
                {
                    m_responseTypes[((ResponseBase)FormatterServices.GetUninitializedObject(type)).Code] = type;
                }
            }

            On<VersionCheckRequest>(r =>
            {
                Version accepted = m_settings.Version ?? CoreDefinitions.DorvimexCoreVersionNumber;
                VersionCheckResultCode result = VersionCheckResultCode.Succeed;
                if (r.Version.Major != accepted.Major)
                {
                    result = VersionCheckResultCode.MajorIncorrect;
                }
                else if (r.Version.Minor != accepted.Minor)
                {
                    result = VersionCheckResultCode.MinorIncorrect;
                }
                return new VersionCheckResponse(result, accepted, null, new Dictionary<string, byte[]>());
            });
            On<GetServerStatusRequest>(r => new GetServerStatusResponse(GameOPResultCode.Success, m_settings.Servers));
            On<LogInRequest>(r =>
            {
                MemberDBEntity member = Player.memberDBEntity;
                // A transfer code logs in as the player whose code it is (the one the GetLegacyCode rule made).
                if (r.legacyCode != string.Empty)
                {
                    return r.legacyCode == Player.playerDBEntity.legacyCode && r.legacyCode != "EMPTY"
                        ? new LogInResponse(GameOPResultCode.Success, member, r.legacyCode)
                        : new LogInResponse(GameOPResultCode.Login_LegacyNotExist, null, string.Empty);
                }
                // A social sign-in reaches the player whose member is bound to that account.
                if (r.member.fromType == LoginType.Facebook.ToString())
                {
                    return member.fromType == r.member.fromType && member.account == r.member.account
                        ? new LogInResponse(GameOPResultCode.Success, member, string.Empty)
                        : new LogInResponse(GameOPResultCode.ThirdPartyValidationFail, null, string.Empty);
                }
                // A guest login from any device reaches the one player, whose guest that device now is.
                member.machineCode = r.member.machineCode;
                return new LogInResponse(GameOPResultCode.Success, member, string.Empty);
            });
            // Binding the player's guest to the signed-in account: the guest it names must be the player's, not yet bound.
            On<ParseMemeberRequest>(r =>
            {
                MemberDBEntity member = Player.memberDBEntity;
                if (r.memberFrom.machineCode != member.machineCode || member.fromType == LoginType.Facebook.ToString())
                {
                    return new ParseMemeberResponse(GameOPResultCode.Login_LegameError, r.memberFrom, r.memberTo);
                }
                member.fromType = r.memberTo.fromType;
                member.account = r.memberTo.account;
                return new ParseMemeberResponse(GameOPResultCode.Success, r.memberFrom, member);
            });
            On<GetAllDataRequest>(r =>
            {
                LogIn();
                XWholeDatas events = Events();
                events.getAllByNotIgnore(Player.playerDBEntity.serverId, r.ignoreDataType);
                // The friends, each with the leader hero a helper of theirs brings.
                return new GetAllDataResponse(Player, r.ignoreDataType, events, Social.friends.Where(Social.leaders.ContainsKey)
                    .ToDictionary(k => new PlayerPartialData(OtherPlayer(k)), k => Social.leaders[k]));
            });
            On<GetXDataRequest>(r =>
            {
                XWholeDatas events = Events();
                events.getAllByInclude(Player.playerDBEntity.serverId, r.includeTypes);
                return new GetXDataResponse(events);
            });
            AddGameRules();
            AddCommonRules();
            AddCampaignRules();
            AddStageRules();
            AddHeroRules();
            AddShopRules();
            AddPvPRules();
            AddRoomRules();
            AddSocialRules();
        }

        /// <summary>
        /// What the server does for the player at login where the project holds the rule: it gives its clock,
        /// runs the day's refresh (CheckPlayerFunctionsTimeGOP), stocks the merchants whose stock is due
        /// (CheckMerchantGOP, CreateOrRefreshMerchantGOP), opens the missions now open to the player and
        /// gives the weighted gifts whose trigger conditions the player meets.
        /// </summary>
        private void LogIn()
        {
            Player.serverTime = DateTime.Now;
            Run(new CheckPlayerFunctionsTimeGOP());
            foreach (MerchantExcelEntity merchant in DataWithIDManager<MerchantExcelEntity, string>.Instance.GetList)
            {
                if (Run(new CheckMerchantGOP(merchant.id, Player.synchronizedNowTime)) == GameOPResultCode.MerchantNeedRefresh)
                {
                    Run(new CreateOrRefreshMerchantGOP(merchant.id, Player.synchronizedNowTime));
                }
            }
            Player.missionController.recheckAllMission(Player);
            GiveWeightedGifts();
        }

        /// <summary>
        /// The server's events (the events file) put in the event managers, which the rules and
        /// XWholeDatas read, and an empty snapshot that takes the events from there, with the server's
        /// gift records.
        /// </summary>
        private XWholeDatas Events()
        {
            XDataHelper.addToManagers(m_xOperations);
            var events = new XWholeDatas();
            events.setServerRecord(m_xOperations.serverGiftRecordTable);
            return events;
        }

        /// <summary>
        /// The rules read the game's tables; they are loaded as the client loads them, from the
        /// CSVData bundle that ships beside the program.
        /// </summary>
        private static void LoadTables()
        {
            const string bundleName = "CSVData.unity3d";
            if (DorvimexAssetBundleReader.AssetBundles.ContainsKey(bundleName))
            {
                return;
            }
            DorvimexAssetBundleReader.AssetBundles[bundleName] = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleName));
            foreach (Type type in typeof(DataWithID<int>).Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && (type.IsSubclassOf(typeof(DataWithID<int>)) || type.IsSubclassOf(typeof(DataWithID<string>))))
                {
                    try
                    {
                        GameExcelManagerLoader.initialExcelManager(type, "Assets/GameData/CSVData/");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Server: table " + type.Name + " not loaded: " + (e.InnerException ?? e).Message);
                    }
                }
            }
        }

        // Each part of the game adds its operations in its own file.
        partial void AddCommonRules();
        partial void AddCampaignRules();
        partial void AddStageRules();
        partial void AddHeroRules();
        partial void AddShopRules();
        partial void AddPvPRules();
        partial void AddRoomRules();
        partial void AddSocialRules();

        private void On<T>(Func<T, ResponseBase> rule) where T : RequestBase
        {
            m_rules[typeof(T)] = request => rule((T)request);
        }

        /// <summary>An empty response of the type that answers the request's code.</summary>
        private ResponseBase NewResponse(RequestBase request)
        {
            Type responseType;
            if (!m_responseTypes.TryGetValue(request.Code, out responseType))
            {
                return null;
            }
            return responseType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
                ? (ResponseBase)Activator.CreateInstance(responseType, true)
                : (ResponseBase)FormatterServices.GetUninitializedObject(responseType);
        }

        public ResponseBase Handle(RequestBase request)
        {
            Func<RequestBase, ResponseBase> rule;
            lock (Player)
            {
                if (m_rules.TryGetValue(request.GetType(), out rule))
                {
                    try
                    {
                        return rule(request);
                    }
                    catch (Exception e)
                    {
                        // A rule that throws is answered with SystemError, as the project's checks answer
                        // what throws in them, so the client's wait ends.
                        Console.WriteLine("Server: operation " + request.GetType().Name + " failed: " + e);
                        return Answer(request, GameOPResultCode.SystemError);
                    }
                }
            }
            return Answer(request, GameOPResultCode.Success);
        }

        /// <summary>The response type of the request with its result set to the code.</summary>
        private ResponseBase Answer(RequestBase request, GameOPResultCode result)
        {
            ResponseBase response = NewResponse(request);
            if (response == null)
            {
                Console.WriteLine("Server: no response class has code " + request.Code);
                return null;
            }
            foreach (FieldInfo field in response.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(GameOPResultCode))
                {
                    field.SetValue(response, result);
                }
            }
            return response;
        }
    }
}
