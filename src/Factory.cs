/*
 * Runs one production line for a single weapon type in two modes. In the timed mode, PurchasedItem
 * spends gold to queue up to five items, and the TrainingWeapon coroutine completes them one after
 * another against main.timeNow, which counts seconds since a fixed reference date.
 * RestartGameTrainingWeapon credits items that finished while the game was closed. In the
 * continuous mode, StartTrainingSpaceWeapon flushes the queue, and TrainingSpaceWeapon accumulates
 * points until ProduceWeapon turns them into units. Both modes raise saw.soldierPop and main.power
 * for weaponType and save queue length, start time and population to PlayerPrefs under keys
 * suffixed with itemNumber or weaponType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Factory : MonoBehaviour
{
    public Main main;
    public SoldierAndWeapon saw;
    public Calculator cal;
    public FactoryAdd factoryAdd;

    public Sprite factoryOn;
    public Sprite factoryOff;
    public Image factoryImage;

    public Button trainingButton;

    public int waiting;
    public double trainingTime;
    public double trainingPoint;
    public double trainingPoint_Max;
    /// <summary>
    /// One icon per queue slot. waiting is used as the index into this array, so the queue cap of 5
    /// must match its length.
    /// </summary>
    public Image[] weaponImage = new Image[5];
    public Slider trainingProgressBar;
    public Image lockImage;
    public GameObject autoImage;

    public double timeNow;
    /// <summary>
    /// Seconds since the same reference date used for main.timeNow, marking when the item at the
    /// front of the queue started. It is saved to PlayerPrefs truncated to an int.
    /// </summary>
    public double startTrainingTime;

    public double cost;

    public int weaponType;
    public int itemNumber;
    public int count;

    public void PurchasedItem()
    {
        if (main.gold >= cost)
        {
            // A full queue leaves gold untouched, but the gold text is still refreshed below.
            if (waiting < 5)
            {
                main.gold -= cost;
                weaponImage[waiting].gameObject.SetActive(true);
                waiting++;
                PlayerPrefs.SetInt("factoryWaiting" + itemNumber, waiting);
                // Only the first item added to an empty queue sets the start time and starts the
                // coroutine. Later items are picked up by the coroutine already running, and each
                // starts where the previous one finished.
                if (waiting == 1)
                {
                    TimeSpan span = UnbiasedTime.Instance.Now() - new System.DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind); //2016-05-01 09:00:00 AM 
                    startTrainingTime = span.TotalSeconds;
                    StartTrainingWeapon();
                    PlayerPrefs.SetInt("factoryStartTrainingTime" + itemNumber, (int)startTrainingTime);
                }
            }
            main.goldDisplay.text = cal.ChangeNumber(main.gold);
        }
    }

    private void StartTrainingWeapon()
    {
        trainingWeapon = TrainingWeapon();
        StartCoroutine(trainingWeapon);
    }

    public void StopTrainingWeapon()
    {
        if (trainingWeapon != null)
            StopCoroutine(trainingWeapon);
        trainingWeapon = null;
    }

    public void StartTrainingSpaceWeapon()
    {
        // count is copied in from FactoryItem once the factory is bought, so this does nothing
        // before the purchase.
        if (count > 0)
        {
            lockImage.gameObject.SetActive(false);
            autoImage.SetActive(true);
            trainingButton.interactable = false;
            if (trainingWeapon != TrainingSpaceWeapon())
            {
                if(trainingWeapon != null)
                    StopCoroutine(trainingWeapon);
                // Items still queued in timed mode are credited at once when switching to
                // continuous mode, so none are lost, and the queue is emptied so none count twice.
                saw.soldierPop[weaponType] += waiting;
                saw.soldierPopText[weaponType].text = saw.soldierPop[weaponType].ToString();
                main.power += saw.soldierPow[weaponType] * waiting;
                waiting = 0;
                trainingProgressBar.value = 0;
                PlayerPrefs.SetInt("factoryWaiting" + itemNumber, waiting);
                PlayerPrefs.SetInt("soldierPop" + weaponType, saw.soldierPop[weaponType]);
                factoryAdd.UpdateItemEffect();
                trainingProgress.gameObject.SetActive(true);

                trainingWeapon = TrainingSpaceWeapon();
                StartCoroutine(trainingWeapon);
                ImageSetActiveFalse();
            }
        }
    }
    
    public Text numberText;
    public Slider trainingProgress;
    StringBuilder numberTextBuilder = new StringBuilder();
    public Image weapon;

    IEnumerator trainingWeapon;
    /// <summary>
    /// Adds 0.3 points every 0.3 s, so the points track elapsed seconds. trainingPoint_Max is
    /// therefore the production interval in seconds, as computed by FactoryAdd.UpdateItemEffect.
    /// </summary>
    IEnumerator TrainingSpaceWeapon()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            trainingPoint += 0.3f;
            trainingProgress.value = (float)(trainingPoint / trainingPoint_Max);
            if (trainingPoint >= trainingPoint_Max)
            {
                ProduceWeapon();
            }
        }
    }

    /// <summary>
    /// Produces one unit for every whole multiple of trainingPoint_Max held, because other code can
    /// add many points at once, and keeps the remainder. Example: a max of 2.5 and 7.6 points give
    /// number 3, the label "+ 1 X 3", and 0.1 points left over.
    /// </summary>
    private void ProduceWeapon()
    {
        // Deactivating and then reactivating the icon replays whatever runs on enable, once for
        // each batch.
        weapon.gameObject.SetActive(false);
        weapon.gameObject.SetActive(true);

        int number = (int)((trainingPoint) / trainingPoint_Max);
        main.power += saw.soldierPow[weaponType] * number;
        saw.soldierPop[weaponType] += number;
        saw.soldierPopText[weaponType].text = saw.soldierPop[weaponType].ToString();

        PlayerPrefs.SetInt("soldierPop" + weaponType, saw.soldierPop[weaponType]);

        if (number == 1)
        {
            numberTextBuilder.Remove(0, numberTextBuilder.Length);
            numberTextBuilder.Append("+ 1");
            numberText.text = numberTextBuilder.ToString();
        }
        else
        {
            numberTextBuilder.Remove(0, numberTextBuilder.Length);
            numberTextBuilder.Append("+ 1 X ");
            numberTextBuilder.Append(number);
            numberText.text = numberTextBuilder.ToString();
        }
        trainingPoint -= trainingPoint_Max * number;
    }

    private IEnumerator TrainingWeapon()
    {
        factoryImage.sprite = factoryOn;
        while (true)
        {
            if (waiting > 0)
            {
                timeNow = main.timeNow;
                // Unity's Slider clamps the assigned value to its range, so with a 0 to 1 range an
                // overdue item reads as exactly 1. Example: trainingTime 60, start 1000 and now
                // 1090 give 1.5, which is shown as 1.
                trainingProgressBar.value = (float)((timeNow - startTrainingTime) / trainingTime);
                if (trainingProgressBar.value == 1)
                {
                    // Advancing the start by one training period, rather than resetting it to now,
                    // keeps the overflow. In the example, the next item starts at 1060 and shows
                    // 0.5 on the next tick.
                    startTrainingTime += trainingTime;
                    waiting--;
                    PlayerPrefs.SetInt("factoryWaiting" + itemNumber, waiting);
                    if (waiting > 0)
                    {
                        PlayerPrefs.SetInt("factoryStartTrainingTime" + itemNumber, (int)startTrainingTime);
                    }
                    // After the decrement, waiting is the index of the last visible icon, so icons
                    // disappear from the back.
                    weaponImage[waiting].gameObject.SetActive(false);
                    saw.soldierPop[weaponType]++;
                    saw.soldierPopText[weaponType].text = saw.soldierPop[weaponType].ToString();
                    main.power += saw.soldierPow[weaponType];
                    trainingProgressBar.value = 0;

                    PlayerPrefs.SetInt("soldierPop" + weaponType, saw.soldierPop[weaponType]);

                }
                // Polls once a second. The coroutine ends itself when the queue empties, and
                // PurchasedItem starts it again.
                yield return new WaitForSeconds(1);
            }
            else
            {
                factoryImage.sprite = factoryOff;
                yield break;
            }
        }
    }

    /// <summary>
    /// Credits the items finished offline and returns how many there were. Example: trainingTime
    /// 60, start 1000, now 1250 and waiting 3 give 4 whole periods, capped at 3. All three are
    /// credited and the coroutine is not restarted.
    /// </summary>
    public int RestartGameTrainingWeapon()
    {
        int trainingNumber;
        TimeSpan span = UnbiasedTime.Instance.Now() - new System.DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind); //2016-05-01 09:00:00 AM
        timeNow = span.TotalSeconds;

        trainingNumber = (int)((timeNow - startTrainingTime) / trainingTime);

        if (trainingNumber > waiting)
        {
            trainingNumber = waiting;
        }

        for (int i = 0; i < trainingNumber; i++)
        {
            waiting -= 1;
            startTrainingTime += trainingTime;
            weaponImage[waiting].gameObject.SetActive(false);
            saw.soldierPop[weaponType]++;
            main.power += saw.soldierPow[weaponType];
        }
        PlayerPrefs.SetInt("factoryWaiting" + itemNumber, waiting);
        if (waiting > 0)
        {
            PlayerPrefs.SetInt("factoryStartTrainingTime" + itemNumber, (int)startTrainingTime);
            // Icons for the remaining items are shown again starting from slot 0, matching the
            // indexing used when they were queued.
            for (int i = 0; i < waiting; i++)
            {
                weaponImage[i].gameObject.SetActive(true);
            }
            StartTrainingWeapon();
        }

        saw.soldierPopText[weaponType].text = saw.soldierPop[weaponType].ToString();
        PlayerPrefs.SetInt("soldierPop" + weaponType, saw.soldierPop[weaponType]);
        return trainingNumber;
    }

    /// <summary>
    /// Hides all five queue icons. The factory sprite switches off only when main.space is 0.
    /// </summary>
    public void ImageSetActiveFalse()
    {
        if (main.space == 0)
        {
            factoryImage.sprite = factoryOff;
        }

        for (int i = 0; i < 5; i++)
        {
            weaponImage[i].gameObject.SetActive(false);
        }
    }
}
