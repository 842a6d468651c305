/*
 * Runs one medal-priced upgrade whose level indexes the cost and effect arrays. A purchase checks
 * the level and the balance, subtracts cost[count] and raises count. It then saves count under
 * systemUpgradeCount plus itemNumber and pushes the new effect out. UpdateItemEffect sends the
 * effect either to war.systemInducedPow or to main.systemEconomy, depending on itemNumber.
 * FixedUpdate keeps the button enabled only while another level exists and is affordable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemUpgrade : MonoBehaviour
{
    public War war;
    public Main main;
    public Calculator calculator;
    public Achieve achieve;

    /// <summary>
    /// cost needs at least maxCount entries. effect needs maxCount + 1, because effect[count + 1]
    /// is read below max and effect[maxCount] is read at max.
    /// </summary>
    public double[] cost;
    public float[] effect;
    public int count;
    public int itemNumber;  //시스템 은행 전문직 도박
    public int maxCount;

    public Text countText;
    public Text costText;
    public Text effectText;
    public Text increaseEffectText;
    public Button purchasedButton;

    void Start()
    {
        if(Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 ||
            Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2 ||
            Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어)
        {
            main.medalDisplay.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            costText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }
        UpdateItemEffect();
    }

    void FixedUpdate()
    {
        ButtonInteractable();
    }

    //SystemUpgrade 구매
    public void PurchasedItem_Medal()
    {
        if (count < maxCount && 
            main.medal >= cost[count])
        {            
            // Deducting the cost before raising count means cost[count] is the price of moving
            // from level count to count + 1.
            main.medal -= cost[count];
            main.medalDisplay.text = calculator.ChangeNumber(main.medal);

            count += 1;

            PlayerPrefs.SetInt("systemUpgradeCount" + itemNumber, count);
            ButtonInteractable();

            UpdateItemEffect();
        }
    }

    //effect 체크
    public void UpdateItemEffect()
    {
        // Effects are multipliers, so 1.15 is shown as + 15.00%.
        effectText.text = " + " + ((effect[count] - 1) * 100).ToString("F2") + "%";

        if (count < maxCount)
        {
            countText.text = " Lv. " + count;
            costText.text = calculator.ChangeNumber(cost[count]);
            increaseEffectText.text = "+ " + ((effect[count + 1] - effect[count]) * 100).ToString("F2") + "%";
        }
        else
        {
            countText.text = " MAX";
            costText.text = " MAX";
            increaseEffectText.text = " MAX";
        }

        // Items 0 and 1 feed slots 0 and 1 and item 7 feeds slot 2, each stored as the bonus above
        // 1. Any other item writes the raw multiplier at itemNumber minus 2, so item 4 sets
        // systemEconomy[2].
        if (itemNumber < 2)
        {
            war.systemInducedPow[itemNumber] = effect[count] - 1;
        }
        else if (itemNumber == 7)
        {
            war.systemInducedPow[2] = effect[count] - 1;
        }
        else
        {
            main.systemEconomy[itemNumber - 2] = effect[count];
            main.AutoGoldCalculator_SystemHero();
            achieve.UpdateEconomy();  
        }
    }

    //구매 가능 여부를 판단해 버튼에 나타냅니다.
    public void ButtonInteractable()
    {
        // Checking the level first keeps cost[count] from being read once count reaches maxCount.
        if (count >= maxCount)
        {
            purchasedButton.interactable = false;
        }
        else if (main.medal < cost[count])
        {
            purchasedButton.interactable = false;
        }
        else
        {
            purchasedButton.interactable = true;
        }
    }   
}
