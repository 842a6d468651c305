/*
 * Tracks the upgrade level of one factory, which shortens its production interval.
 * BuildAdditionalFactories spends gold from the cost table to raise count. UpdateItemEffect
 * recomputes factory.trainingPoint_Max from count, a barracks upgrade, a hero store bonus and
 * heroSkillEffect, which HeroSkill scales during its buff. FixedUpdate keeps the buy button in
 * step with the player's gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryAdd : MonoBehaviour
{
    public double[] cost = new double[70];
    public Calculator cal;
    public FactoryItem factoryItem;
    public Factory factory;
    public Main main;
    public ItemUpgradeBarracks iub;
    public HeroStore heroStore;

    public int factoryNumber;

    public int maxCount;
    public int count;
    public Text costText;
    public Text countText;
    public Text effectText;
    /// <summary>
    /// Multiplier on the production interval. HeroSkill divides it by 2 or 3 for a buff and
    /// multiplies it back afterwards, so 1 means no buff is active.
    /// </summary>
    public float heroSkillEffect = 1;

    public Button purchasedButton;

    void Start()
    {
        UpdateItemEffect();
    }

    private void FixedUpdate()
    {
        InteractableButton_Barracks();
    }

    public void BuildAdditionalFactories()
    {
        if (factoryItem.count > 0)
        {
            // cost has 70 entries, so 70 is the hard cap on count here. The button and the cost
            // label use maxCount instead.
            if (count < 70)
            {
                if (main.gold >= cost[count])
                {
                    main.gold -= cost[count];
                    count++;
                    UpdateItemEffect();
                    PlayerPrefs.SetInt("FactoryAddCount" + factoryNumber, count);
                }
            }
        }
    }

    public void UpdateItemEffect()
    {
        if (factoryItem.count > 0)
        {
            // Example: trainingTime 60 and count 2 give 20. An iub.count of 5 at 0.02 each gives
            // 18. A heroSkillEffect of 0.5 gives 9, and a heroStore.training of 0.5 gives 6
            // seconds between units. This step is skipped until the factory is bought.
            factory.trainingPoint_Max = factory.trainingTime / (count + 1) * (1f - iub.count * iub.effectPerLevel) * heroSkillEffect / (float)(1d + heroStore.training);
        }

        UpdateEffect();
    }

    public void UpdateEffect()
    {
        if (count < maxCount)
        {
            costText.text = cal.ChangeNumber(cost[count]);
        }
        else
        {
            costText.text = "MAX";
        }

        if (main.space > 0)
        {
            effectText.text = factory.trainingPoint_Max.ToString("F1") + " 초마다 생산";
        }
        else
        {
            effectText.text = "북한 점령 후 건설 가능";
        }

        countText.text = " Lv. " + count;
    }
    private void InteractableButton_Barracks() //병영 버튼 상호작용
    {
        if (main.space > 0)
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
        else
        {
            purchasedButton.interactable = false;
        }
    }
}
