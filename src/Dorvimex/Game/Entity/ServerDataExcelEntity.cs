/*
 * Describes one server row keyed by serverId. It exposes a display name that falls back to plain
 * text before localization is ready, and an address:port string whose port depends on the
 * configured connection type.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ServerDataExcelEntity : DataWithID<int>
    {
        public override int ID { get { return serverId; } }
        private static string s_ServerNameCategory = "ServerNameCategory";

        /// <summary>
        /// The server list's manager (the table has no manager instance of its own).
        /// </summary>
        public static DataWithIDManager<ServerDataExcelEntity, int> dataManager {
            // Returns the static Instance of the generic DataWithIDManager for this entity;
            // Instance below is an alias for the same object.
            get { return DataWithIDManager<ServerDataExcelEntity, int>.Instance; }
        }

        public static DataWithIDManager<ServerDataExcelEntity, int> Instance {
            get { return dataManager; }
        }

        [CSVData("serverId", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int serverId { get; set; }

        public string getName{
            get{
                if(Localizer.IsInitialized){
                    return Localizer.GetLocalization(s_ServerNameCategory, serverId.ToString());
                } else {
                    // Before the Localizer is initialized, server 3 is shown as Server No.3.
                    return "Server No." + serverId;
                }
            }
        }

        public string serverIP {
            get{
                // Uses TcpPort only when GameDefinitions.Instance exists and CONNECTION_TYPE is
                // exactly TCP. In every other case, including when no definitions are loaded,
                // UdpPort is used.
                if (GameDefinitions.Instance != null &&
                    GameDefinitions.Instance.CONNECTION_TYPE == "TCP"){
                    return serverAddress + ":" + TcpPort;
                } else {
                    return serverAddress + ":" + UdpPort;
                }
            }
            set{
                // Splits on ':' and parses the second piece into both TcpPort and UdpPort. Text
                // without a colon throws IndexOutOfRangeException, and a non-numeric port throws
                // FormatException.
                string[] tmp = value.Split(':');
                serverAddress = tmp[0];
                TcpPort = int.Parse(tmp[1]);
                UdpPort = int.Parse(tmp[1]);
            }
        }

        [CSVData("serverAddress")]
        [ProtoMember(20)]
        public string serverAddress { get; set; }

        [ProtoMember(30)]
        [CSVData("TcpPort", Translator = "StringToInt")]
        public int TcpPort { get; set; }

        [ProtoMember(40)]
        [CSVData("UdpPort", Translator = "StringToInt")]
        public int UdpPort { get; set; }

        public override string ToString()
        {
            return string.Format("({0}){1}:  {2}", serverId, getName, serverIP);
        }
    }
}
