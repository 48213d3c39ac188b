using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// The line that shows one hero attribute: its name (localized in AttributeTypeCategory) and
	/// its total value.
	/// </summary>
	public class HeroDisplayTextManager
	{
		public static HeroDisplayTextManager Instance = new HeroDisplayTextManager();

		private static string s_AttributeTypeCategory = "AttributeTypeCategory";

		public string getDisplayString(HeroSingleAttribute attribute)
		{
			return Localizer.GetLocalization(s_AttributeTypeCategory, attribute.attributeType.ToString(), false)
				+ " " + attribute.totalValue.ToString("0.##");
		}
	}
}
