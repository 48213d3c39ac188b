/*
 * Keeps the ID-keyed store of exchange rows plus byOperationTable, which groups rows by generator
 * key and then by each row's own key. Init rebuilds the grouping after a successful base load. The
 * add, delete and clear overrides update it alongside the base table.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
	#region XOperation_ExchangeManager
	public class XOperation_ExchangeManager : DataWithIDManager<XOperation_Exchange, int>
	{
		public static XOperation_ExchangeManager Instance = new XOperation_ExchangeManager();
		
		public Dictionary<int, Dictionary<int, XOperation_Exchange>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Exchange>>();
		
		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if(result){
				//init dictionary by key
				byOperationTable.Clear();
				foreach(KeyValuePair<int, XOperation_Exchange> pair in m_tbl){
					if(!byOperationTable.ContainsKey(pair.Value.xOp_key)) {
						byOperationTable.Add(pair.Value.xOp_key, new Dictionary<int, XOperation_Exchange>());
					}
					// Each row sits under its generator key and then its own key, so rows of one
					// generator can be listed without scanning the base table.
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
		
		public override void AddDataByID(XOperation_Exchange value, int id)
		{
			// Creates the group the first time a generator key is seen, before the row is added to
			// the base table.
			if(!byOperationTable.ContainsKey(value.xOp_key)) {
				byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Exchange>());
			}
			byOperationTable[value.xOp_key][value.key] = value;
			base.AddDataByID(value, id);
		}
		
		public override void DelDataByID(int id)
		{
			// The row is read before the base delete so its xOp_key is still known. A group left
			// empty stays in the table.
			if(m_tbl.ContainsKey(id)) {
				XOperation_Exchange tmp = m_tbl[id];
				if( byOperationTable.ContainsKey(tmp.xOp_key)){
					byOperationTable[tmp.xOp_key].Remove(id);
				}
			}
			base.DelDataByID(id);
		}
	}
	#endregion //class XOperation_ExchangeManager
}
