/*
 * Runs three kinds of timed paid buffs that stack by count and persist in PlayerPrefs. StartSkill
 * spends diamonds and adds one stack. Only the first stack stamps the start time and launches the
 * coroutine chosen by itemNumber. RestartSkill relaunches that coroutine for stacks that were
 * saved earlier. Each coroutine applies its effect, recomputes the remaining time every tick
 * against main.timeNow, uses up one stack per elapsed buffTime and reverses the effect once count
 * reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class PremiumItem : MonoBehaviour
{
	public Main main;

	public int itemNumber;

	public Barracks[] bar =  new Barracks[3];
	public FactoryAdd[] factoryAdd =  new FactoryAdd[3];

	public double startBuffTime;

	public double buffTime;

	public double timeNow;

	public int count;

	public int cost;

	public bool buff;

	private double buffCountTime;

	public Text buffCountTimeText;
	public GameObject buffImage;

	public void RestartSkill()
	{
		buff = true;
		if (count > 0)
		{
			buffImage.SetActive(true);
			switch (itemNumber)
			{
			case 0:
				StartCoroutine(PremiumItem0());
				break;
			case 1:
				StartCoroutine(PremiumItem1());
				break;
			case 2:
				StartCoroutine(PremiumItem2());
				break;
			}
		}
	}

	public void StartSkill()
	{
		if (main.diamond >= cost)
		{
			main.diamond -= cost;
			PlayerPrefs.SetInt("diamond", main.diamond);
			// A negative saved count is treated as none, so this purchase becomes the first stack.
			if (count < 0)
			{
				count = 1;
			}
			else
			{
				count++;
			}
			PlayerPrefs.SetInt("premiumItemCount" + itemNumber, count);
			buff = true;
			// Later purchases only raise count, and the running coroutine picks them up as extra
			// buffTime periods.
			if (count == 1)
			{
				buffImage.SetActive(true);
				// Stored as whole seconds since a fixed epoch, so the countdown can resume from
				// PlayerPrefs.
				startBuffTime = (UnbiasedTime.Instance.Now() - new DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind)).TotalSeconds;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + itemNumber, (int)startBuffTime);
				switch (itemNumber)
				{
				case 0:
					StartCoroutine(PremiumItem0());
					break;
				case 1:
					StartCoroutine(PremiumItem1());
					break;
				case 2:
					StartCoroutine(PremiumItem2());
					break;
				}
			}
		}
	}

	private IEnumerator PremiumItem0()
	{
		buffImage.SetActive(true);

		for (int j = 0; j < 3; j++)
		{
			// Halves the hero skill effect on every barracks and factory, and the loop after the
			// wait doubles it back.
			bar[j].heroSkillEffect *= 0.5f;
			bar[j].UpdateItemEffect();
			factoryAdd[j].heroSkillEffect *= 0.5f;
			factoryAdd[j].UpdateItemEffect();
		}

		while (buff)
		{
			// Seconds left in the current stack. For example, buffTime 3600, start 1000 and
			// timeNow 2800 give 1800, and with count 2 the label shows (3600+1800)/60 = 90.
			buffCountTime = buffTime - main.timeNow + startBuffTime;
			buffCountTimeText.text = (int)((buffTime * (count - 1) + buffCountTime) / 60.0) + "분";
			if (buffCountTime < 0.0)
			{
				count--;
				PlayerPrefs.SetInt("premiumItemCount" + itemNumber, count);
				// Moving the start forward one period begins the next stack, and any overshoot
				// past the old end counts against it.
				startBuffTime += buffTime;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + itemNumber, (int)startBuffTime);
				if (count <= 0)
				{
					buff = false;
					break;
				}
			}
			yield return new WaitForSeconds(1f);
		}

		for (int i = 0; i < 3; i++)
		{
			bar[i].heroSkillEffect *= 2f;
			bar[i].UpdateItemEffect();
			factoryAdd[i].heroSkillEffect *= 2f;
			factoryAdd[i].UpdateItemEffect();
		}
		buffImage.SetActive(false);
	}

	private IEnumerator PremiumItem1()
	{
		buffImage.SetActive(true);

		// Doubled here and halved at exit, with gold income recalculated both times.
		main.heroSkillEffect *= 2.0;
		main.AutoGoldCalculator_SystemHero();
		while (buff)
		{
			buffCountTime = buffTime - main.timeNow + startBuffTime;
			buffCountTimeText.text = (int)((buffTime * (count - 1) + buffCountTime) / 60.0) + "분";
			if (buffCountTime < 0.0)
			{
				count--;
				PlayerPrefs.SetInt("premiumItemCount" + itemNumber, count);
				startBuffTime += buffTime;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + itemNumber, (int)startBuffTime);
				if (count <= 0)
				{
					buff = false;
					break;
				}
			}
			yield return new WaitForSeconds(1f);
		}
		main.heroSkillEffect *= 0.5;
		main.AutoGoldCalculator_SystemHero();
		buffImage.SetActive(false);
	}
	private IEnumerator PremiumItem2()
	{
		buffImage.SetActive(true);
		while (buff)
		{

			buffCountTime = buffTime - main.timeNow + startBuffTime;
			buffCountTimeText.text = (int)((buffTime * (count - 1) + buffCountTime) / 60.0) + "분";
			if (buffCountTime < 0.0)
			{
				count--;
				PlayerPrefs.SetInt("premiumItemCount" + itemNumber, count);
				startBuffTime += buffTime;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + itemNumber, (int)startBuffTime);
				if (count <= 0)
				{
					buff = false;
					break;
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					if (bar[j].count > 0)
					{
						// 0.4 points per 0.2 s tick is about 2 training points per second for each
						// barracks whose count is above zero.
						bar[j].trainingPoint += 0.4f;
						if (bar[j].trainingPoint >= bar[j].trainingPoint_Max)
						{
							bar[j].TrainingSoldier();
						}
					}
				}
			}
			yield return new WaitForSeconds(0.2f);
		}

		buffImage.SetActive(false);
	}
}
