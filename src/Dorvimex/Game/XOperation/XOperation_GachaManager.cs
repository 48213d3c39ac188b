/*
 * Uses the same indexing scheme as the exchange manager: byOperationTable groups gacha rows by
 * generator key and then by row key, giving all gacha rows of one generator without a scan. The
 * index is rebuilt after a successful Init and updated by the add, delete and clear overrides.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
	public class XOperation_GachaManager : DataWithIDManager<XOperation_Gacha, int>
	{
		public static XOperation_GachaManager Instance = new XOperation_GachaManager();
		
		public Dictionary<int, Dictionary<int, XOperation_Gacha>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Gacha>>();
		
		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			// The index is cleared and rebuilt from m_tbl only when base Init reports success, so
			// a failed Init leaves the previous index in place.
			if(result){
				//init dictionary by key
				byOperationTable.Clear();
				foreach(KeyValuePair<int, XOperation_Gacha> pair in m_tbl){
					if(!byOperationTable.ContainsKey(pair.Value.xOp_key)) {
						byOperationTable.Add(pair.Value.xOp_key, new Dictionary<int, XOperation_Gacha>());
					}
					byOperationTable[pair.Value.xOp_key][pair.Value.key] = pair.Value;
				}
			}
			return result;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
			byOperationTable.Clear();	
		}
		
		public override void AddDataByID(XOperation_Gacha value, int id)
		{
			if(!byOperationTable.ContainsKey(value.xOp_key)) {
				byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Gacha>());
			}
			byOperationTable[value.xOp_key][value.key] = value;
			base.AddDataByID(value, id);
		}
		
		public override void DelDataByID(int id)
		{
			// The row is looked up before the base delete, because afterwards there would be no
			// row to read xOp_key from.
			if(m_tbl.ContainsKey(id)) {
				XOperation_Gacha tmp = m_tbl[id];
				if( byOperationTable.ContainsKey(tmp.xOp_key)){
					byOperationTable[tmp.xOp_key].Remove(id);
				}
			}
			base.DelDataByID(id);
		}
	}	
}
