/*
 * Holds the player's core resources and drives the once-per-second game loop. Start picks the
 * minute and second suffixes for the language and computes passive income in two stages.
 * AutoGoldCalculator_Base works from the map, AutoGoldCalculator_SystemHero applies the
 * multipliers, and then Display starts. Each Display tick refreshes the counters, adds autoGold to
 * gold and saves the resources to PlayerPrefs. While war.warOver is 1, it also updates the
 * remaining time and calls war.Survive when the bar is full. Update turns touches that follow
 * CheckFinger into training points for the barracks.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    public PermissionTest permission;
    public Barracks[] bar = new Barracks[3];
    public Calculator calculator;
    public SoldierAndWeapon saw;
    public Map map;
    public Text powerDisplay;
    public Text goldDisplay;
    public Text medalDisplay;
    public Text diamondDisplay;
    public Text autoGoldDisplay;
    public int diamond;
    /// <summary>
    /// The sum of population times power over the 21 soldier types, set by DisplaySoldier.
    /// </summary>
    public double power;
    public double gold;
    public int continentAchieve;
    /// <summary>
    /// Gold added on each Display tick, about once per second.
    /// </summary>
    public double autoGold;
    /// <summary>
    /// Income from regions and infrastructure before any multipliers are applied.
    /// </summary>
    public double autoGold_Base;
    /// <summary>
    /// Five factors multiplied into autoGold; a zero in any slot makes autoGold 0.
    /// </summary>
    public float[] systemEconomy = new float[5];
    public double heroEconomy;
    public double heroSkillEffect = 1.0f;
    public double medal;
    /// <summary>
    /// Whole seconds remaining in the battle, set by LeftTime.
    /// </summary>
    public int leftTime;
    public double battleTime;
    public double startBattleTime;
    /// <summary>
    /// Seconds since a fixed reference moment, updated on each Display tick.
    /// </summary>
    public double timeNow;
    public bool warOver;
    /// <summary>
    /// Set by CheckFinger and cleared at the end of the next Update.
    /// </summary>
    public bool screenPressed;
    public Slider warProgressBar;
    public Text leftTimeText;
    public War war;
    public Build build;
    public MovingArea movingArea;
    public SaveLoadRebirth slr;
    public GameObject etcCanvas;
    public GameObject exit;
    private bool bPaused;
    public AudioSource BGM1;
    public AudioSource BGM2;
    IEnumerator display;
    string s_minute;
    string s_second;
    public PlacementExample tapjoy;

    public int space;

    void Start()
    {
        // Suffixes used by LeftTime and the income label; 일본어, 중국어 and 중국어2 share the same pair.
        switch (LanguageMng.GetInstance.e_country)
        {
            case E_Country.한국어:
                s_minute = "분";
                s_second = "초";
                break;
            case E_Country.영어:
                s_minute = "M";
                s_second = "S";
                break;
            case E_Country.일본어:
                s_minute = "分";
                s_second = "秒";
                break;
            case E_Country.중국어:
                s_minute = "分";
                s_second = "秒";
                break;
            case E_Country.중국어2:
                s_minute = "分";
                s_second = "秒";
                break;
        }

        // The base must be computed first, because the second step multiplies autoGold_Base.
        AutoGoldCalculator_Base();
        AutoGoldCalculator_SystemHero();
        StartDisplay();
    }

    public void Quit()
    {
        Application.Quit();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            etcCanvas.SetActive(true);
            exit.SetActive(true);
        }

        // Each touch that began this frame adds 0.1 training point to every barracks with count
        // above 0 and trains a soldier once the point reaches trainingPoint_Max; two new touches
        // add 0.2.
        if (screenPressed == true)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (bar[i].count > 0)
                        {
                            bar[i].trainingPoint += 0.1f;
                            if (bar[i].trainingPoint >= bar[i].trainingPoint_Max)
                            {
                                bar[i].TrainingSoldier();
                            }
                        }
                    }
                }
            }
            screenPressed = false;
        }
    }

    /// <summary>
    /// Rebuilds power from scratch over the 21 soldier types and refreshes each population label.
    /// </summary>
    public void DisplaySoldier()
    {
        power = 0;
        for (int i = 0; i < 21; i++)
        {
            power = power + ((double)saw.soldierPop[i] * saw.soldierPow[i]);
            saw.soldierPopText[i].text = (saw.soldierPop[i]).ToString();
        }
        powerDisplay.text = calculator.ChangeNumber(power);
    }



    /// <summary>
    /// Walks all 216 regions in order. Each independent region adds its economy, and each built
    /// infrastructure slot j adds economy*(j+1)*0.1, so all four slots together add economy*1.0.
    /// When the loop reaches regionBossNumber, the running total so far is multiplied by 5, and
    /// regions after it are added unmultiplied.
    /// </summary>
    public void AutoGoldCalculator_Base()
    {
        autoGold_Base = 0;
        int regionBossNumber;

        // The boss index depends on continentAchieve. 2 gives 31 and 6 gives 95, 7 maps directly to
        // 103, and 8 and above use *16-9, so 8 gives 119.
        if (continentAchieve <= 6)
        {
            regionBossNumber = (continentAchieve * 16 - 1);
        }
        else if (continentAchieve == 7)
        {
            regionBossNumber = 103;
        }
        else
        {
            regionBossNumber = (continentAchieve * 16 - 9);
        }


        for (int i = 0; i < 216; i++)
        {
            if (map.region[i].independence == true)
            {
                autoGold_Base += map.region[i].economy;
            }

            // infrastructure holds four flags per region, at indices i*4 to i*4+3.
            for (int j = 0; j < 4; j++)
            {
                if (map.infrastructure[i * 4 + j] == true)
                {
                    autoGold_Base += map.region[i].economy * (j + 1) * 0.1;
                }
            }

            if (i == regionBossNumber)
            {
                autoGold_Base = autoGold_Base * 5;
            }
        }
    }



    public void AutoGoldCalculator_SystemHero()
    {
        // Multiplies the base by all five system factors, the hero economy and the hero skill
        // effect, and labels the result per second.
        autoGold = autoGold_Base * systemEconomy[0] * systemEconomy[1] * systemEconomy[2] 
            * systemEconomy[3] * systemEconomy[4] * heroEconomy * heroSkillEffect;
        autoGoldDisplay.text = calculator.ChangeNumber(autoGold) + @"/" + s_second;
    }
    public void CheckFinger()
    {
        screenPressed = true;
    }

    /// <summary>
    /// Remaining seconds are start + battleTime - now. Above 60, only whole minutes are shown, so
    /// 150 shows "2" with the minute suffix; at 60 or less, seconds are shown. The bar shows the
    /// elapsed fraction of battleTime.
    /// </summary>
    public void LeftTime()
    {
        leftTime = (int)(battleTime - timeNow + startBattleTime);
        if (leftTime > 60)
        {
            leftTimeText.text = (leftTime / 60) + s_minute;
        }
        else
        {
            leftTimeText.text = leftTime + s_second;
        }

        warProgressBar.value = (float)((timeNow - startBattleTime) / battleTime);
    }



    /// <summary>
    /// Stops the loop held in display, so StartDisplay must have run first.
    /// </summary>
    public void StopDisplay()
    {
        StopCoroutine(display);
    }



    public void StartDisplay()
    {
        display = Display();
        StartCoroutine(display);
    }

    IEnumerator Display()
    {
        while (true)
        {
            // Measures seconds from a fixed reference moment on the UnbiasedTime clock, built with
            // the same DateTime Kind as Now().
            TimeSpan ts = UnbiasedTime.Instance.Now() - new System.DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind);
            timeNow = ts.TotalSeconds;
            powerDisplay.text = calculator.ChangeNumber(power);
            goldDisplay.text = calculator.ChangeNumber(gold);
            medalDisplay.text = calculator.ChangeNumber(medal);
            diamondDisplay.text = diamond.ToString();

            yield return new WaitForSeconds(1);

            // After each wait, movingArea.SelectSoldier runs while movingArea.x is below 3.
            if (movingArea.x < 3)
            {
                movingArea.SelectSoldier();
            }



            // Income is added once per tick, which makes autoGold gold per second.
            gold = gold + autoGold;

            PlayerPrefs.SetInt("timeNow", (int)timeNow);
            // Gold and medal are doubles, so they are stored as strings.
            PlayerPrefs.SetString("gold", gold.ToString());
            PlayerPrefs.SetString("medal", medal.ToString());
            PlayerPrefs.SetInt("diamond", diamond);
            PlayerPrefs.Save();

            if (war.warOver == 1)
            {
                LeftTime();
                // A progress value of exactly 1 ends the war through war.Survive.
                if (warProgressBar.value == 1)
                {
                    war.Survive();
                }
            }
        }
    }



    public void NextApps()
    {
        // Korean takes the permission path. Every other language opens the Tapjoy offer wall.
        if (LanguageMng.GetInstance.e_country == E_Country.한국어)
        {
            // The current diamond balance is saved before the permission check runs.
            PlayerPrefs.SetInt("diamond", diamond);
            permission.CheckPermissions(); 
        }
        else
        {
            tapjoy.OfferWall();
        }
    }
}
