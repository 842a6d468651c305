/*
 * Runs one war against a map region. StartWar moves every soldier out of the player's pool into
 * popBefore and sums their power. It then builds attack and defence coefficients from base stats
 * and from item, hero and system effects, and solves closed-form Lanchester-style equations for
 * the winner and the end time, saving key values to PlayerPrefs. Battle gives both sides'
 * remaining power at any real elapsed time, which WarScene polls. Survive turns the final attacker
 * power into survivors per tier, applies promotions, returns the survivors to the pool and updates
 * independence, achievements and progression. Expect runs the same chain as a preview.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class War : MonoBehaviour
{
    /// <summary>
    /// Four hero slots; a heroCode of -1 marks an empty slot, which StartWar and Survive skip.
    /// </summary>
    public EquipHero[] equipHero = new EquipHero[4];

    public Story story;
    public NewIconHandle2 nih;
    public SoldierAndWeapon saw;
    public Factory[] factory = new Factory[3];
    public Main main;
    public Map map;
    public Calculator cal;
    public MovingArea movingArea;
    public HeroStore heroStore;
    public Build build;
    public Achieve achieve;

    public double pow;
    public double def;
    public double accuracy;
    public double attackSpeed;
    public double stamina;
    /// <summary>
    /// Recomputed by CalculateItemEffect on every call, so a value set here is replaced before
    /// Coefficient reads it.
    /// </summary>
    public double healing;

    /// <summary>
    /// Slots 0, 7 and 10 multiply power; 1, 8 and 11 multiply accuracy; 2, 9 and 12 multiply attack
    /// speed; 3 multiplies defence and 4 stamina. Slots 5, 6 and 13 are healing fractions, and slot
    /// 13 is overwritten from heroStore.healing.
    /// </summary>
    public double[] itemEffect = new double[14];

    //플레이어의 영웅 효과들
    public double playerIncreasePow = 0;
    public double playerIncreaseDef = 0;
    public double playerIncreaseAccuracy = 0;
    public double playerIncreaseAttackSpeed = 0;
    public double playerIncreaseStamina = 0;

    /// <summary>
    /// Recomputed from popBefore by CalculatePow; Survive also divides by it to get the survival
    /// rate.
    /// </summary>
    double playerBasePow;          //플레이어의 기본 전력
    public double enemyDefensivePow;        //적의 방어력

    public double heroPow;               //영웅의 전력

    public double attackCoefficient;
    public double defensiveCoefficient;

    /// <summary>
    /// Chosen so that Battle returns playerBasePow for the attacker and enemyDefensivePow for the
    /// defender at time zero.
    /// </summary>
    public double constant1;
    public double constant2;

    public double decider;          //승리/패배 판단기준  

    public bool victory;              //true:승리 false:패배

    public double[] systemInducedPow = new double[3]; // [0] 시스템 조작 효과, [1] 시스템 분탕 효과 [2] 우라늄 워드 효과

    public double battleTime;        //상수실험 도출시간값
    /// <summary>
    /// Unscaled model time at which the losing side reaches zero power.
    /// </summary>
    public double battleTime1;
    /// <summary>
    /// Scale from real seconds to model time; Battle divides its argument by it.
    /// </summary>
    private double timeMax;
    public double displayBattleTime;
    /// <summary>
    /// Rate k in the exponentials of Battle: the square root of the attack coefficient times the
    /// defence coefficient.
    /// </summary>
    public double constantTimeValue;

    /// <summary>
    /// Square root of the attack coefficient over the defence coefficient, never below 1;
    /// multiplying attacker power by it makes it comparable to defender power.
    /// </summary>
    public double adjustedAttackerRatio;

    public double calEnemyDefensivePow;

    //전투가 끝난이후의 플레이어와 적의 전력, T는 전투시 소요된 시간
    public double attackerPow;
    public double defenderPow;

    public int region;            //플레이어의 현재 지역

    public int[] popBefore = new int[21];      //전투전 인구
    public int[] popAfter = new int[21];      //전투후 인구
    public int[] popUpgrade = new int[21];
    public int[] popDeath = new int[21];

    /// <summary>
    /// 1 while a war runs and 0 after Survive, saved under the same key.
    /// </summary>
    public int warOver;            //전쟁 종료 여부판단

    /// <summary>
    /// Power figure for the time scale: the smaller of playerBasePow and twice the enemy power
    /// divided by the ratio.
    /// </summary>
    public double x;

    //결과창에서 이전,사망자,승진자로 구분짓는 toggle
    public Toggle afterPopToggle;
    public Toggle[] etcToggle = new Toggle[3];


    //전투후 name"Count"Text
    public Text[] afterPop = new Text[21];

    public Text victoryText;
    public Text sumPowerText;
    public Text technicalPowerText;
    public Text soldierPowerText;
    public Text deciderText;

    public GameObject duringTheWar;
    public GameObject result;
    public GameObject regionInfo;
    public GameObject goSpace;

    public void StartWar()
    {
        // Regions are numbered 16 per continent, shifted back by 8 from continent 7 on. For
        // example, continent 6, region 3 gives 99, and continent 7, region 2 gives 106.
        if (map.continent < 7)
        {
            region = map.continent * 16 + map.regionNumber;
        }
        else
        {
            region = map.continent * 16 + map.regionNumber - 8;
        }

        // With no power nothing is moved, calculated or saved.
        if (main.power > 0.0)
        {
            // Must run before CalculatePow, which reads the popBefore values this fills.
            DisplaySoldier();
            CalculatePow();

            //전투시작시간 저장
            System.TimeSpan diff = UnbiasedTime.Instance.Now() - new System.DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind);
            main.startBattleTime = diff.TotalSeconds;

            CalculateItemEffect();
            Coefficient();
            CalculateConstant();
            regionInfo.gameObject.SetActive(false);
            main.LeftTime();
            map.CalculateCost();
            map.SetActiveDuringWarInfo();
            duringTheWar.gameObject.SetActive(true);
            warOver = 1;

            {
                // The ratio and time value are saved as floats and the start time as a truncated
                // int.
                PlayerPrefs.SetFloat("adjustedAttackerRatio", (float)adjustedAttackerRatio);
                PlayerPrefs.SetInt("warRegion", region);
                PlayerPrefs.SetFloat("constantTimeValue", (float)constantTimeValue);
                PlayerPrefs.SetInt("startBattleTime", (int)main.startBattleTime);
                PlayerPrefs.SetInt("warOver", warOver);
            }

            for(int i = 0; i < 4; i++)
            {
                if(equipHero[i].heroCode != -1)
                {
                    equipHero[i].StartWar();
                }
            }
        }
    }

    /// <summary>
    /// Unlike StartWar, this copies soldierPop into popBefore without clearing or saving it, so the
    /// player's pool is left as it was.
    /// </summary>
    public void Expect()                                  //예상전력과 승리/패배를 표시
    {
        if (map.continent < 7)
        {
            region = map.continent * 16 + map.regionNumber;
        }
        else
        {
            region = map.continent * 16 + map.regionNumber - 8;
        }

        for(int i = 0; i < 21; i++)
        {
            popBefore[i] = saw.soldierPop[i];
        }

        CalculatePow();
        CalculateItemEffect();
        Coefficient();
        CalculateConstant();

        // Shows base power, the ratio to two decimals, and their product as the effective power.
        soldierPowerText.text = cal.ChangeNumber(playerBasePow);
        technicalPowerText.text = adjustedAttackerRatio.ToString("F2");
        sumPowerText.text = cal.ChangeNumber(adjustedAttackerRatio * playerBasePow);

		// These three languages switch the decider text to the Arial font from LanguageMng.
		if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어
			|| Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
			deciderText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
		

        // Language-list entry 141 is shown for a predicted win and 144 otherwise.
        if (victory)
            deciderText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList [141].Content;
        else
            deciderText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList [144].Content;
    }

    /// <summary>
    /// Weighted sum of counts times unit power. For example, 10 units of power 2.5 and 4 units of
    /// power 10 give 65.
    /// </summary>
    public void CalculatePow()
    {
        playerBasePow = 0;

        for (int i = 0; i < 21; i++)
        {
            playerBasePow += (double)popBefore[i] * saw.soldierPow[i];
        }
    }

    /// <summary>
    /// Moves all 21 tier counts out of the pool into popBefore and saves both, then
    /// main.DisplaySoldier refreshes the shown counts.
    /// </summary>
    public void DisplaySoldier()
    {
        for(int i = 0; i < 21; i++)
        {
            popBefore[i] = saw.soldierPop[i];
            saw.soldierPop[i] = 0;

            //PlayerPrefs 값 재지정.
            PlayerPrefs.SetInt("soldierPop" + i, saw.soldierPop[i]);
            PlayerPrefs.SetInt("popBefore" + i, popBefore[i]);
            //PlayerPrefs end
        }

        main.DisplaySoldier();
    }

    void CalculateItemEffect()
    {
        heroPow = heroStore.attack;

        // Three multipliers combine into a fractional increase; for example, 1.2, 1.1 and 1.0 give
        // 0.32.
        playerIncreasePow = itemEffect[0] * itemEffect[7] * itemEffect[10] - 1;
        playerIncreaseAccuracy = itemEffect[1] * itemEffect[8] * itemEffect[11] - 1;
        playerIncreaseAttackSpeed = itemEffect[2] * itemEffect[9] * itemEffect[12] - 1;
        playerIncreaseDef = itemEffect[3] - 1;
        playerIncreaseStamina = itemEffect[4] - 1;

        itemEffect[13] = heroStore.healing;
        // Healing fractions a, b and c combine as 1/((1-a)(1-b)(1-c)) - 1, so 0.2, 0 and 0 give
        // 0.25. A fraction of exactly 1 makes the denominator zero.
        healing = 1 / ((1 - itemEffect[5]) * (1 - itemEffect[6]) * (1 - itemEffect[13])) - 1;
    }

    /// <summary>
    /// The attack coefficient is the rate at which attacker power removes defender power; the
    /// defence coefficient is the rate the other way. Hero and system effects raise the first and
    /// divide the second.
    /// </summary>
    void Coefficient()
    {
        //공격력 계수
        attackCoefficient = (1 + heroPow) * (1 + systemInducedPow[0]) * (1 + systemInducedPow[2]) * (pow * (1 + playerIncreasePow) - def) * accuracy * (1 + playerIncreaseAccuracy) * 1.1 / (1 + 0.1 * attackSpeed * (1 + playerIncreaseAttackSpeed)) * attackSpeed * (1 + playerIncreaseAttackSpeed);

        //방어력 계수
        defensiveCoefficient = (pow - def * (5 - 8 / (2 + playerIncreaseDef))) * accuracy * attackSpeed / (stamina * (1 + playerIncreaseStamina)) / (1 + healing) / (1 + heroPow) / ((1 + systemInducedPow[1]) * (1 + systemInducedPow[2]));

        constantTimeValue = System.Math.Sqrt(attackCoefficient * defensiveCoefficient);

        // For example, coefficients 4 and 1 give rate 2 and ratio 2, while 1 and 4 give ratio 0.5,
        // which the clamp lifts to 1.
        adjustedAttackerRatio = System.Math.Sqrt(attackCoefficient / defensiveCoefficient);

        // The clamp changes only the ratio; constantTimeValue keeps the unclamped product.
        if (adjustedAttackerRatio < 1) {
            adjustedAttackerRatio = 1;
        }
    }

    /// <summary>
    /// Picks the winner and end time from playerBasePow, the region's enemy power and the
    /// coefficients, then scales the time to real seconds and hands it to main.battleTime.
    /// </summary>
    public void CalculateConstant()  //상수실험
    {

        bool decide = true;

        enemyDefensivePow = map.region[region].enemyDefensivePow;

        // Only the time scale uses x. For example, a base power of 1000, an enemy power of 1000
        // and a ratio of 2 give min(1000, 1000) = 1000.
        x = enemyDefensivePow * 2 / adjustedAttackerRatio;

        if (playerBasePow < x)
        {
            x = playerBasePow;
        }

        while (decide)
        {

            // Together these satisfy c1 + c2 = playerBasePow and c1 - c2 = -enemy/ratio.
            constant1 = (playerBasePow - (enemyDefensivePow / adjustedAttackerRatio)) / 2;
            constant2 = (playerBasePow + (enemyDefensivePow / adjustedAttackerRatio)) / 2;

            // A positive decider means base power times ratio beats the enemy power. For example,
            // a base power of 1000, a ratio of 2 and an enemy power of 1000 give decider 1, c1 250
            // and c2 750.
            decider = playerBasePow * adjustedAttackerRatio / enemyDefensivePow - 1;
            
			// Defender power in Battle is zero when e^(2kt) = c2/c1, hence this time. With the
			// numbers above and k = 0.5 it is ln 3, about 1.10.
			if (decider >= 0.0001) // 승리할 때
            {
                decide = false;
                victory = true;
                //  시간   = ln( 상수 2 / 상수 1 ) * 1 / 2 계수( 최초 계산 공식으로 구했던 계수 )이므로.
                battleTime = (System.Math.Log(constant2 / constant1)) * 1 / 2 / constantTimeValue;
            }
			else if (decider < 0.0001 && decider > -0.0001) // 두전력이 서로 비슷하면 1.001로 지정
            {
                enemyDefensivePow = playerBasePow * adjustedAttackerRatio / 1.001;
            }
            else // 패배할 때
            {
                decide = false;
                victory = false;
                battleTime = (System.Math.Log(-constant2 / constant1)) * 1 / 2 / constantTimeValue;
            };

            // These lines run on every pass, but only the last pass's values remain. With x =
            // 1000, timeMax is 0.5 * 25^0.7, about 4.76, so ln 3 becomes about 5.23 seconds.
            timeMax = 0.5 * System.Math.Pow(x * 0.025, 0.7); // 계수[1]
            battleTime1 = battleTime;
            battleTime = battleTime1 * timeMax; // 결과값[1] * 계수[1]

            // Rescaling timeMax keeps battleTime / timeMax equal to battleTime1, so Battle still
            // lands on the moment of zero power.
            if (battleTime > 15000)
            {
                battleTime = 15000;
                timeMax = 15000 / battleTime1;
            }

            main.battleTime = battleTime; // 전투시간 변화
        }
    }

    /// <summary>
    /// Gives attacker power c1 e^(kt) + c2 e^(-kt) and defender power -ratio(c1 e^(kt) - c2
    /// e^(-kt)) at model time t / timeMax. At t = 0 these equal the starting powers, and at t =
    /// battleTime the losing side is zero. Later times make that side negative, which WarScene
    /// clamps.
    /// </summary>
    public void Battle(double t)
    {
        t = t / timeMax;
        attackerPow = constant1 * System.Math.Exp(constantTimeValue * t) + constant2 * System.Math.Exp(-constantTimeValue * t);

        defenderPow = -adjustedAttackerRatio * (constant1 * System.Math.Exp(constantTimeValue * t) - constant2 * System.Math.Exp(-constantTimeValue * t));


    }

    public void Survive()
    {
        // Clearing battleTime ends WarScene's polling loop, and the saved start time is cleared
        // too.
        main.battleTime = 0;
        //전투시작시간 초기화
        main.startBattleTime = 0;
        PlayerPrefs.SetInt("startBattleTime", (int)main.startBattleTime);

        map.SetActiveResultInfo();
        duringTheWar.SetActive(false);

        // At the end time, attackerPow is what the attacker keeps (zero on a loss).
        Battle(battleTime); // 여기서 attackerPow와 defenderPow 출력.

        float survivalRate = (float)(attackerPow / playerBasePow); // 공격자 생존율

        for(int i =0; i<4; i ++)
        {
            if(equipHero[i].heroCode != -1)
            {
                equipHero[i].EndWar();
            }
        }

        double remainPow = playerBasePow;

        // Walks from the strongest tier down. After each tier, the rate for the remaining tiers is
        // recomputed so the survivors' total power tracks attackerPow. For example, 3 units of
        // power 10 and 70 of power 1, with rate 0.5, keep 2 strong units; the rate becomes (50 -
        // 20) / 70, about 0.43, so 30 weak units survive, for 50 in total.
        for (int i = 20; i >= 0; i--)   //승리/패배 결과별 인구수 계산 / 최강유닛 -> 최약유닛
        {
            // Adding 0.6 before truncation rounds 1.5 up to 2 and 1.3 down to 1.
            popAfter[i] = (int)(popBefore[i] * survivalRate + 0.6f);
            if (popAfter[i] < 0)
            {
                popAfter[i] = 0;
            }
            else if (popAfter[i] > popBefore[i])
            {
                popAfter[i] = popBefore[i];
            }
            popDeath[i] = popBefore[i] - popAfter[i];


            double tempRemainPow = remainPow; // 생존율 계산을 위한 변수
            remainPow -= (double)saw.soldierPow[i] * popBefore[i];          

            //다음을 위해 마지막 생존율과 인구수를 보존.
            if (i != 0)
            {
                survivalRate = (survivalRate * (float)tempRemainPow - (float)popAfter[i] * saw.soldierPow[i]) / (float)remainPow;
            }
        }



        //유닛 승급작업
        for (int i = 17; i >= 0; i--)   //낡은 유닛 -> 강한 유닛
        {
            //원래 승진이 안되고 유닛이 파괴되면 (13-0) ~ (15-2)
            popUpgrade[i] = 0;

            // Tiers go from 17 down, so units promoted into an already processed higher tier are
            // not promoted again. Tiers 18 to 20 never promote, 13 and 17 promote two tiers up, 14
            // promotes none, and the rest promote one up.
            if (popBefore[i] != 0)
            {
                // At 75% survival or more, as many units are promoted as died; otherwise a third
                // of the survivors, capped at the survivors. For example, 100 before and 80 after
                // promotes 20 and leaves 60; 100 and 60 promotes 20 and leaves 40.
                if ((float)popAfter[i] / popBefore[i] >= 0.75f)
                {
                    if (i == 17 || i == 13)
                    {
                        popUpgrade[i + 2] = popDeath[i];
                    }
                    else if (i != 14)
                    {
                        popUpgrade[i + 1] = popDeath[i];
                    }
                }
                else
                {
                    if (i == 17 || i == 13)
                    {
                        popUpgrade[i + 2] = (popBefore[i] - popDeath[i]) / 3;
                        if (popUpgrade[i + 2] > popAfter[i])
                        {
                            popUpgrade[i + 2] = popAfter[i];
                        }
                    }
                    else if (i != 14)
                    {
                        popUpgrade[i + 1] = (popBefore[i] - popDeath[i]) / 3;
                        if (popUpgrade[i + 1] > popAfter[i])
                        {
                            popUpgrade[i + 1] = popAfter[i];
                        }
                    }
                }

                //승급 유닛 감소 및 승급유닛 발생
                if (i == 17 || i == 13)
                {
                    popAfter[i + 2] += popUpgrade[i + 2];
                    popAfter[i] -= popUpgrade[i + 2];
                }
                else if (i != 14)
                {
                    popAfter[i + 1] += popUpgrade[i + 1];
                    popAfter[i] -= popUpgrade[i + 1];
                }
            }
            else
            {
                // An empty tier keeps nothing. For 13 and 17 the two-up slot is cleared here,
                // because the reset at the top only clears slot i.
                popAfter[i] = 0;
                if (i == 17 || i == 13)
                {
                    popUpgrade[i + 2] = 0;
                }
            }
        }

        //첫 승진 업적 체크
        if (achieve.firstPromotionCount < 14)
        {
            // Checks only the tier listed for the current first-promotion step, and only while
            // fewer than 14 steps are done.
            int promotionInd = achieve.firstPromotionAchieve[achieve.firstPromotionCount];

            if (popUpgrade[promotionInd] > 0)
            {
                achieve.firstPromotionFlag = true;
                achieve.UpdateFirstPromotion();
            }
        }

        // Survivors are added back to the emptied pool. Promotions are counted only for tiers with
        // survivors, which includes every tier that received promoted units.
        for (int i = 0; i < 21; i++)
        {
            if (popAfter[i] > 0)    //유닛이 있으면 txt 표시
            {
                saw.soldierPop[i] += popAfter[i];
                achieve.promotion += popUpgrade[i];

                saw.soldierPopText[i].text = saw.soldierPop[i].ToString();

                //PlayerPrefs로 저장
                PlayerPrefs.SetInt("soldierPop" + i, saw.soldierPop[i]);


                //승진 업적 조건
                achieve.UpdatePromotion();
            }
        }
        warOver = 0;
        PlayerPrefs.SetInt("warOver", warOver);
        // A loss clears the region's independence as well as a win setting it.
        map.region[region].independence = victory;
        if (victory) achieve.independenceCity++;
        achieve.UpdateIndependence();
        map.SelectContinent();

        main.AutoGoldCalculator_Base();
        achieve.UpdateEconomy();
        main.AutoGoldCalculator_SystemHero();

		if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어
			|| Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
			victoryText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();

        if (victory)
        {
            victoryText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList [141].Content;
            PlayerPrefs.SetInt("independence" + region, 1);
            achieve.UpdateContinent();

            // Regions 103 and 215 start story sequences on a win.
            if (region == 103)
            {
                story.Story6();
            }
            else if (region == 215)
            {
                story.CallSeason2Story(13);
            }
        }
        else
        {
            victoryText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList [144].Content;
            PlayerPrefs.SetInt("independence" + region, 0);
        }

        // The result panel opens on the after-battle counts, matching ResultAfter below.
        afterPopToggle.isOn = true;
        for (int i = 0; i < 3; i++)
        {
            etcToggle[i].isOn = false;
        }
        main.DisplaySoldier();
        ResultAfter();
        build.AddInfrastructure();
        nih.CheckMinCost();
        movingArea.DeleteSoldier();
        movingArea.SelectSoldier();
        result.gameObject.SetActive(true);

        // Only one check runs per result, so a space value that ChangeNorthPole sets here takes
        // effect from the next result.
        if (main.space == 0)
        {
            ChangeNorthPole();
        }
        else if (main.space == 1)
        {
            ChangeSpace();
            Debug.Log("ChangeSpace");
        }
    }

    /// <summary>
    /// This and the next three methods write one of the tier arrays into the same 21 result texts.
    /// </summary>
    public void ResultBefore()
    {
        for (int i = 0; i < 21; i++)
        {
            afterPop[i].text = popBefore[i].ToString();
        }
    }

    public void ResultDeath()
    {
        for (int i = 0; i < 21; i++)
        {
            afterPop[i].text = popDeath[i].ToString();
        }
    }

    public void ResultUpgrade()
    {
        for (int i = 0; i < 21; i++)
        {
            afterPop[i].text = popUpgrade[i].ToString();
        }
    }

    public void ResultAfter()
    {
        for (int i = 0; i < 21; i++)
        {
            afterPop[i].text = popAfter[i].ToString();
        }
    }

    /// <summary>
    /// Only for a war in regions 96 to 103: when all eight are independent, space becomes 1, is
    /// saved, and all three factories start training the space weapon.
    /// </summary>
    public void ChangeNorthPole()
    {
        bool determine = true;
        if (region >= 96 && region <= 103)
        {
            for (int i = 96; i < 104; i++)
            {
                if (!map.region[i].independence)
                {
                    determine = false;
                }
            }
            if (determine)
            {
                // 해당 지역 전부 인디펜던스가 참일 시 스페이스 런칭 활성화.
                main.space = 1;
                PlayerPrefs.SetInt("space", 1);

                for (int i = 0; i < 3; i++)
                {
                    factory[i].StartTrainingSpaceWeapon();
                }
            }
        }

    }

    void ChangeSpace()
    {
        if (region >= 104 && region <= 119)
        {
			CheckNorthSouthPole();
        }
    }

    /// <summary>
    /// Shows goSpace only when all 16 regions from 104 to 119 are independent; nothing is hidden
    /// otherwise.
    /// </summary>
    public void CheckNorthSouthPole()
    {
        bool determine = true;
        for (int i = 104; i < 120; i++)
        {
            if (!map.region[i].independence)
            {
                determine = false;
            }
        }
        if (determine)
        {
            goSpace.SetActive(true);
            Debug.Log("true");
        }
    }
}
