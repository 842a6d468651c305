/*
 * Manages one hero equip slot, numbered itemNumber, whose heroCode names the equipped hero or is
 * -1 for none. UpdateEquipInfo adds the hero's abilities to heroStore's stats and starts its skill
 * cooldown. UpdateUnequipInfo takes the same amounts back, clears the slot and stops the skill.
 * The slot's hero is saved in PlayerPrefs under "equipHeroCode" plus itemNumber, and StartWar and
 * EndWar lock and unlock the slot's button.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipHero : MonoBehaviour {
    public HeroStore heroStore;
    public HeroSkill heroSkill;
    public Achieve achieve;

    public Button equipHeroButton;
    public Text equipHeroText;
    public Image equipHeroImage;

    public int itemNumber;
    public int heroCode;

    void Start()
    {
        if (heroCode == -1)
        {
            equipHeroImage.enabled = false;
        }
    }
    public void StartWar()
    {
        equipHeroButton.interactable = false;
        equipHeroText.gameObject.SetActive(true);
    }
    
    public void EndWar()
    {
        equipHeroButton.interactable = true;
        equipHeroText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each ability adds its value minus 1 to the stat its code picks: 0 attack, 1 training, 2
    /// healing, and any other code economy. For example, an ability of 3 with code 2 adds 2 to
    /// healing. heroCode must be a valid hero index here.
    /// </summary>
    public void Equip()
    {
        for (int i = 0; i < heroStore.hero[heroCode].heroAbilityCode.Length; i++)
        {
            if (heroStore.hero[heroCode].heroAbilityCode[i] == 0)
            {
                heroStore.attack += heroStore.hero[heroCode].heroAbility[i] - 1;
            }
            else if (heroStore.hero[heroCode].heroAbilityCode[i] == 1)
            {
                heroStore.training += heroStore.hero[heroCode].heroAbility[i] - 1;
            }
            else if (heroStore.hero[heroCode].heroAbilityCode[i] == 2)
            {
                heroStore.healing += heroStore.hero[heroCode].heroAbility[i] - 1;
            }
            else
            {
                heroStore.economy += heroStore.hero[heroCode].heroAbility[i] - 1;
            }
        }
        PlayerPrefs.SetInt("equipHeroCode" + itemNumber, heroCode);

        heroSkill.heroCode = heroCode;
        heroSkill.UpdateEquipInfo();

        heroStore.UpdateAbilityText();
    }

    /// <summary>
    /// Subtracts exactly what Equip added, so it must run with the same heroCode before that code
    /// is cleared.
    /// </summary>
    public void Unequip()
    {
        for (int i = 0; i < heroStore.hero[heroCode].heroAbilityCode.Length; i++)
        {
            if (heroStore.hero[heroCode].heroAbilityCode[i] == 0)
            {
                heroStore.attack -= heroStore.hero[heroCode].heroAbility[i] - 1;
            }
            else if (heroStore.hero[heroCode].heroAbilityCode[i] == 1)
            {
                heroStore.training -= heroStore.hero[heroCode].heroAbility[i] - 1;
            }
            else if (heroStore.hero[heroCode].heroAbilityCode[i] == 2)
            {
                heroStore.healing -= heroStore.hero[heroCode].heroAbility[i] - 1;
            }
            else
            {
                heroStore.economy -= heroStore.hero[heroCode].heroAbility[i] - 1;
            }
        }
    }

    public void UpdateEquipInfo()
    {
        if (heroCode != -1)
        {
            equipHeroImage.enabled = true;
            equipHeroImage.sprite = heroStore.hero[heroCode].heroIconSprite;

            Equip();

            achieve.UpdateEconomy();
            heroSkill.StartCoolTime();
        }
    }

    public void UpdateUnequipInfo()
    {
        if (heroCode != -1)
        {
            equipHeroImage.enabled = false;

            // Runs before heroCode is reset to -1 because Unequip reads the hero through heroCode.
            Unequip();

            heroCode = -1;
            PlayerPrefs.SetInt("equipHeroCode" + itemNumber, -1);

            heroSkill.heroCode = heroCode;
            heroSkill.UpdateEquipInfo();

            heroSkill.StopCoolTime();
            heroStore.UpdateAbilityText();

            // Also stops the skill if it is currently active.
            if (heroSkill.heroSkillOn.activeSelf)
            {
                heroSkill.StopSkill();
            }
        }
    }
}
