/*
 * Trains soldiers for one barracks over time. A coroutine adds 0.3 points every 0.3 seconds. Each
 * time trainingPoint reaches trainingPoint_Max, TrainingSoldier credits count soldiers of a
 * randomly chosen tier to the shared counts in SoldierAndWeapon, adds their power to Main and
 * reports them to Achieve. The tier for the next batch is drawn in advance, so the grade icons
 * show the tier just produced. UpdateItemEffect recomputes trainingPoint_Max from upgrades and
 * must run whenever those inputs change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;
using System.Collections.Generic;


public class Barracks : MonoBehaviour
{
    //random
    public Random random;
    public SoldierAndWeapon saw;
    public Main main;
    public ItemUpgradeBarracks iub;
    public HeroStore heroStore;
    public Achieve achieve;
    
    public float rate;
    public float baseRate;

    public float trainingPoint;
    public float trainingPoint_Max;
    public float baseTrainingPoint;

    //variable necessary
    public int count;
    public int barrackType;

    int soldierType;
    int number;

    //ui
    public GameObject soldier;
    public Image grade1, grade2;
    public Text numberText;
    public Sprite[] gradeSprite;
    public Slider trainingProgress;

    private StringBuilder numberTextBuilder = new StringBuilder();
    public float heroSkillEffect = 1f;

    private Coroutine trainingRoutine;

    public void StartTraining()
    {
        trainingPoint = 0;
        if (barrackType == 2) {
			DecideTrainingSoldier2 ();
		}
		else{
			DecideTrainingSoldier1 ();
		}
		
        // The handle is kept so StopTraining can end this coroutine; calling StartTraining again
        // without stopping would leave the earlier coroutine running as well.
        trainingRoutine = StartCoroutine(Training());
    }

    public void StopTraining()
    {
        if (trainingRoutine != null)
        {
            StopCoroutine(trainingRoutine);
            trainingRoutine = null;
        }
    }

    void Update()
    {
        trainingProgress.value = trainingPoint / trainingPoint_Max;
    }

    IEnumerator Training()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            trainingPoint += 0.3f;

            if (trainingPoint >= trainingPoint_Max)
            {
                TrainingSoldier();
            }
        }
    }

    public void TrainingSoldier()
    {
        // Turning the soldier off and on again makes its enable-time behaviour run once per batch.
        soldier.gameObject.SetActive(false);

        grade1.sprite = gradeSprite[soldierType];
        grade2.sprite = gradeSprite[soldierType];

        soldier.gameObject.SetActive(true);
        
        // More than one batch can be due if trainingPoint_Max shrank in the meantime: with a max
        // of 0.5 and 1.2 points, tempCount is 2 and 0.2 points carry over below.
        int tempCount = (int)(trainingPoint / trainingPoint_Max);

        // Soldier slots are grouped four per barracks type, so type 1 tier 2 uses index 6.
        main.power += saw.soldierPow[barrackType * 4 + soldierType] * count * tempCount;
        saw.soldierPop[barrackType * 4 + soldierType] += count * tempCount;
        saw.soldierPopText[barrackType * 4 + soldierType].text = saw.soldierPop[barrackType * 4 + soldierType].ToString();

        PlayerPrefs.SetInt("soldierPop" + (barrackType * 4 + soldierType), saw.soldierPop[barrackType * 4 + soldierType]);

        if(tempCount == 1)
        {
            numberTextBuilder.Remove(0, numberTextBuilder.Length);
            numberTextBuilder.Append("+ ");
            numberTextBuilder.Append(count);
            numberText.text = numberTextBuilder.ToString();
        }
        else
        {
            numberTextBuilder.Remove(0, numberTextBuilder.Length);
            numberTextBuilder.Append("+ ");
            numberTextBuilder.Append(count);
            numberTextBuilder.Append(" X ");
            numberTextBuilder.Append(tempCount);
            numberText.text = numberTextBuilder.ToString();
        }

        achieve.training += count * tempCount;
        achieve.UpdateTraining();

        trainingPoint -= trainingPoint_Max * tempCount;

        if (barrackType == 2) {
			DecideTrainingSoldier2 ();
		}
		else{
			DecideTrainingSoldier1 ();
		}
    }

    private void DecideTrainingSoldier1() {
		number = random.RandomNumber();

		// Tiers 3, 2 and 1 each get a band of width rate * 10000, and everything above goes to
		// tier 0; with rate 0.05 the bands end at 500, 1000 and 1500, so 700 gives tier 2.
		if (number < rate * 10000)
		{
			soldierType = 3;
		}
		else if (number >= rate * 10000 && number < rate * 20000)
		{
			soldierType = 2;
		}
		else if (number >= rate * 20000 && number < rate * 30000)
		{
			soldierType = 1;
		}
		else
		{
			soldierType = 0;
		}
	}

    private void DecideTrainingSoldier2()
    {
		number = random.RandomNumber();

		// Barracks type 2 has only three tiers, so its top band yields tier 2 instead of 3.
		if (number < rate * 10000)
		{
			soldierType = 2;
		}
		else if (number >= rate * 10000 && number < rate * 20000)
		{
			soldierType = 1;
		}
		else 
		{
			soldierType = 0;
		}
	}

    public void UpdateItemEffect()
    {
        // Example: base 10, iub.count 2, effectPerLevel 0.05, heroSkillEffect 1 and
        // heroStore.training 1 give 10 * 0.9 * 1 / 2 = 4.5 points.
        trainingPoint_Max = baseTrainingPoint * (1 - iub.count * iub.effectPerLevel) * heroSkillEffect / (float)(1 + heroStore.training);
    }
}
