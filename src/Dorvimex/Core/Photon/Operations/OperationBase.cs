using System;
using ProtoBuf;
using ProtoBuf.Meta;
using System.IO;

namespace Dorvimex.Core.Photon.Operations
{
	/// <summary>
	/// 封包基本物件
	/// </summary>
	[ProtoBuf.ProtoContract]
	public abstract class OperationBase
	{

		/// <summary>
		/// 基礎構造
		/// </summary>
		protected OperationBase(){}

		/// <summary>
		/// Operation 的 Max length
		/// </summary>
		public static readonly int OperationMaxLength = 32000;
		/// <summary>
		/// The default of int.MinValue marks an id that has not been set; field 10 is fixed by the
		/// protobuf contract.
		/// </summary>
		[ProtoBuf.ProtoMember(10)]
		public int operationId = int.MinValue;
		/// <summary>
		/// 將此類型序列化為字串
		/// </summary>
		public abstract string Serialize ();

		/// <summary>
		/// 序列化，封包類型的靜態方法。
		/// </summary>
		/// <returns>序列化的字串</returns>
		/// <param name="obj">要序列化的物件</param>
		public static string Serialize<T>(T obj)
		{
			//先序列化obj
			MemoryStream stream = new MemoryStream();
			// This serializes the contract of the static type T, not the runtime subtype.
			Serializer.Serialize<T>(stream, obj);

			// Base64 turns the protobuf bytes into a string that can be carried as string data.
			string result = Convert.ToBase64String(stream.ToArray());
			
			return result;	
		}

		/// <summary>
		/// 從序列化字串轉換為類型
		/// </summary>
		/// <param name="str">序列化後的字串</param>
		public abstract void Deserialize (string str);

		/// <summary>
		/// 反序列化，封包類型的靜態方法。
		/// </summary>
		/// <returns>反序列化後的物件</returns>
		/// <param name="str">序列化後的字串</param>
		public static T Deserialize<T>(string str)
		{
			// Null or empty input returns default(T) instead of throwing, but any other non-Base64
			// text still throws a FormatException.
			if (str == null || str.Equals(string.Empty)) {
				return default(T);
			}
		
			byte[] encoding = Convert.FromBase64String(str);
			MemoryStream stream = new MemoryStream(encoding);
			
			//再反序列化成obj
			T obj = Serializer.Deserialize<T>(stream);
			return obj;
		}


	}
}
