/*
 * Gathers a hero's attributes into one entry per attribute type, sorted by the enum's order. A
 * single attribute whose type is already present is merged into the stored entry, so repeated
 * equipment factors multiply and flat values add; a new type is stored as given. Six ratio
 * attributes are seeded with 1 on construction, and the whole set can be cloned or turned into
 * display lines.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Object = UnityEngine.Object;
using System.Linq;
//屬性的包裝
namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Hero的屬性有兩種，一種是非同一屬性之間的加法，單獨的HeroAttribute已經有此功能，
    /// 例如劍撐Atk,單獨的atk除了自己的基礎裝等外，其他都是加法，因此一定會有固定的
    /// 數字，而另外還有一種是不同裝之間，相同屬性的乘法。例如劍44撐atk,同時也有盾
    /// 43撐atk,連56劍42撐atk和57盾43撐atk又有重複的屬性，這時同一個屬性間當然需
    /// 要有乘法運算。總結來說，HeroTotalAttribute，是當要顯示在戰鬥屬性顯示時，所需
    /// 的包裝容器。
    /// </summary>
    public class HeroTotalAttribute
    {
        public SortedDictionary<AttributeType, HeroSingleAttribute> attributes = new SortedDictionary<AttributeType, HeroSingleAttribute>();

        public HeroTotalAttribute()
        {
            attributes = new SortedDictionary<AttributeType, HeroSingleAttribute>();
            // A hero value of 1 gives a totalValue of 1, a neutral ratio when no other source adds
            // to it.
            CreateBasicAttribute(AttributeType.Skill01Ratio, 1);
            CreateBasicAttribute(AttributeType.Skill02Ratio, 1);
            CreateBasicAttribute(AttributeType.ChainRatio, 1);
            CreateBasicAttribute(AttributeType.GemCountRatio, 1);
			CreateBasicAttribute(AttributeType.ElementEffectUp, 1);
			CreateBasicAttribute(AttributeType.ElementEffectDown, 1);
        }

        private void CreateBasicAttribute(AttributeType attributeType, float initValue)
        {
            HeroSingleAttribute attr = new HeroSingleAttribute();
            attr.attributeType = attributeType;
            attr.valueFromHero = initValue;
            plusSingleAttr(attr);
        }


        public void plusSingleAttr(HeroSingleAttribute singleAttr)
        {
            if (attributes.ContainsKey(singleAttr.attributeType))
            {
                attributes[singleAttr.attributeType].plusToSelf(singleAttr);
            }
            else
            {
                // The passed object itself is stored, not a copy, so later merges into this type
                // change it, and later edits by the caller show up here.
                attributes.Add(singleAttr.attributeType, singleAttr);
            }
        }

        public HeroSingleAttribute getSingleAttr(AttributeType attrType)
        {
            if (attributes.ContainsKey(attrType))
            {
                return attributes[attrType];
            }

            // Reading a missing type adds an empty entry with total 0 as a side effect, so later
            // lookups return that same object.
            HeroSingleAttribute basicAttr = new HeroSingleAttribute();
            basicAttr.attributeType = attrType;
            attributes.Add(attrType, basicAttr);
            return basicAttr;
        }

        public string getFullString()
        {
            List<string> strList = getFullStringList();
            // Aggregate throws on an empty sequence, which this check avoids.
            if (strList.Count > 0)
            {
                string str = strList.Aggregate((a, b) => a + "\n" + b);
                return str;
            }
            return string.Empty;
        }

        public List<string> getFullStringList()
        {
            List<string> strList = new List<string>();
            foreach (HeroSingleAttribute singleAttr in attributes.Values)
            {
                strList.Add(singleAttr.getDisplayString());
            }
            return strList;
        }


        /// <summary>
        /// Creates a copy whose attributes are cloned one by one.
        /// </summary>
        /// <returns></returns>
        public HeroTotalAttribute clone()
        {
            HeroTotalAttribute obj = new HeroTotalAttribute();

            // The six ratios seeded by the constructor are dropped here, so the copy holds only
            // clones of this instance's entries.
            obj.attributes = new SortedDictionary<AttributeType, HeroSingleAttribute>();

            foreach (var kv in attributes)
            {
                obj.attributes.Add(kv.Key, kv.Value.clone());
            }

            return obj;
        }
    }

}
