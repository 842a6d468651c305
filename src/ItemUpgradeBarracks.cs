/*
 * Runs a gold-bought upgrade that acts on the three barracks rather than on the war. The purchase
 * flow, the 10/20-level window and its coroutines behave as in ItemUpgrade, and the count is saved
 * under "iubCount"+itemNumber. UpdateItemEffect is where this class differs: item 0 has every
 * barracks and factoryAdd entry recompute its own effect, while any other item sets each barracks
 * rate from its base rate and count. Start also scans the price table and logs each index where
 * the price drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemUpgradeBarracks : MonoBehaviour
{
    public NewIconHandle nih;
    /// <summary>
    /// bar and factoryAdd are indexed together by UpdateItemEffect, so all three slots of each must
    /// be assigned.
    /// </summary>
    public Barracks[] bar = new Barracks[3];
    public FactoryAdd[] factoryAdd = new FactoryAdd[3];
    public Main main;
    public Calculator calculator;
    public double[] cost;
    public float effectPerLevel;
    public double costFirstTerm1;
    public double costFirstTerm2;
    public double costCommonRatio1;
    public double costCommonRatio2;
    public int costInflectionPoint;

    public int count;
    public int itemNumber;
    public int maxCount;
    public Text countText;
    public Text costText;
    public Text effectText;
    public Text increaseEffectText;
    public Button purchasedButton;
    public Button purchasedButton10;
    public Button purchasedButton20;
    double cost10;
    double cost20;
    public Text costText10;
    public Text costText20;
    public int timeFlag;
    public int timer;
    public int checkCoroutine;
    public IEnumerator check;

    void Start()
    {
        if (LanguageMng.GetInstance.e_country == E_Country.일본어 ||
            LanguageMng.GetInstance.e_country == E_Country.중국어 ||
            LanguageMng.GetInstance.e_country == E_Country.중국어2)
        {
            main.goldDisplay.font = LanguageMng.GetInstance.GetArialFont();
            costText.font = LanguageMng.GetInstance.GetArialFont();
        }

        UpdateItemEffect();
        // Logs each i from 0 to 98 where cost[i] exceeds cost[i+1], so cost needs at least 100
        // entries.
        for (int i = 0; i < 99; i++)
        {
            if (cost[i] > cost[i+1])
                Debug.Log("itemNumber = " + itemNumber + ", i = " + i);
        }
    }

    void FixedUpdate()
    {
        ButtonInteractable();
    }

    /// <summary>
    /// Spends cost[count], increments and saves count, and then either reprices an open window or
    /// advances timeFlag toward opening one.
    /// </summary>
    public void PurchasedItem_Gold() //일반 구매
    {
        if (count < maxCount)
        {
            if (main.gold >= cost[count])
            {
                main.gold -= cost[count];
                count++;
                PlayerPrefs.SetInt("iubCount" + itemNumber, count);
                UpdateItemEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = calculator.ChangeNumber(main.gold);

                // With the window open, the purchase only resets the timer and reprices the 10/20
                // totals.
                if (checkCoroutine == 2)
                {
                    timer = 10;
                    CalculatePurchase1020();
                }
                else
                {
                    timeFlag++;

                    // The third purchase in a streak replaces any countdown with ActivateButton.
                    if (timeFlag >= 3)
                    {
                        timer = 10;
                        if (checkCoroutine != 0) { StopCoroutine(check); }
                        timeFlag = 0;
                        check = ActivateButton();
                        StartCoroutine(check);
                    }
                    else
                    {
                        // Otherwise the countdown restarts, and CheckButtonTime starts only when
                        // none is running.
                        timer = 10;
                        if (checkCoroutine != 1)
                        {
                            check = CheckButtonTime();
                            StartCoroutine(check);
                        }
                    }
                }
            }
        }
    }


    public void PurchasedItem_Gold10() //10단계 구매
    {
        // Ten levels must remain so that cost10 matches cost[count..count+9].
        if (count < maxCount - 9)
        {
            if (main.gold >= cost10)
            {
                main.gold -= cost10;
                count += 10;
                PlayerPrefs.SetInt("iubCount" + itemNumber, count);
                effectText.text = " + " + (effectPerLevel * count * 100f).ToString() + "%";
                UpdateItemEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = calculator.ChangeNumber(main.gold);

                timer = 10;
                CalculatePurchase1020();
            }
        }
    }


    public void PurchasedItem_Gold20() //20단계 구매
    {
        // Twenty levels must remain so that cost20 matches cost[count..count+19].
        if (count < maxCount - 19)
        {
            if (main.gold >= cost20)
            {
                main.gold -= cost20;
                count += 20;
                PlayerPrefs.SetInt("iubCount" + itemNumber, count);
                effectText.text = " + " + (effectPerLevel * count * 100f).ToString() + "%";

                UpdateItemEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = calculator.ChangeNumber(main.gold);

                timer = 10;
                CalculatePurchase1020();
            }
        }
    }


    /// <summary>
    /// Item 0 shows 0.5% per level, so count 12 shows " + 6%", and it has every bar and factoryAdd
    /// entry recompute its effect. Any other item shows 0.25/0.33% per level and sets each bar rate
    /// to baseRate * count, so count 0 gives rate 0. effectText is rewritten here on every call.
    /// </summary>
    public void UpdateItemEffect()
    {
        if (itemNumber == 0)
        {
            effectText.text = " + " + (0.5 * count) + "%";
            increaseEffectText.text = "+ 0.5%";
            for (int i = 0; i < 3; i++)
            {
                bar[i].UpdateItemEffect();
                factoryAdd[i].UpdateItemEffect();
            }
        }
        else
        {
            effectText.text = " + " + (0.25 * count) + " / " + (0.33 * count) + "%";
            increaseEffectText.text = "+ 0.25/0.33%";
            for (int i = 0; i < 3; i++) { bar[i].rate = bar[i].baseRate * count; }
        }

        // cost[count] is read only below maxCount; at maxCount all three labels show "MAX".
        if (count < maxCount)
        {
            countText.text = " Lv. " + count;
            costText.text = calculator.ChangeNumber(cost[count]);
        }
        else
        {
            increaseEffectText.text = "MAX";
            countText.text = "MAX";
            costText.text = "MAX";
        }
    }


    /// <summary>
    /// Same rules as ItemUpgrade: the single button follows cost[count], and the 10/20 buttons are
    /// handled only while checkCoroutine is 2 and their total is nonzero.
    /// </summary>
    public void ButtonInteractable()
    {
        if (count >= maxCount)
        {
            purchasedButton.interactable = false;
        }
        else
        {
            if (main.gold < cost[count]) { purchasedButton.interactable = false; }
            else { purchasedButton.interactable = true; }
        }

        if (checkCoroutine == 2)
        {
            if (cost10 != 0)
            {
                if (main.gold >= cost10) { purchasedButton10.interactable = true; }
                else { purchasedButton10.interactable = false; }
            }

            if (cost20 != 0)
            {
                if (main.gold >= cost20) { purchasedButton20.interactable = true; }
                else { purchasedButton20.interactable = false; }
            }
        }
    }


    /// <summary>
    /// Logs and decrements timer once per second until it goes below 0, then resets the streak in
    /// timeFlag.
    /// </summary>
    IEnumerator CheckButtonTime()
    {
        checkCoroutine = 1;
        while (timer >= 0)
        {
            Debug.Log(timer);
            yield return new WaitForSeconds(1);
            timer--;
        }
        timeFlag = 0;
        checkCoroutine = 0;
        check = null;
    }


    /// <summary>
    /// Shows and prices the 10/20 buttons, and hides them once timer runs out.
    /// </summary>
    IEnumerator ActivateButton()
    {
        checkCoroutine = 2;
        purchasedButton10.interactable = false;
        purchasedButton20.interactable = false;
        purchasedButton10.gameObject.SetActive(true);
        purchasedButton20.gameObject.SetActive(true);
        CalculatePurchase1020();

        while (timer >= 0)
        {
            yield return new WaitForSeconds(1);
            timer--;
        }
        purchasedButton10.gameObject.SetActive(false);
        purchasedButton20.gameObject.SetActive(false);
        checkCoroutine = 0;
        check = null;
    }


    /// <summary>
    /// Totals prices from count for the next 10 and 20 levels; a total that would run past maxCount
    /// is set to 0 and its button disabled. For example, count 85 and maxCount 100 give cost10 =
    /// cost[85..94], and because 85 &lt; 81 fails, cost20 is 0.
    /// </summary>
    void CalculatePurchase1020()
    {
        if (count < maxCount - 9)
        {
            cost10 = 0;
            for (int i = 0; i < 10; i++) { cost10 += cost[count + i]; }
            costText10.text = calculator.ChangeNumber(cost10);

            if (count < maxCount - 19)
            {
                cost20 = cost10;
                for (int i = 10; i < 20; i++) { cost20 += cost[count + i]; }
                costText20.text = calculator.ChangeNumber(cost20);
            }
            else
            {
                cost20 = 0;
                costText20.text = "0";
                purchasedButton20.interactable = false;
            }
            // Re-applies the gold checks now that the totals have changed.
            ButtonInteractable();
        }
        else
        {
            cost10 = 0;
            costText10.text = "0";
            cost20 = 0;
            costText20.text = "0";
            purchasedButton10.interactable = false;
            purchasedButton20.interactable = false;
        }
    }
}
