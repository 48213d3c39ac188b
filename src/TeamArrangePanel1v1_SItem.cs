/*
 * A 1v1 team-arrange hero entry that adds a gem effect icon, name and description to the base
 * display. After the base fills the common fields, the hero's skills are scanned. The first skill
 * whose gemBuffType is not "None" fills all three fields. If no skill has one, the last skill
 * scanned supplies the image and name, and the description is hidden.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class TeamArrangePanel1v1_SItem : TeamArrangePanel_SItem
{
    // 1v1專用屬性顯示
    public Image gemEffectImage;
    public Text gemEffectNameText;
    public Text gemEffectDescText;

    public override void SetInformation(HeroDBEntity hero, ShowType showType, SingleHeroFightData singleFightData = null)
    {
        // 這句很重要，千萬不能忘
        base.SetInformation(hero, showType, singleFightData);

        HeroSkillExcelEntity gemEffectData = null;
        // 顯示神石效果
        foreach(HeroSkillDBEntity skill in hero.skillDict.Values)
        {
            if (skill.excelData.gemBuffType != "None")
            {
                SetGemEffect(skill.excelData);
                // Clearing here stops the post-loop fallback from overwriting what SetGemEffect
                // just set.
                gemEffectData = null; 
                break;
            }
            gemEffectData = skill.excelData;
        }

        // Non-null only when at least one skill exists and none has a gem buff; a hero with no
        // skills leaves the gem fields untouched.
        if (gemEffectData != null)
        {
            gemEffectImage.sprite = ImageLoader.LoadOtherPic(gemEffectData.gemBuffType);
            gemEffectImage.gameObject.SetActive(gemEffectImage.sprite != null);
            gemEffectNameText.text = gemEffectData.GemBuffName;
            gemEffectDescText.gameObject.SetActive(false);
        }
    }

    private void SetGemEffect(HeroSkillExcelEntity skillExcel)
    {
        gemEffectNameText.text = skillExcel.GemBuffName;
        gemEffectDescText.text = skillExcel.GemBuffDesc;
        // A description of "None" is hidden, and the image shows only when a sprite was found.
        gemEffectDescText.gameObject.SetActive(gemEffectDescText.text != "None");
        gemEffectImage.sprite = ImageLoader.LoadOtherPic(skillExcel.gemBuffType);
        gemEffectImage.gameObject.SetActive(gemEffectImage.sprite != null);
    }
}
