/*
 * Drives one shop row that levels up a barracks with gold. count is the current level, cost[count]
 * is the price of the next level, and maxCount is the cap, so cost needs at least maxCount
 * entries. PurchasedBarracks spends gold, saves the level and calls UpdateEffect. UpdateEffect
 * shows or hides the barracks, starts or stops its Barracks training, and copies the level into
 * bar.count as the soldiers-per-batch multiplier. FixedUpdate enables the buy button only while
 * the next level is affordable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarrackItem : MonoBehaviour
{
    public NewIconHandle2 nih;
    public Main main;
    public Calculator cal;
    public Barracks bar;

    public GameObject barracks;
    public int count;
    public int maxCount;
    public double[] cost;
    public int itemNumber;

    public Button purchasedButton;
    public Text costText, countText;

    void Start()
    {
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            costText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            main.goldDisplay.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }

        if (count < maxCount)
        {
            costText.text = cal.ChangeNumber(cost[count]);
        }
    }

    void FixedUpdate()
    {
        InteractableButton_Barracks();
    }

    public void PurchasedBarracks()
    {
        // Example: count 2, cost[2] 500 and gold 800 leave gold 300 and level 3, saved under
        // barrackItemCount plus itemNumber.
        if (count < maxCount && main.gold >= cost[count])
        {
            main.gold -= cost[count];
            count++;
            PlayerPrefs.SetInt("barrackItemCount" + itemNumber, count);
            UpdateEffect();
            nih.CheckMinCost();
            main.goldDisplay.text = cal.ChangeNumber(main.gold);
        }
    }

    public void NewIconHandleStart()
    {
        // Item 0 seeds nih.minCost directly; every other item reports its cost and lets
        // CheckMinCost compare it.
        if (itemNumber == 0)
        {
            nih.minCost = cost[count];
        }
        else
        {
            nih.itemCost = cost[count];
            nih.CheckMinCost();
        }
    }

    public void UpdateEffect()
    {
        if (count < maxCount)
        {
            // Level 0 hides the barracks and stops its coroutine, so an item with no levels
            // produces no soldiers.
            if (count == 0)
            {
                barracks.gameObject.SetActive(false);
                bar.StopTraining();
            }
            else
            {
                // The activeSelf check starts training only on the first activation, so later
                // level-ups neither reset progress nor start a second coroutine.
                if (!barracks.gameObject.activeSelf)
                {
                    barracks.gameObject.SetActive(true);
                    bar.StartTraining();
                }
            }

            costText.text = cal.ChangeNumber(cost[count]);	
            countText.text = " Lv. " + count;
        }
        else
        {
            if (!barracks.gameObject.activeSelf)
            {
                barracks.gameObject.SetActive(true);
                bar.StartTraining();
            }

            costText.text = "MAX";
            countText.text = "MAX";
        }

        // Barracks multiplies every trained batch by this value, so it must follow each level
        // change.
        bar.count = count;
    }

    void InteractableButton_Barracks()
    {
        if (count < maxCount)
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
        else
        {
            purchasedButton.interactable = false;
        }
    }
}
