/*
 * Holds one protobuf-serialized item stat: its type as text and as AttributeType, a base value, a
 * per-step increase and extra string values. getData looks up the FightPowerExcelEntity for
 * attributeType.
 */
using UnityEngine;
using System.Collections.Generic;

using Dorvimex.Game.Utilities;
using Dorvimex.Core;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract()]
	public class ItemAttribute 
	{
	    [ProtoMember(10)]
        public string typeString = string.Empty;

        [ProtoMember(20)]
	    public AttributeType attributeType;
	
	    [ProtoMember(30)]
	    public int baseValue;
	
	    [ProtoMember(40)]
	    public int increaseValue;
	
	    [ProtoMember(50)]
        public List<string> stringValue = new List<string>();

	    public override string ToString()
	    {
	        // Typical output: typeString "ATK" with base 10 and increase 2 gives "ATK:+10/+2".
	        return string.Format("{0}:+{1}/+{2}", typeString.ToString(), baseValue, increaseValue);
	    }

        public FightPowerExcelEntity getData()
        {
            return FightPowerExcelManager.Instance.GetDataByID(attributeType);
        }
	}
}
