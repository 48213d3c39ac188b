/*
 * Returns the outcome of a version check together with the server version, the asset bundle
 * version table and a map of named byte arrays. The server version travels as text, as in
 * VersionCheckRequest: Serialize converts ServerVersion into ServerVersionText, and Deserialize
 * parses it back. The nested TotalAssetBundleVersion is sent through its own protobuf tags, which
 * leave out its deviceType.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class VersionCheckResponse : ResponseBase
	{
		[ProtoMember(10)]
		public VersionCheckResultCode Result;

		[ProtoMember(20)]
		public string ServerVersionText;
		
		public Version ServerVersion;

        [ProtoMember(30)]
        public TotalAssetBundleVersion assetBundleVersion;

        /// <summary>
        /// The constructor replaces this empty default with the caller's dictionary, so passing
        /// null leaves the field null.
        /// </summary>
        [ProtoMember(40)]
        public Dictionary<string, byte[]> allExcelData = new Dictionary<string, byte[]>();

		private VersionCheckResponse()
		{	
		}
		
        public VersionCheckResponse(VersionCheckResultCode result, Version serverVersion,
            TotalAssetBundleVersion assetBundleVersion, Dictionary<string, byte[]> allExcelData)
		{
			this.Result = result;
			this.ServerVersion = serverVersion;
            this.assetBundleVersion = assetBundleVersion;
            this.allExcelData = allExcelData;
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.VersionCheck;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var tempResponse = new VersionCheckResponse();

            tempResponse.Deserialize(str);

            return tempResponse;
        }

        public override string Serialize()
        {
			// ServerVersion must be non-null before serializing, whatever the Result.
			this.ServerVersionText = ServerVersion.ToString();
			
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            VersionCheckResponse temp = Deserialize<VersionCheckResponse>(str);
            if(temp != null)
            {
				this.Result = temp.Result;
				
				this.ServerVersionText = temp.ServerVersionText;
				
				// Parsing runs even when Result reports a failure, so every response needs a valid
				// server version string.
				this.ServerVersion = new Version(this.ServerVersionText);

                this.assetBundleVersion = temp.assetBundleVersion;

                this.allExcelData = temp.allExcelData;
			}
        }
	}
}
