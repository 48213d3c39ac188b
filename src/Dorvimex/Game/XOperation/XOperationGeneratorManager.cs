/*
 * Exposes a shared static instance of the generic ID-keyed store for generator rows.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
	public class XOperationGeneratorManager : DataWithIDManager<XOperationGenerator, int>
	{
		public static XOperationGeneratorManager Instance = new XOperationGeneratorManager();
	}
}
