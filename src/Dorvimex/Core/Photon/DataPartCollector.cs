using System.Collections.Generic;

namespace Dorvimex.Core.Photon
{
	/// <summary>
	/// Data collector
	/// </summary>
	public class DataPartCollector
	{
		/// <summary>
		/// 是否已收齊所有部分
		/// </summary>
		public bool IsFull;

		/// <summary>
		/// 收齊後組合完成的資料
		/// </summary>
		public string Data;

		/// <summary>
		/// 這次任務的代號
		/// </summary>
		private byte m_code = DefaultCode;

		/// <summary>
		/// 總共有幾個部分
		/// </summary>
		private int m_totalParts;

		/// <summary>
		/// 收到的實際東西
		/// </summary>
		private List<string> m_dataList = new List<string>();

		/// <summary>
		/// 各部分是否已收到
		/// </summary>
		private List<bool> m_dataArrived = new List<bool>();

		/// <summary>
		/// 預定代碼位置
		/// </summary>
		public static readonly byte DefaultCode = 255;

		/// <summary>
		/// 這次任務的代號
		/// </summary>
		public byte Code{ get { return m_code; } }

		/// <summary>
		/// 插入本次任務的內容
		/// </summary>
		public void Insert (byte code, string data, int part, bool isLastPart)
		{
			// The first insert claims the code, and parts carrying any other code are then
			// ignored. DefaultCode (255) marks an unclaimed collector, so code 255 itself is never
			// locked in.
			if (m_code == DefaultCode) {
				m_code = code;
			} else if (m_code != code) {
				return;
			}

			if (isLastPart) {
				// The total is only known once the last part arrives, and parts may arrive in any
				// order.
				m_totalParts = part + 1;
			}

			// The lists grow to cover out-of-order part indexes, and the gaps stay marked as not
			// arrived.
			while (m_dataList.Count < part + 1) {
				m_dataList.Add (null);
				m_dataArrived.Add (false);
			}

			// A repeated part overwrites the earlier copy.
			m_dataList [part] = data;
			m_dataArrived [part] = true;
			//Check whether data is full
			if (m_totalParts > 0) {
				// A part index beyond the last part makes Count larger than the total, and the
				// collector then never completes.
				if (m_dataList.Count == m_totalParts) {
					IsFull = true;
					for (int i = 0; i < m_dataList.Count && IsFull ; i++) {
						if (!m_dataArrived [i]) {
							IsFull = false;
						}
					}

					if (IsFull) {
						// Data starts as null so the concatenation produces only the parts; a null
						// part adds nothing to the result.
						this.Data = null;
						for (int i = 0; i < m_dataList.Count; i++) {
							this.Data = this.Data + m_dataList [i];
						}
						// Only the data list is cleared, while the code, total and arrival flags
						// stay as they are, so the instance is not ready for a new message.
						m_dataList.Clear ();
					}
				}
			}
		}
	}
}
