/*
 * Shows one hero offer in the store. Each of the two buy buttons records this slot, the hero code
 * and a currency type in heroStore (1 for diamonds, 2 for medals), then opens the purchase popup.
 * UpdateData saves the slot to PlayerPrefs and refreshes its portrait, grade, level, description,
 * prices and button states from heroStore.hero[heroCode].
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroItem : MonoBehaviour {
    public Main main;
    public HeroStore heroStore;
    public Calculator cal;

    public bool soldOut;
    public Image heroImage;
    public Button purchasedHero_DiaButton;
    public Button purchasedHero_MedalButton;
    public Text heroLevelText;
    public Image heroGrade;
    public Text heroNameText;
    public Text heroDescriptionText;
    public Text heroPrice_Dia;
    public Text heroPrice_Medal;
    public Text DiaSoldOutText;
    public Text MedalSoldOutText;

    public int heroCode;
    public int itemNumber;
    public int skillCode;

    public void PurchasedHero_Dia()
    {
        heroStore.itemNumber = itemNumber;
        heroStore.costType = 1;
        heroStore.heroCode = heroCode;
        heroStore.OpenPurcahsePopUp();
    }

    public void PurchasedHero_Medal()
    {
        heroStore.itemNumber = itemNumber;
        heroStore.costType = 2;
        heroStore.heroCode = heroCode;
        heroStore.OpenPurcahsePopUp();
    }

    /// <summary>
    /// Saves the hero code and a 0 or 1 sold-out flag under itemNumber keys before drawing, so the
    /// slot can be rebuilt on load.
    /// </summary>
    public void UpdateData()
    {
        PlayerPrefs.SetInt("heroItemCode" + itemNumber, heroCode);
        if (soldOut)
        {
            PlayerPrefs.SetInt("heroItemSoldOut" + itemNumber, 1);
        }
        else
        {
            PlayerPrefs.SetInt("heroItemSoldOut" + itemNumber, 0);
        }

        // skillCode selects the skill name from heroStore.heroSkillString.
        skillCode = heroStore.hero[heroCode].skillCode;
        

        heroGrade.sprite = heroStore.popUpHeroGradeSprite[heroStore.hero[heroCode].heroGrade];

        heroImage.sprite = heroStore.hero[heroCode].heroSprite;
        heroNameText.text = heroStore.hero[heroCode].heroName;
        heroLevelText.text = "LV. " + heroStore.hero[heroCode].heroLevel.ToString();

        // A hero with one ability value shows its ability name, a blank line and the skill name.
        // Otherwise the first two ability names come before the skill name, so such heroes need at
        // least two entries in heroAbilityName.
        if (heroStore.hero[heroCode].heroAbility.Length == 1)
        {
            heroDescriptionText.text = heroStore.hero[heroCode].heroAbilityName[0] + "\n\n" + heroStore.heroSkillString[skillCode].skillName;
        }
        else
        {
            heroDescriptionText.text = heroStore.hero[heroCode].heroAbilityName[0] + "\n" + heroStore.hero[heroCode].heroAbilityName[1] + "\n" + heroStore.heroSkillString[skillCode].skillName;
        }


        // There are three display states. Sold out hides both prices. Levels up to 19 show the
        // prices, with each button enabled only when the player holds enough diamonds or medals.
        // Higher levels show MAX and disable both buttons.
        if (soldOut)
        {
            purchasedHero_DiaButton.interactable = false;
            purchasedHero_MedalButton.interactable = false;
            heroPrice_Dia.gameObject.SetActive(false);
            heroPrice_Medal.gameObject.SetActive(false);
            DiaSoldOutText.gameObject.SetActive(true);
            MedalSoldOutText.gameObject.SetActive(true);
        }
        else if (heroStore.hero[heroCode].heroLevel <= 19)
        {
            heroPrice_Dia.gameObject.SetActive(true);
            heroPrice_Medal.gameObject.SetActive(true);
            DiaSoldOutText.gameObject.SetActive(false);
            MedalSoldOutText.gameObject.SetActive(false);
            heroPrice_Dia.text = cal.ChangeNumber(heroStore.hero[heroCode].heroDiaPrice);
            heroPrice_Medal.text = cal.ChangeNumber(heroStore.hero[heroCode].heroMedalPrice);
            DiaSoldOutText.gameObject.SetActive(false);
            DiaSoldOutText.gameObject.SetActive(false);
            if (heroStore.hero[heroCode].heroDiaPrice <= main.diamond)
            {
                purchasedHero_DiaButton.interactable = true;
            }
            else
            {
                purchasedHero_DiaButton.interactable = false;
            }
            if (heroStore.hero[heroCode].heroMedalPrice <= main.medal)
            {
                purchasedHero_MedalButton.interactable = true;
            }
            else
            {
                purchasedHero_MedalButton.interactable = false;
            }
        }
        else
        {
            heroPrice_Dia.gameObject.SetActive(true);
            heroPrice_Medal.gameObject.SetActive(true);
            DiaSoldOutText.gameObject.SetActive(false);
            MedalSoldOutText.gameObject.SetActive(false);
            heroPrice_Dia.text = "MAX";
            heroPrice_Medal.text = "MAX";
            DiaSoldOutText.gameObject.SetActive(false);
            DiaSoldOutText.gameObject.SetActive(false);
            purchasedHero_DiaButton.interactable = false;
            purchasedHero_MedalButton.interactable = false;
        }

        // Applies the same Arial font switch as other panels for the three listed E_Country
        // values.
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            heroNameText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            heroDescriptionText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }
    }

}
