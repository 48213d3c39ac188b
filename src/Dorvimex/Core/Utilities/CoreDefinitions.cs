/*
 * Exposes the core library version as a static System.Version, here 1.1.0.0.
 */
using UnityEngine;

namespace Dorvimex.Core.Utilities {
	/// <summary>
	/// DorvimexCore 的基礎定義
	/// </summary>
	public class CoreDefinitions {

		public CoreDefinitions () { }

		public static readonly System.Version DorvimexCoreVersionNumber = new System.Version (1, 1, 0, 0);
	}
}
