using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Timed premium buff selected by itemNumber (0, 1 or 2). count is how many buff periods are
/// stacked; each lasts buffTime seconds from startBuffTime.
/// </summary>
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

	/// <summary>
	/// Resumes a saved buff after restart without charging; does nothing visible unless count is
	/// above zero.
	/// </summary>
	public void RestartSkill()
	{
		this.buff = true;
		bool flag = this.count > 0;
		if (flag)
		{
			this.buffImage.SetActive(true);
			switch (this.itemNumber)
			{
			case 0:
				base.StartCoroutine(this.PremiumItem0());
				break;
			case 1:
				base.StartCoroutine(this.PremiumItem1());
				break;
			case 2:
				base.StartCoroutine(this.PremiumItem2());
				break;
			}
		}
	}

	public void StartSkill()
	{
		// Diamonds are spent and saved even when a coroutine is already running; extra purchases
		// only lengthen the stack.
		bool flag = this.main.diamond >= this.cost;
		if (flag)
		{
			this.main.diamond -= this.cost;
			PlayerPrefs.SetInt("diamond", this.main.diamond);
			// A negative saved count is reset so a new purchase always yields exactly one period.
			bool flag2 = this.count < 0;
			if (flag2)
			{
				this.count = 1;
			}
			else
			{
				this.count++;
			}
			PlayerPrefs.SetInt("premiumItemCount" + this.itemNumber, this.count);
		    this.buff = true;
            bool flag3 = this.count == 1;
			if (flag3)
			{
				this.buffImage.SetActive(true);
				// Start time is stored as whole seconds from a fixed epoch so it fits
				// PlayerPrefs.SetInt and survives restarts.
				TimeSpan timeSpan = UnbiasedTime.Instance.Now() - new DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind);
				this.startBuffTime = timeSpan.TotalSeconds;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + this.itemNumber, (int)this.startBuffTime);
				switch (this.itemNumber)
				{
				case 0:
					base.StartCoroutine(this.PremiumItem0());
					break;
				case 1:
					base.StartCoroutine(this.PremiumItem1());
					break;
				case 2:
					base.StartCoroutine(this.PremiumItem2());
					break;
				}
			}
		}
	}

	private IEnumerator PremiumItem0()
	{
		this.buffImage.SetActive(true);

		// Skill cost is halved once on entry and doubled once on exit, so only one coroutine per
		// item may run at a time.
		for (int j = 0; j < 3; j++)
		{
			bar[j].heroSkillEffect *= 0.5f;
			bar[j].UpdateItemEffect();
			factoryAdd[j].heroSkillEffect *= 0.5f;
			factoryAdd[j].UpdateItemEffect();
		}

		while (this.buff)
		{
			// Seconds left in the current period; it goes negative once main.timeNow passes
			// startBuffTime + buffTime.
			this.buffCountTime = this.buffTime - this.main.timeNow + this.startBuffTime;
			// Shown minutes include queued periods, e.g. buffTime 1800, count 3, 600 s left gives
			// (3600+600)/60 = 70.
			this.buffCountTimeText.text = (int)((this.buffTime * (double)(this.count - 1) + this.buffCountTime) / 60.0) + "분";
			bool flag = this.buffCountTime < 0.0;
			if (flag)
			{
				this.count--;
				PlayerPrefs.SetInt("premiumItemCount" + this.itemNumber, this.count);
				// Advancing by buffTime instead of resetting to now keeps the next period aligned,
				// so offline time is consumed period by period.
				this.startBuffTime += this.buffTime;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + this.itemNumber, (int)this.startBuffTime);
				bool flag2 = this.count <= 0;
				if (flag2)
				{
					this.buff = false;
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
		this.buffImage.SetActive(false);
		yield break;
	}

	private IEnumerator PremiumItem1()
	{
		this.buffImage.SetActive(true);

		this.main.heroSkillEffect = this.main.heroSkillEffect * 2.0;
		this.main.AutoGoldCalculator_SystemHero();
		while (this.buff)
		{
			this.buffCountTime = this.buffTime - this.main.timeNow + this.startBuffTime;
			this.buffCountTimeText.text = (int)((this.buffTime * (double)(this.count - 1) + this.buffCountTime) / 60.0) + "분";
			bool flag = this.buffCountTime < 0.0;
			if (flag)
			{
				this.count--;
				PlayerPrefs.SetInt("premiumItemCount" + this.itemNumber, this.count);
				this.startBuffTime += this.buffTime;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + this.itemNumber, (int)this.startBuffTime);
				bool flag2 = this.count <= 0;
				if (flag2)
				{
					this.buff = false;
					break;
				}
			}
			yield return new WaitForSeconds(1f);
		}
		this.main.heroSkillEffect = this.main.heroSkillEffect * 0.5;
		this.main.AutoGoldCalculator_SystemHero();
		this.buffImage.SetActive(false);
		yield break;
	}
	private IEnumerator PremiumItem2()
	{
		this.buffImage.SetActive(true);
		while (this.buff)
		{

			this.buffCountTime = this.buffTime - this.main.timeNow + this.startBuffTime;
			this.buffCountTimeText.text = (int)((this.buffTime * (double)(this.count - 1) + this.buffCountTime) / 60.0) + "분";
			bool flag = this.buffCountTime < 0.0;
			if (flag)
			{
				this.count--;
				PlayerPrefs.SetInt("premiumItemCount" + this.itemNumber, this.count);
				this.startBuffTime += this.buffTime;
				PlayerPrefs.SetInt("premiumItemStartBuffTime" + this.itemNumber, (int)this.startBuffTime);
				bool flag2 = this.count <= 0;
				if (flag2)
				{
					this.buff = false;
					break;
				}
			}
			else
			{
				for (int j = 0; j < 3; j++)
				{
					bool flag3 = this.bar[j].count > 0;
					if (flag3)
					{
						// Adds 0.4 every 0.2 s, i.e. 2 training points per second, to each
						// barracks that has soldiers.
						this.bar[j].trainingPoint += 0.4f;
						bool flag4 = this.bar[j].trainingPoint >= this.bar[j].trainingPoint_Max;
						if (flag4)
						{
							this.bar[j].TrainingSoldier();
						}
					}
				}
			}
			yield return new WaitForSeconds(0.2f);
		}

		this.buffImage.SetActive(false);
		yield break;
	}
}
