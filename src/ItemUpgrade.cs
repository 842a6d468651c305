/*
 * Runs one upgrade item that is bought with gold. Each purchase spends gold, raises count and
 * saves it to PlayerPrefs under "itemUpgradeCount"+itemNumber. It then refreshes the labels and
 * war.itemEffect[itemNumber] through UpdateEffect. FixedUpdate re-checks the purchase buttons
 * against main.gold. Three single purchases made before the countdown expires start
 * ActivateButton, which shows the 10- and 20-level buttons for a window that each later purchase
 * extends. checkCoroutine, timer, timeFlag and check hold that coroutine state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemUpgrade : MonoBehaviour
{
    public NewIconHandle nih;
    public War war;
    public Main main;
    public Calculator calculator;
    /// <summary>
    /// Price of each level, indexed by the current count; it needs at least maxCount entries, since
    /// cost[count] is read whenever count &lt; maxCount.
    /// </summary>
    public double[] cost;
    public double effectPerLevel;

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
    /// <summary>
    /// Total price of the next 10 levels, or 0 when fewer than 10 remain; ButtonInteractable leaves
    /// the 10-level button alone while this is 0.
    /// </summary>
    double cost10;
    double cost20;
    public Text costText10;
    public Text costText20;
    /// <summary>
    /// Counts single purchases made while the 10/20 window is closed; the third one opens the
    /// window and resets this to 0.
    /// </summary>
    public int timeFlag;
    /// <summary>
    /// Seconds left in the running countdown; every purchase sets it back to 10, and both
    /// coroutines loop until it drops below 0.
    /// </summary>
    public int timer;
    /// <summary>
    /// 0 means no countdown, 1 means CheckButtonTime is running, and 2 means ActivateButton is
    /// running with the 10/20 buttons shown.
    /// </summary>
    public int checkCoroutine;
    /// <summary>
    /// The running countdown, kept so that it can be stopped before ActivateButton replaces it.
    /// </summary>
    public IEnumerator check;

    void Start()
    {
        // For 일본어, 중국어 and 중국어2, the gold and cost labels switch to the built-in Arial font.
        if (LanguageMng.GetInstance.e_country == E_Country.일본어 ||
            LanguageMng.GetInstance.e_country == E_Country.중국어 ||
            LanguageMng.GetInstance.e_country == E_Country.중국어2)
        {
            main.goldDisplay.font = LanguageMng.GetInstance.GetArialFont();
            costText.font = LanguageMng.GetInstance.GetArialFont();
        }

        // Fills the labels and war.itemEffect from whatever count holds at start.
        UpdateEffect();
    }

    void FixedUpdate()
    {
        ButtonInteractable();
    }

    public void PurchasedItem_Gold() //일반 구매
    {
        // One level is bought only when the item is not maxed and gold covers cost[count]; the
        // price is read before count is incremented.
        if (count < maxCount)
        {
            if (main.gold >= cost[count])
            {
                main.gold -= cost[count];
                count++;
                PlayerPrefs.SetInt("itemUpgradeCount" + itemNumber, count);
                effectText.text = " + " + (effectPerLevel * count * 100).ToString() + "%";

                UpdateEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = calculator.ChangeNumber(main.gold);

                // While the 10/20 window is open, a purchase only restarts its timer and reprices
                // cost10 and cost20 for the new count.
                if (checkCoroutine == 2)
                {
                    timer = 10;
                    CalculatePurchase1020();
                }
                else
                {
                    // Otherwise the purchase counts toward opening the window: with timeFlag at 2,
                    // this purchase makes it 3, stops any CheckButtonTime countdown and starts
                    // ActivateButton.
                    timeFlag++;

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
                        // With fewer than three purchases, the countdown restarts and
                        // CheckButtonTime starts only if it is not already running, because a
                        // running one reads the new timer value.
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
        // At least ten levels must remain: count < maxCount - 9 keeps count+9 within the last
        // level, which matches the cost[count..count+9] sum in cost10.
        if (count < maxCount - 9)
        {
            // cost10 comes from the last CalculatePurchase1020 call, which runs when the window
            // opens and after each purchase made inside it.
            if (main.gold >= cost10)
            {
                main.gold -= cost10;
                count += 10;
                PlayerPrefs.SetInt("itemUpgradeCount" + itemNumber, count);
                effectText.text = " + " + (effectPerLevel * count * 100).ToString() + "%";
                UpdateEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = calculator.ChangeNumber(main.gold);

                timer = 10;
                // Reprices for the new count and keeps the window open for another countdown.
                CalculatePurchase1020();
            }
        }
    }


    public void PurchasedItem_Gold20() //20단계 구매
    {
        // At least twenty levels must remain, matching the range summed into cost20.
        if (count < maxCount - 19)
        {
            if (main.gold >= cost20)
            {
                main.gold -= cost20;
                count += 20;
                PlayerPrefs.SetInt("itemUpgradeCount" + itemNumber, count);
                effectText.text = " + " + (effectPerLevel * count * 100).ToString() + "%";

                UpdateEffect();
                nih.CheckMinCost();
                main.goldDisplay.text = calculator.ChangeNumber(main.gold);

                timer = 10;
                CalculatePurchase1020();
            }
        }
    }


    /// <summary>
    /// Shows the level, the per-step gain and the next cost, or "MAX" in all three once count
    /// reaches maxCount, and then recomputes war.itemEffect[itemNumber].
    /// </summary>
    public void UpdateEffect()
    {
        if (count < maxCount)
        {
            countText.text = " Lv. " + count;
            increaseEffectText.text = "+ " + (effectPerLevel * 100).ToString() + "%";
            costText.text = calculator.ChangeNumber(cost[count]);
        }
        else
        {
            increaseEffectText.text = "MAX";
            countText.text = "MAX";
            costText.text = "MAX";
        }
        effectText.text = " + " + (effectPerLevel * count * 100).ToString() + "%";

        // Items other than 5 and 6 multiply: each full block above 100 levels applies 1 +
        // effectPerLevel*100 and the rest applies 1 + effectPerLevel*tmp. For example,
        // effectPerLevel 0.01 and count 150 gives 1*(1+1)*(1+0.5) = 3, and count 0 leaves 1. Items
        // 5 and 6 take the linear effectPerLevel*count.
        if (itemNumber < 5 || itemNumber > 6)
        {
            int tmp = count;
            war.itemEffect[itemNumber] = 1;
            while (tmp > 0)
            {
                if (tmp > 100)
                {
                    war.itemEffect[itemNumber] *= (1 + (effectPerLevel * 100));
                    tmp -= 100;
                }
                else
                {
                    war.itemEffect[itemNumber] *= (1 + (effectPerLevel * tmp));
                    tmp -= 100;
                }
            }
        }
        else { war.itemEffect[itemNumber] = effectPerLevel * count; }
    }


    /// <summary>
    /// The single button is enabled only when a level remains and gold covers its price. The 10/20
    /// buttons are handled only while the window is open, and a zero total leaves a button as
    /// CalculatePurchase1020 set it.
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
    /// Counts timer down once per second until it goes below 0, which takes about 11 seconds from
    /// 10, then clears timeFlag so that the purchase streak starts over.
    /// </summary>
    IEnumerator CheckButtonTime()
    {
        checkCoroutine = 1;
        while (timer >= 0)
        {
            yield return new WaitForSeconds(1);
            timer--;
        }
        timeFlag = 0;
        checkCoroutine = 0;
        check = null;
    }


    /// <summary>
    /// Shows the 10/20 buttons and prices them, then hides them once timer goes below 0; purchases
    /// made meanwhile push timer back to 10 and lengthen the window.
    /// </summary>
    IEnumerator ActivateButton()
    {
        checkCoroutine = 2;
        // The buttons start disabled until CalculatePurchase1020 and ButtonInteractable have
        // checked their totals against gold.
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
    /// Sums prices from cost starting at count. For example, with count 5 and maxCount 20, 5 &lt;
    /// 11 gives cost10 = cost[5..14], but 5 &lt; 1 fails, so cost20 becomes 0 and its button is
    /// disabled.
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
                // cost20 starts from cost10, so only the second ten levels are added.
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
