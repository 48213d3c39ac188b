/*
 * Carries the client's version and device type for a version check. System.Version is not a
 * protobuf member here, so it travels as text. Serialize writes Version.ToString() into
 * VersionText first, and Deserialize parses VersionText back into a Version. The page list rides
 * along under tag 1, as in the other requests.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class VersionCheckRequest : RequestBase
	{
		[ProtoMember(10)]
		public string VersionText;
		
		/// <summary>
		/// Not tagged, so only VersionText reaches the wire. It must be set before Serialize is
		/// called.
		/// </summary>
		public Version Version;

		[ProtoMember(20)]
		public DorvimexDeviceType DeviceType;
		
		
		[ProtoMember(1)]
		private List<DorvimexTuple<String, DateTime>> _pageList = new List<DorvimexTuple<String, DateTime>>();
		
		private VersionCheckRequest()
		{	
		}
		
		public VersionCheckRequest(Version version, DorvimexDeviceType deviceType)
		{
			Version = version;
			
			DeviceType = deviceType;
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.VersionCheck;
            }
        }

		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.NoConstraint.ToString();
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


        public override RequestBase CreateInstanceFromString(string str)
        {
            var tempRequest = new VersionCheckRequest();
			tempRequest.Deserialize(str);
			
			return tempRequest;
        }

        public override string Serialize()
        {
			// Refreshes the text from Version on every call; for example, a Version of 1.2.3
			// becomes "1.2.3". A null Version throws here.
			this.VersionText = Version.ToString();
			
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            VersionCheckRequest temp = Deserialize<VersionCheckRequest>(str);
            if(temp != null)
            {
				this.VersionText = temp.VersionText;
				
				// The Version constructor throws on null or malformed text. A string without a
				// valid VersionText therefore fails here rather than leaving Version null.
				this.Version = new Version(this.VersionText);
				
				this.DeviceType = temp.DeviceType;
				
                this.pageList = temp.pageList;
			}
        }
	}
}
