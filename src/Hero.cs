/*
 * Serializable data holders filled in the inspector. Hero carries one hero's visuals, prices and
 * per-level tables, which HeroItem and HeroSkill read. The other three classes hold price tables,
 * ability values and skill texts.
 */
using UnityEngine;

[System.Serializable]
public class Hero
{
    public RuntimeAnimatorController heroAnimator;
    public Sprite heroSprite;
    public Sprite heroIconSprite;
    public string heroName;    
    public int heroCode;
    public int heroGrade;
    public double heroMedalPrice;
    public double heroDiaPrice;

    public int[] heroAbilityCode;
    public int[] heroAbilityDataType;
    public string[] heroAbilityName;
    public double[] heroAbility;
    /// <summary>
    /// skillCoolTime and buffTime are indexed by heroLevel in HeroSkill.UpdateEquipInfo, so each
    /// needs an entry for every level a hero can reach.
    /// </summary>
    public float[] skillCoolTime;
    public float[] buffTime;
    public int skillCode;
    public int heroLevel;

}

[System.Serializable]
public class HeroCost
{
    public double[] medalPrice = new double[20];
    public double[] diaPrice = new double[20];
}

[System.Serializable]
public class HeroAbility
{
    public double[] abilityData = new double[11];
}

[System.Serializable]
public class HeroSkillString
{
    public string skillName;
    public string skillDescription;
}
