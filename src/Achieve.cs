/*
 * Runs an achievement panel with six tiered reward tracks (economy, training, promotion, first
 * promotion, independent cities, continents) plus a staged city-liberation gold reward. Each track
 * keeps a counter that indexes parallel goal and reward arrays; the track is maxed once the
 * counter reaches its array length. A claim method checks the current goal, pays diamonds or gold
 * into main, advances the counter, disables its button and hides the shared new-icon, then calls
 * UpdateAchieve. UpdateAchieve redraws every track's text, slider and button, re-enables ready
 * buttons and writes the counters to PlayerPrefs. Region goals read map.region by index, and
 * continent completion is also reported to platform achievements through Social.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achieve : MonoBehaviour
{
    public Story story;
    public Map map;
    public Main main;
    public Calculator cal;
    public WarScene warScene;
    /// <summary>
    /// Button slots by index: 0 city liberation, 1 economy, 2 training, 3 promotion, 4 first
    /// promotion, 5 independent cities, 6 continent.
    /// </summary>
    public Button[] achieveButton = new Button[7];
    /// <summary>
    /// One icon is shared by all tracks. A claim hides it, and the UpdateAchieve call that follows
    /// shows it again if any other track is still claimable.
    /// </summary>
    public Image newIcon;
    /// <summary>
    /// Current economy tier, from 0 to 10. It indexes economyAchieve (goal compared against
    /// main.autoGold) and economyReward (diamonds paid).
    /// </summary>
    public int economyCount;
    public double[] economyAchieve = new double[10];
    public int[] economyReward = new int[10];
    public Slider economySlider;
    public Text economySliderText;
    /// <summary>
    /// Continent tier, from 0 to 14. It selects the block of map regions that must all be
    /// independent and the label taken from continentText.
    /// </summary>
    public int continentCount;
    public string[] continentText = new string[14];
    public int trainingCount;
    /// <summary>
    /// Raw training progress compared against trainingAchieve[trainingCount]. It is saved together
    /// with the counter in UpdateTraining.
    /// </summary>
    public int training;
    public int[] trainingAchieve = new int[8];
    public int[] trainingReward = new int[8];
    public Slider trainingSlider;
    public Text trainingSliderText;
    public int promotionCount;
    public int promotion;
    public int[] promotionAchieve = new int[8];
    public int[] promotionReward = new int[8];
    public Slider promotionSlider;
    public Text promotionSliderText;
    public int firstPromotionCount;
    /// <summary>
    /// Set outside this class. A first-promotion claim needs it true and clears it, so each time it
    /// is set pays one tier.
    /// </summary>
    public bool firstPromotionFlag;
    public int[] firstPromotionAchieve = new int[14];
    public int[] firstPromotionReward = new int[14];
    public string[] firstPromotionGrade = new string[14];
    public Image gradeImage;
    public int independenceCityCount;
    public int independenceCity;
    public int[] independenceCityAchieve = new int[9];
    public int[] independenceCityReward = new int[9];
    public Slider independenceSlider;
    public Text independenceSliderText;
    /// <summary>
    /// Liberation stage, from 0 to 6. It picks both the target region and the index into
    /// fourthCityIndependenceReward, whose six entries cover stages 0 to 5.
    /// </summary>
    public int fourthCityIndependence;
    public double[] fourthCityIndependenceReward = new double[6];
    public Text fourthCityText;
    public Text fourthText;
    /// <summary>
    /// Indexed per track: 0 economy, 1 training, 2 promotion, 3 first promotion, 4 independent
    /// cities. achieveText adds 5 for continents.
    /// </summary>
    public Text[] rewardText = new Text[5];
    public Text[] achieveText = new Text[6];
    public GameObject review;
    /// <summary>
    /// Holds the running ButtonInteractable instance so StopButtonInteractable can stop that exact
    /// coroutine.
    /// </summary>
    IEnumerator achieveCoroutine;

    void Start()
    {
        // For these three language settings, the slider labels and achievement labels are switched
        // to the Arial font supplied by LanguageMng.
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 ||
        Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 ||
        Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            economySliderText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            promotionSliderText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            economySliderText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            trainingSliderText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            independenceSliderText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();

            for (int i = 0; i < achieveText.LongLength; i++)
            {
                achieveText[i].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            }
        }
        // Fills one grade name per first-promotion tier from consecutive language entries starting
        // at 163.
        for (int i = 0; i < firstPromotionGrade.Length; i++)
        {
            firstPromotionGrade[i] = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 163].Content;
        }

        // Only entries 0 to 5 of continentText are built here, each from a language entry starting
        // at 381 joined with entry 139. Higher tiers use whatever the array already holds.
        for(int i = 0; i < 6; i++)
        {
            continentText[i] = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 381].Content + " " + Singleton<LanguageMng>.GetInstance.SetLanguageList[139].Content;
        }
        // Draws the loaded counters and progress once at startup, which also re-enables any claim
        // that is already available.
        UpdateAchieve();

    }

    public void GooglePlayAchievement(string achievementId)
    {
        // Reports 100 percent progress, so the achievement is marked complete in one call. The
        // callback ignores the result.
        Social.ReportProgress(achievementId, 100.0, AchievementSetCallBack);
    }
    public void AchievementSetCallBack(bool result)
    {

    }
    public void OnShowAchievement()
    {
        Social.ShowAchievementsUI();
    }
    /// <summary>
    /// The thresholds are cumulative. For example, a continentCount of 3 reports the first three
    /// IDs, so every lower ID is sent again each time this runs.
    /// </summary>
    public void CheckAchievement()
    {
        if(continentCount >= 1)
        {
            GooglePlayAchievement("YOUR_ACHIEVEMENT_ID_A");
        }

        if (continentCount >= 2)
        {
            GooglePlayAchievement("YOUR_ACHIEVEMENT_ID_B");
        }

        if (continentCount >= 3)
        {
            GooglePlayAchievement("YOUR_ACHIEVEMENT_ID_C");
        }

        if (continentCount >= 4)
        {
            GooglePlayAchievement("YOUR_ACHIEVEMENT_ID_A");
        }

        if (continentCount >= 5)
        {
            GooglePlayAchievement("YOUR_ACHIEVEMENT_ID_D");
        }
    }

    public void StartAchieve()
    {
        // Every button starts disabled. The UpdateAchieve call below and the coroutine then enable
        // only those whose goal is met.
        for (int i = 0; i < 7; i++)
        {
            achieveButton[i].interactable = false;
        }
        // Maps the stage to a region index: stage 0 uses region 3, and stage n from 1 upward uses
        // n*16+7. For example, stage 1 gives region 23 and stage 5 gives region 87.
        // FourthCityIndependence and ButtonInteractable repeat this mapping, so all three must
        // change together.
        int x = 0;
        if (fourthCityIndependence == 0)
        {
            x = 3;
        }
        else
        {
            x = fourthCityIndependence * 16 + 7;
        }
        // At stage 6 both labels read MAX. Stage 0 uses two fixed language entries. Other stages
        // show the region name with a suffix, plus the stage's gold reward formatted by
        // cal.ChangeNumber.
        if (fourthCityIndependence == 6)
        {
            fourthCityText.text = "MAX";
            fourthText.text = "MAX";
        }
        else if (fourthCityIndependence == 0)
        {
            fourthCityText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList[395].Content;
            fourthText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList[155].Content;
        }
        else
        {
            fourthText.text = map.region[x].regionName + " 탈환";
            fourthCityText.text = cal.ChangeNumber(fourthCityIndependenceReward[fourthCityIndependence]);
        }
        achieveCoroutine = ButtonInteractable();
        // The coroutine keeps polling the liberation target every second, because that button is
        // not handled by UpdateAchieve.
        StartCoroutine(achieveCoroutine);
        UpdateAchieve();
    }

    /// <summary>
    /// Pays the current stage's gold only when its target region is independent; otherwise nothing
    /// changes. The reward is read before the stage is incremented.
    /// </summary>
    public void FourthCityIndependence()
    {
        int x = 0;
        if (fourthCityIndependence == 0)
        {
            x = 3;
        }
        else
        {
            x = fourthCityIndependence * 16 + 7;
        }
        if (map.region[x].independence)
        {
            main.gold += fourthCityIndependenceReward[fourthCityIndependence];
            achieveButton[0].interactable = false;
            newIcon.gameObject.SetActive(false);
            fourthCityIndependence++;
            // Gold is saved through its string form under "gold", and the new stage is saved right
            // away, so a reload cannot pay the same stage twice.
            PlayerPrefs.SetString("gold", main.gold.ToString());
            PlayerPrefs.SetInt("fourthCityIndependence", fourthCityIndependence);
            // Below stage 6 the labels move to the next region using n*16+7. At 6 they stay as
            // they are here, and the running coroutine ends its loop and writes MAX.
            if (fourthCityIndependence < 6)
            {
                x = fourthCityIndependence * 16 + 7;
                fourthText.text = map.region[x].regionName + " 탈환";
                fourthCityText.text = cal.ChangeNumber(fourthCityIndependenceReward[fourthCityIndependence]);
            }
            UpdateAchieve();
        }
    }

    /// <summary>
    /// Each Update method also writes its own counters to PlayerPrefs, so this call doubles as the
    /// save point for all tracks.
    /// </summary>
    public void UpdateAchieve()
    {
        UpdateTraining();
        UpdatePromotion();
        UpdateFirstPromotion();
        UpdateIndependence();
        UpdateContinent();
        UpdateEconomy();
    }

    public void EconomyAchieve()
    {
        // The count check comes first, so economyAchieve is never indexed at 10. For example, with
        // economyCount 2 and autoGold of at least economyAchieve[2], economyReward[2] diamonds are
        // added and the tier becomes 3.
        if (economyCount < 10 &&
        economyAchieve[economyCount] <= main.autoGold)
        {
            main.diamond += economyReward[economyCount];
            PlayerPrefs.SetInt("diamond", main.diamond);
            economyCount++;
            achieveButton[1].interactable = false;
            newIcon.gameObject.SetActive(false);
            UpdateAchieve();
        }
    }
    public void UpdateEconomy()
    {
        if (economyCount < 10)
        {
            rewardText[0].text = economyReward[economyCount].ToString();
            achieveText[0].text = Singleton<LanguageMng>.GetInstance.SetLanguageList[156].Content + cal.ChangeNumber(economyAchieve[economyCount])
                + " " + Singleton<LanguageMng>.GetInstance.SetLanguageList[161].Content;

            // This only ever enables the button; disabling happens in StartAchieve and in the
            // claim.
            if (economyAchieve[economyCount] <= main.autoGold)
            {
                achieveButton[1].interactable = true;
                newIcon.gameObject.SetActive(true);
            }
            // The slider shows the fraction of the current goal, for example autoGold 50 against a
            // goal of 200 gives 0.25. Unity's Slider clamps values above its maximum.
            economySlider.value = (float)(main.autoGold / economyAchieve[economyCount]);
            economySliderText.text = cal.ChangeNumber(main.autoGold) + " / " + cal.ChangeNumber(economyAchieve[economyCount]);
        }
        else
        {
            economySlider.value = 1;
            economySliderText.text = "MAX";
            rewardText[0].text = "MAX";
            achieveText[0].text = "MAX";
        }
        // Saved on every refresh, including when the track is maxed.
        PlayerPrefs.SetInt("achieveEconomyCount", economyCount);
    }

    public void ContinentAchieve()
    {
        if (continentCount < 14)
        {
            bool allIndependent = true;
            // Region blocks per tier: tiers 0 to 5 check 16 regions each, from c*16 to c*16+15.
            // Tier 6 checks the 8 regions 96 to 103. Tiers 7 to 13 check 16 regions shifted back
            // by 8, so tier 7 covers 104 to 119 and tier 13 covers 200 to 215. UpdateContinent
            // uses the same ranges.
            if (continentCount < 6)
            {
                for (int i = continentCount * 16; i < 16 * (continentCount + 1); i++)
                {
                    if (!map.region[i].independence)
                    {
                        allIndependent = false;
                    }
                }
            }
            else if (continentCount == 6)
            {
                for (int i = 16 * 6; i < 16 * 6 + 8; i++)
                {
                    if (!map.region[i].independence)
                    {
                        allIndependent = false;
                    }
                }
            }
            else
            {
                for (int i = continentCount * 16 - 8; i < 16 * (continentCount + 1) - 8; i++)
                {
                    if (!map.region[i].independence)
                    {
                        allIndependent = false;
                    }
                }
            }
            if (allIndependent)
            {
                // main.continentAchieve is raised here so the recalculation sees the new tier.
                // UpdateContinent later resets it to continentCount.
                main.continentAchieve++;
                main.AutoGoldCalculator_SystemHero();
                continentCount++;
                // Runs after the increment so the newly reached threshold is reported.
                CheckAchievement();
                achieveButton[6].interactable = false;
                newIcon.gameObject.SetActive(false);
                UpdateAchieve();
            }
            // This check runs on every call, claimed or not, once more than 20 cities are
            // independent and no review has been recorded.
            if (PlayerPrefs.GetInt("Review") != 1 && independenceCity > 20)
            {
                review.SetActive(true);
            }
        }
    }

    public void Review()
    {
        // Pays one diamond and stores the Review flag, which stops ContinentAchieve from showing
        // the prompt again, then opens the store page.
        main.diamond += 1;
        PlayerPrefs.SetInt("diamond", main.diamond);
        PlayerPrefs.SetInt("Review", 1);
        review.SetActive(false);
        Application.OpenURL("market://details?id=com.Minono.Warrior");
    }

    public void UpdateContinent()
    {
        // Resetting before adding makes main.continentAchieve equal continentCount, whatever it
        // held before.
        main.continentAchieve = 0;
        main.continentAchieve += continentCount;

        main.AutoGoldCalculator_Base();
        main.AutoGoldCalculator_SystemHero();
        if (continentCount < 14)
        {
            achieveText[5].text = continentText[continentCount];
            bool allIndependent = true;
            if (continentCount < 6)
            {
                for (int i = continentCount * 16; i < 16 * (continentCount + 1); i++)
                {
                    if (!map.region[i].independence)
                    {
                        allIndependent = false;
                    }
                }
            }
            else if (continentCount == 6)
            {
                for (int i = 16 * 6; i < 16 * 6 + 8; i++)
                {
                    if (!map.region[i].independence)
                    {
                        allIndependent = false;
                    }
                }
            }
            else
            {
                for (int i = continentCount * 16 - 8; i < 16 * (continentCount + 1) - 8; i++)
                {
                    if (!map.region[i].independence)
                    {
                        allIndependent = false;
                    }
                }
            }
            // While the current block is complete but unclaimed, the button is enabled. On this
            // refresh a story chapter may also start: Story4 when storyCount is 4, otherwise
            // Story5 when the tier is 5 and storyCount is at most 5.
            if (allIndependent)
            {
                newIcon.gameObject.SetActive(true);
                achieveButton[6].interactable = true;
                if(story.storyCount == 4)
                {
                    story.Story4();
                }
                else if(continentCount == 5 && story.storyCount <= 5)
                {
                    story.Story5();
                }
            }
        }
        else
        {
            // At tier 14 there is no block left to check, so the button is forced off.
            achieveText[5].text = "MAX";
            achieveButton[6].interactable = false;
        }
        PlayerPrefs.SetInt("achieveContinentCount", continentCount);
    }

    public void TrainingAchieve()
    {
        // Same pattern as EconomyAchieve, but the goal is compared against training and the
        // counter caps at 8.
        if (trainingCount < 8 &&
        trainingAchieve[trainingCount] <= training)
        {
            main.diamond += trainingReward[trainingCount];
            PlayerPrefs.SetInt("diamond", main.diamond);
            trainingCount++;
            achieveButton[2].interactable = false;
            newIcon.gameObject.SetActive(false);
            UpdateAchieve();
        }
    }

    public void UpdateTraining()
    {
        if (trainingCount < 8)
        {
            rewardText[1].text = trainingReward[trainingCount].ToString();
            achieveText[1].text = Singleton<LanguageMng>.GetInstance.SetLanguageList[157].Content + cal.ChangeNumber(trainingAchieve[trainingCount])
                + Singleton<LanguageMng>.GetInstance.SetLanguageList[162].Content;
            if (trainingAchieve[trainingCount] <= training)
            {
                achieveButton[2].interactable = true;
                newIcon.gameObject.SetActive(true);
            }
            // Casting to float before dividing avoids integer division; for example, 3 out of 10
            // gives 0.3 instead of 0.
            trainingSlider.value = (float)training / trainingAchieve[trainingCount];
            trainingSliderText.text = cal.ChangeNumber(training) + " / " + cal.ChangeNumber(trainingAchieve[trainingCount]);
        }
        else
        {
            trainingSlider.value = 1;
            trainingSliderText.text = "MAX";
            rewardText[1].text = "MAX";
            achieveText[1].text = "MAX";
        }
        PlayerPrefs.SetInt("achieveTrainingCount", trainingCount);
        PlayerPrefs.SetInt("achieveTraining", training);
    }

    public void PromotionAchieve()
    {
        // Compares the goal against the promotion value; the counter caps at 8.
        if (promotionCount < 8 &&
        promotionAchieve[promotionCount] <= promotion)
        {
            main.diamond += promotionReward[promotionCount];
            PlayerPrefs.SetInt("diamond", main.diamond);
            promotionCount++;
            achieveButton[3].interactable = false;
            newIcon.gameObject.SetActive(false);
            UpdateAchieve();
        }
    }

    public void UpdatePromotion()
    {
        if (promotionCount < 8)
        {
            rewardText[2].text = promotionReward[promotionCount].ToString();
            achieveText[2].text = Singleton<LanguageMng>.GetInstance.SetLanguageList[158].Content + cal.ChangeNumber(promotionAchieve[promotionCount])
                + Singleton<LanguageMng>.GetInstance.SetLanguageList[162].Content;
            if (promotionAchieve[promotionCount] <= promotion)
            {
                achieveButton[3].interactable = true;
                newIcon.gameObject.SetActive(true);
            }
            promotionSlider.value = (float)promotion / promotionAchieve[promotionCount];
            promotionSliderText.text = cal.ChangeNumber(promotion) + " / " + cal.ChangeNumber(promotionAchieve[promotionCount]);
        }
        else
        {
            promotionSlider.value = 1;
            promotionSliderText.text = "MAX";
            rewardText[2].text = "MAX";
            achieveText[2].text = "MAX";
        }
        PlayerPrefs.SetInt("achievePromotionCount", promotionCount);
        PlayerPrefs.SetInt("achievePromotion", promotion);
    }

    public void FirstPromotionAchieve()
    {
        // There is no numeric goal here: the flag alone allows the claim, and clearing it first
        // means one flag pays exactly one tier.
        if (firstPromotionCount < 14 && firstPromotionFlag)
        {
            firstPromotionFlag = false;
            main.diamond += firstPromotionReward[firstPromotionCount];
            PlayerPrefs.SetInt("diamond", main.diamond);
            firstPromotionCount++;
            achieveButton[4].interactable = false;
            newIcon.gameObject.SetActive(false);
            UpdateAchieve();
        }
    }

    public void UpdateFirstPromotion()
    {
        if (firstPromotionCount < 14)
        {
            rewardText[3].text = firstPromotionReward[firstPromotionCount].ToString();
            achieveText[3].text = firstPromotionGrade[firstPromotionCount];
            // Grade sprites are offset by 4, so tier 0 shows warScene.grade[4] and tier 13 shows
            // grade[17]. The maxed state also shows grade[17].
            gradeImage.sprite = warScene.grade[firstPromotionCount + 4];
            if (firstPromotionFlag)
            {
                achieveButton[4].interactable = true;
                newIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            rewardText[3].text = "MAX";
            achieveText[3].text = "MAX";
            gradeImage.sprite = warScene.grade[17];
        }
        PlayerPrefs.SetInt("achieveFirstPromotionCount", firstPromotionCount);
        // The flag is stored as 1 or 0, since PlayerPrefs has no bool type.
        if (firstPromotionFlag)
        {
            PlayerPrefs.SetInt("achieveFirstPromotionFlag", 1);
        }
        else
        {
            PlayerPrefs.SetInt("achieveFirstPromotionFlag", 0);
        }
    }

    public void IndependenceCityAchieve()
    {
        // Compares the goal against independenceCity, which is set outside this class; the counter
        // caps at 9.
        if (independenceCityCount < 9 &&
        independenceCityAchieve[independenceCityCount] <= independenceCity)
        {
            main.diamond += independenceCityReward[independenceCityCount];
            PlayerPrefs.SetInt("diamond", main.diamond);
            independenceCityCount++;
            achieveButton[5].interactable = false;
            newIcon.gameObject.SetActive(false);
            UpdateAchieve();
        }
    }

    public void UpdateIndependence()
    {
        if (independenceCityCount < 9)
        {
            rewardText[4].text = independenceCityReward[independenceCityCount].ToString();
            // The goal is printed with plain ToString here, while the slider text below formats it
            // through cal.ChangeNumber.
            achieveText[4].text = Singleton<LanguageMng>.GetInstance.SetLanguageList[159].Content + independenceCityAchieve[independenceCityCount].ToString()
                + " " + Singleton<LanguageMng>.GetInstance.SetLanguageList[161].Content;
            if (independenceCityAchieve[independenceCityCount] <= independenceCity)
            {
                achieveButton[5].interactable = true;
                newIcon.gameObject.SetActive(true);
            }
            independenceSlider.value = (float)independenceCity / independenceCityAchieve[independenceCityCount];
            independenceSliderText.text = cal.ChangeNumber(independenceCity) + " / " + cal.ChangeNumber(independenceCityAchieve[independenceCityCount]);
        }
        else
        {
            independenceSlider.value = 1;
            independenceSliderText.text = "MAX";
            rewardText[4].text = "MAX";
            achieveText[4].text = "MAX";
        }
        PlayerPrefs.SetInt("achieveIndependenceCityCount", independenceCityCount);
        PlayerPrefs.SetInt("achieveIndependenceCity", independenceCity);
    }

    public void StopButtonInteractable()
    {
        // The null check covers the case where StartAchieve has never run.
        if(achieveCoroutine != null)
        {
            StopCoroutine(achieveCoroutine);
        }
    }

    IEnumerator ButtonInteractable()
    {
        int x = 0;
        // The loop polls once per second until the stage reaches 6, using the same region mapping
        // as StartAchieve. It only enables the button; claiming is what disables it. After the
        // final stage it writes MAX to both labels and ends.
        while (fourthCityIndependence < 6)
        {
            if (fourthCityIndependence == 0)
            {
                x = 3;
            }
            else
            {
                x = fourthCityIndependence * 16 + 7;
            }
            if (map.region[x].independence)
            {
                achieveButton[0].interactable = true;
                newIcon.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(1.0f);
        }
        fourthCityText.text = "MAX";
        fourthText.text = "MAX";
    }
}
