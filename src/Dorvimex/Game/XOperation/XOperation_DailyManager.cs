/*
 * Keeps the ID-keyed store of daily rows plus byOperationTable, which groups them by generator
 * key. Inside each group, rows sit in a SortedDictionary keyed by dayCount, so iteration runs in
 * day order. Init rebuilds the index after a successful base load, and the add, delete and clear
 * overrides keep it in step.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
	#region XOperation_DailyManager
	public class XOperation_DailyManager : DataWithIDManager<XOperation_Daily, int>
	{
		public static XOperation_DailyManager Instance = new XOperation_DailyManager();
		
		public Dictionary<int, SortedDictionary<int, XOperation_Daily>> byOperationTable = new Dictionary<int, SortedDictionary<int, XOperation_Daily>>();
		
		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if(result){
				//init dictionary by key
				byOperationTable.Clear();
				foreach(KeyValuePair<int, XOperation_Daily> pair in m_tbl){
					if(!byOperationTable.ContainsKey(pair.Value.xOp_key)) {
						byOperationTable.Add(pair.Value.xOp_key, new SortedDictionary<int, XOperation_Daily>());
					}
					// Rows of one generator with the same dayCount overwrite each other, and the
					// last one enumerated stays.
					byOperationTable[pair.Value.xOp_key][pair.Value.dayCount] = pair.Value;
				}
			}
			return result;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
			byOperationTable.Clear();	
		}
		
		public override void AddDataByID(XOperation_Daily value, int id)
		{
			// Creates the group the first time a generator key is seen, before the base add.
			if(!byOperationTable.ContainsKey(value.xOp_key)) {
				byOperationTable.Add(value.xOp_key, new SortedDictionary<int, XOperation_Daily>());
			}
			byOperationTable[value.xOp_key][value.dayCount] = value;
			base.AddDataByID(value, id);
		}
		
		public override void DelDataByID(int id)
		{
			if(m_tbl.ContainsKey(id)) {
				XOperation_Daily tmp = m_tbl[id];
				if( byOperationTable.ContainsKey(tmp.xOp_key)){
					// Removes the row by dayCount; a group left empty stays in the table.
					byOperationTable[tmp.xOp_key].Remove(tmp.dayCount);
				}
			}
			base.DelDataByID(id);
		}
	}
	#endregion //class XOperation_DailyManager
}
