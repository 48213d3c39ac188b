/*
 * Keeps the standard ID-keyed store of XOperation_AccumPayment rows plus a second index,
 * byOperationTable, from generator key (xOp_key) to row. The index is rebuilt after a successful
 * Init and kept in step by the add, delete and clear overrides, so a lookup by generator needs no
 * scan.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
	#region XOperation_AccumPaymentManager
	public class XOperation_AccumPaymentManager : DataWithIDManager<XOperation_AccumPayment, int>
	{
		public static XOperation_AccumPaymentManager Instance = new XOperation_AccumPaymentManager();
		
		public Dictionary<int, XOperation_AccumPayment> byOperationTable = new Dictionary<int, XOperation_AccumPayment>();
		
		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if(result){
				//init dictionary by key
				byOperationTable.Clear();
				foreach(KeyValuePair<int, XOperation_AccumPayment> pair in m_tbl){
					// There is one row per generator key: if two rows share an xOp_key, the one
					// enumerated last wins.
					byOperationTable[pair.Value.xOp_key] = pair.Value;
				}
			}
			return result;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
			byOperationTable.Clear();	
		}
		
		public override void AddDataByID(XOperation_AccumPayment value, int id)
		{
			byOperationTable[value.xOp_key] = value;
			base.AddDataByID(value, id);
		}
		
		public override void DelDataByID(int id)
		{
			// The row is read before the base delete removes it, because its xOp_key is needed to
			// find the index entry.
			if(m_tbl.ContainsKey(id)) {
				XOperation_AccumPayment tmp = m_tbl[id];
				if( byOperationTable.ContainsKey(tmp.xOp_key)){
					byOperationTable.Remove(tmp.xOp_key);
				}
			}
			base.DelDataByID(id);
		}
	}
	#endregion //class XOperation_AccumPaymentManager
}
