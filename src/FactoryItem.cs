/*
 * Handles the purchase and upgrades of one factory. The first purchase costs gold from cost[0],
 * shows the factory object and, when main.space is above 0, starts continuous production on fac.
 * Later purchases cost diamonds from cost[1] and cost[2] and raise factoryLevel to at most 2,
 * which sets the weapon power in saw. count 0 means not bought and 1 means bought; count and
 * factoryLevel are saved under itemNumber keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryItem : MonoBehaviour
{
    public NewIconHandle2 nih;
    public Sprite coin;
    public Sprite diamond;
    public string count0String, count1String;
    public Image coinDiamond;

    public Main main;
    public double[] cost = new double[3];
    public int count;
    /// <summary>
    /// Ranges from 0 to 2. cost[1 + factoryLevel] is the price of the next level.
    /// </summary>
    public int factoryLevel;

    public int factoryType;

    public SoldierAndWeapon saw;
    public Calculator cal;
    public Factory fac;
    public int itemNumber;
    public int basePow;

    public Button purchasedButton;
    public Text costText;
    public Text increaseEffectText;
    public GameObject factory;

    public int count1_Id;
    public int count2_Id;

    /// <summary>
    /// For the three listed E_Country values, the texts switch to the Arial font from LanguageMng.
    /// The two localized strings are fetched using ids set in the inspector.
    /// </summary>
    private void Start()
    {
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            costText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            increaseEffectText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            main.goldDisplay.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }
        count0String = Singleton<LanguageMng>.GetInstance.SetLanguageList[count1_Id].Content;
        count1String = Singleton<LanguageMng>.GetInstance.SetLanguageList[count2_Id].Content;

    }

    /// <summary>
    /// Hands the current price to nih so it can recompute its lowest cost.
    /// </summary>
    public void NewIconHandleStart()
    {
        nih.itemCost = cost[count];
        nih.CheckMinCost();
    }

    public void UpdateEffect()
    {
        costText.text = cal.ChangeNumber(cost[count]);

        if (count == 0)
        {
            coinDiamond.sprite = coin;
            increaseEffectText.text = count0String;
            costText.text = cal.ChangeNumber(cost[0]);
            factory.gameObject.SetActive(false);
            fac.lockImage.gameObject.SetActive(true);
            fac.autoImage.SetActive(false);
        }
        else
        {
            fac.lockImage.gameObject.SetActive(false);
            // fac.count must be set before fac.StartTrainingSpaceWeapon runs, since that method
            // does nothing while count is 0.
            fac.count = count;
            coinDiamond.sprite = diamond;
            factory.gameObject.SetActive(true);
            if (factoryLevel < 2)
            {
                increaseEffectText.text = count1String;
                costText.text = cal.ChangeNumber(cost[1 + factoryLevel]);
            }
            else
            {
                increaseEffectText.text = "MAX";
                purchasedButton.interactable = false;
                costText.text = "MAX";
            }
            CalculateWeaponPow();
        }
    }

    /// <summary>
    /// Example: a basePow of 10 gives power 10 at level 0, 20 at level 1 and 40 at level 2.
    /// </summary>
    public void CalculateWeaponPow()
    {
        if (factoryLevel == 0)
        {
            saw.soldierPow[factoryType] = basePow;
            saw.soldierPowText[factoryType].text = saw.soldierPow[factoryType].ToString();
        }
        else
        {
            saw.soldierPow[factoryType] = basePow * factoryLevel * 2;
            saw.soldierPowText[factoryType].text = saw.soldierPow[factoryType].ToString();
        }
    }

    private void FixedUpdate()
    {
        InteractableButton_Factory();
    }

    public void PurchasedFactory()
    {
        if (count == 0)
        {
            if (main.gold >= cost[count])
            {
                main.gold -= cost[count];
                count++;
                UpdateEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = cal.ChangeNumber(main.gold);
                PlayerPrefs.SetInt("factoryItemCount" + itemNumber, count);
                if (main.space > 0)
                {
                    fac.StartTrainingSpaceWeapon();
                }
            }
        }
        else
        {
            if (factoryLevel < 2)
            {
                // count is 1 here, so cost[count + factoryLevel] is the same cost[1 +
                // factoryLevel] that UpdateEffect displays.
                if (main.diamond >= cost[count + factoryLevel])
                {
                    // diamond is an int, so the price is truncated when subtracted.
                    main.diamond -= (int)cost[count + factoryLevel];
                    PlayerPrefs.SetInt("diamond", main.diamond);
                    factoryLevel++;
                    UpdateEffect();
                    main.DisplaySoldier();
                    PlayerPrefs.SetInt("factoryItemLevel" + itemNumber, factoryLevel);
                }
            }
        }
    }

    /// <summary>
    /// Runs every physics step through FixedUpdate. Level 2 locks the button; below that, the next
    /// diamond price decides whether it is enabled.
    /// </summary>
    public void InteractableButton_Factory()
    {
        if (count == 0)
        {
            if (main.gold < cost[count])
            {
                purchasedButton.interactable = false;
            }
            else
            {
                purchasedButton.interactable = true;
            }
        }
        else if (factoryLevel == 2 && count != 0)
        {
            purchasedButton.interactable = false;
        }
        else if (main.diamond >= cost[factoryLevel + 1])
        {
            purchasedButton.interactable = true;
        }
        else
        {
            purchasedButton.interactable = false;
        }

    }
}
