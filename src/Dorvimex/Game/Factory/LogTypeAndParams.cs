/*
 * Holds the request label, the parameters and a running counter that DataFactoryBase copies into
 * log rows.
 */
namespace Dorvimex.Game.Factory {
	/// <summary>
	/// サーバ連投時に、どの獲得イベントからログ作ったか識別するために使う
	/// </summary>
	public class LogTypeAndParams {
		public long operationCounter = 0;
		public string requestType = string.Empty;
		public string param1 = string.Empty;
		public string param2 = string.Empty;
		public string param3 = string.Empty;
		public string param4 = string.Empty;

		public LogTypeAndParams() {
		}

		public void setRequestTrigger(string requestType, string param1 = "", string param2 = "", string param3 = "", string param4 = "") {
			// Each call bumps the counter and prefixes the type. For example,
			// setRequestTrigger("Gacha") on a new object gives counter 1 and "RealOP:Gacha".
			operationCounter++;
			this.requestType = "RealOP:" + requestType;
			this.param1 = param1;
			this.param2 = param2;
			this.param3 = param3;
			this.param4 = param4;
		}
	}
}
