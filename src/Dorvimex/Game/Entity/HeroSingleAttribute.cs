/*
 * Collects every source of one hero attribute: flat values from the hero, its level, sigils and
 * guild buildings, and factors from past and current equipment, enchantment and awakening. Entries
 * of the same type are merged with plusToSelf and read through baseValue, addValue and totalValue.
 * SetSigilValueByAttributeType routes a sigil value into the matching field. Display text and
 * table data come from singleton managers.
 */
using System;
using Dorvimex.Game.Utilities;
using Object = UnityEngine.Object;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 獨立的屬性計算，用來紀錄自身的值，以及不同裝備或強化之間的倍率。
    /// </summary>
    public class HeroSingleAttribute
    {
        public AttributeType attributeType;


        public float valueFromHero;//從角色實例執行的初始數值，在Equipment系統裡，不會重複加。
        public float valueFromHeroLevel;//從角色實例等級的加成數值。
        public float valueFromGuildBuilding;
        public float baseValueFromSigil;
        public float multiValueFromSigil;
        public float valueFromSigil;

        public float multiFromPastEquip = 1;//不同裝備間的乘法，裝前。
        public float multiFromCurrentEquip = 1;//不同裝備間的乘法，裝備。
        public float multiFromEnchantOfCurrentEquip = 1;//不同裝備間的乘法，裝後。
        public float multiFromAwaken = 1;
        public float multiFromHeroEnchant = 1;


        /// <summary>
        /// Additive parts start at 0 and multipliers at 1, so a fresh instance has totalValue 0 and
        /// neutral factors.
        /// </summary>
        public HeroSingleAttribute()
        {
            valueFromHero = 0;//從角色實例執行的初始數值，在Equipment系統裡，不會重複加。
            valueFromHeroLevel = 0;//從角色實例等級的加成數值。
            multiFromPastEquip = 1;//不同裝備間的乘法，裝前。
            multiFromCurrentEquip = 1;//不同裝備間的乘法，裝備。
            multiFromEnchantOfCurrentEquip = 1;//不同裝備間的乘法，裝後。
            valueFromGuildBuilding = 0;
            multiFromAwaken = 1;
            multiFromHeroEnchant = 1;
            baseValueFromSigil = 0;
            multiValueFromSigil = 0;
            valueFromSigil = 0;
        }


        /// <summary>
        /// Flat parts and sigil ratios are summed, while equipment, awaken and enchant multipliers
        /// are multiplied, so 1.2 and 1.5 become 1.8. An instance of another type is ignored
        /// without notice.
        /// </summary>
        public void plusToSelf(HeroSingleAttribute other)
        {
            if (attributeType == other.attributeType)
            {
                valueFromSigil += other.valueFromSigil;
                valueFromHero += other.valueFromHero;//角色實例執行的初始數值，只會算一次，在相同屬性類型合併時，要相加，但較少發生此現象。
                valueFromHeroLevel += other.valueFromHeroLevel;

                multiFromPastEquip *= other.multiFromPastEquip;
                multiFromCurrentEquip *= other.multiFromCurrentEquip;
                multiFromEnchantOfCurrentEquip *= other.multiFromEnchantOfCurrentEquip;

                valueFromGuildBuilding += other.valueFromGuildBuilding;
                multiFromAwaken *= other.multiFromAwaken;
                multiFromHeroEnchant *= other.multiFromHeroEnchant;
                baseValueFromSigil += other.baseValueFromSigil;
                multiValueFromSigil += other.multiValueFromSigil;
            }
        }

        public float baseValue
        {
            get
            {
                //角色的單獨屬性
                return (valueFromHero + valueFromHeroLevel + valueFromSigil) * multiFromPastEquip;
            }
        }

        public float addValue
        {
            get
            {
                // With base 120, current equip 1.5, no awaken or enchant, sigil ratio 0.1 and base
                // sigil 0.2, the factor is 1.5*1.1-1+0.2=0.85, giving 102. With every multiplier
                // at 1 and both sigil parts at 0 the result is 0.
                return baseValue * (multiFromCurrentEquip * multiFromAwaken * multiFromHeroEnchant * (1 + multiValueFromSigil) - 1 + baseValueFromSigil);

            }
        }

        public  float totalValue
        {
            get {
                // The guild building value is added after all factors, so no multiplier scales it.
                return baseValue + addValue + valueFromGuildBuilding;
            
            }
		}


		public FightPowerExcelEntity getData()
		{

			return FightPowerExcelManager.Instance.GetDataByID(this.attributeType);
            
		}

		public string getDisplayString()
		{
            string str = HeroDisplayTextManager.Instance.getDisplayString(this);
            return str;
           
		}

		/// <summary>
		/// Call Object.MemberwiseClone.
		/// </summary>
		/// <returns></returns>
		public HeroSingleAttribute clone()
		{
			// Every field is a value type, so this shallow copy shares nothing with the source.
			return (HeroSingleAttribute)MemberwiseClone();
		}
        

        /// <summary>
        /// Overwrites the sigil field rather than adding to it. Percentage types feed the (1 +
        /// multiValueFromSigil) factor. Base types feed baseValueFromSigil and, by default, are
        /// renamed by stripping "Base" (BaseAtk becomes Atk) so they merge with the matching
        /// percentage entry. Any other type becomes a flat valueFromSigil.
        /// </summary>
        public void SetSigilValueByAttributeType(AttributeType attributeType, float value, bool autoConvertBaseType = true)
        {
            this.attributeType = attributeType;

            switch (attributeType)
            {
                case AttributeType.Atk:
                case AttributeType.Def:
                case AttributeType.Agi:
                case AttributeType.Dex:
                case AttributeType.Res:
                case AttributeType.Life:
                    multiValueFromSigil = value;
                    break;
                case AttributeType.BaseAtk:
                case AttributeType.BaseDef:
                case AttributeType.BaseAgi:
                case AttributeType.BaseDex:
                case AttributeType.BaseRes:
                case AttributeType.BaseLife:
                    baseValueFromSigil = value;
                    if (autoConvertBaseType)
                    {
                        string typeName = attributeType.ToString().Replace("Base", string.Empty);
                        this.attributeType = (AttributeType)(Enum.Parse(typeof(AttributeType), typeName));
                    }
                    break;
                default:
                    valueFromSigil = value;
                    break;
            }
        }
    }
}
