/*
 * Controls one equipped hero skill slot. UpdateEquipInfo copies the skill type, cooldown and buff
 * duration for the hero's current level. StartSkill picks a coroutine by skillType; most of these
 * start CoolTime, show heroSkillOn and apply a timed effect to barracks, factories or Main. Buffs
 * that change a multiplier undo it when their coroutine finishes, or through StopSkill when a new
 * skill interrupts them. The slots reach each other through heroSkillScp, so one skill can clear
 * the others' cooldowns.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeroSkill : MonoBehaviour {
    public HeroStore heroStore;

    /// <summary>
    /// One barracks, factory upgrade and factory per production line, all affected by the buffs.
    /// </summary>
    public Barracks[] bar = new Barracks[3];
    public FactoryAdd[] factoryAdd = new FactoryAdd[3];
    public HeroSkill[] heroSkillScp = new HeroSkill[3];
    public Factory[] factory = new Factory[3];

    public Main main;

    public int heroCode;
    public int skillType;
    public float buffTime;
    public float coolTime;

    public double startSkillTime;

    public Button skillButton;
    public Animator heroAni;
    public GameObject heroSkillOn;
    public GameObject heroSkill;

    public Slider coolTimeSlider;
    public Image heroIcon;
    public Text heroSkillText;

    /// <summary>
    /// Non-null while a skill effect runs. Each skill coroutine sets it to null when it ends, and
    /// StartSkill uses that to decide whether an earlier effect must be undone first.
    /// </summary>
    IEnumerator skillCoroutine;
    IEnumerator coolTimeCoroutine;

    public void StartCoolTime()
    {
        coolTimeCoroutine = CoolTime();
        StartCoroutine(coolTimeCoroutine);
    }

    public void StopCoolTime()
    {
        if(coolTimeCoroutine != null)
            StopCoroutine(coolTimeCoroutine);
    }

    public void StartSkill()
    {
        // Reverts a buff that is still running before the new skill applies its own multiplier.
        if (skillCoroutine != null)
        {
            StopSkill();
        }

        // Types 4 and 7 share Skill4. Types 0 and 10 share Skill0 with factors 2 and 3, and types
        // 2 and 8 share Skill2 with factors 2 and 3.
        switch (skillType)
        {
            case 0:
                skillCoroutine = Skill0(2);
                break;
            //main.gold += main.autoGold * buffTime
            case 1:
                skillCoroutine = Skill1();
                break;
            case 2:
                skillCoroutine = Skill2(2f);
                break;
            //main.diamond++;
            case 3:
                skillCoroutine = Skill3();
                break;
            //startBattleTime--
            case 4:
                skillCoroutine = Skill4();
                break;
            //훈련시 추가 훈련 기능 스킬
            case 5:
                skillCoroutine = Skill5();
                break;
            //스킬 쿨타임 즉시 감소 스킬
            case 6:
                skillCoroutine = Skill6();
                break;
            //startBattleTime--
            case 7:
                skillCoroutine = Skill4();
                break;
            case 8:
                skillCoroutine = Skill2(3f);
                break;
            case 9:
                skillCoroutine = Skill9();
                break;
            case 10:
                skillCoroutine = Skill0(3);
                break;
        }
        StartCoroutine(skillCoroutine);
    }

    public void StopSkill()
    {
        // This also stops the cooldown coroutine. Each skill that calls StartCoolTime restarts it.
        StopAllCoroutines();

        // Types 0 and 10 restore the training multipliers, and types 2 and 8 restore the gold
        // multiplier. The other types have nothing to revert here.
        switch (skillType)
        {
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    bar[i].heroSkillEffect *= 2f;
                    factoryAdd[i].heroSkillEffect *= 2f;
                    bar[i].UpdateItemEffect();
                    factoryAdd[i].UpdateItemEffect();
                }
                break;
            case 1:
                break;
            case 2:
                main.heroSkillEffect *= 0.5;
                main.AutoGoldCalculator_SystemHero();
                break;
            case 3:
                break;
            case 4:
                break;
            //훈련시 추가 훈련 스킬
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                main.heroSkillEffect *= 1d / 3;
                main.AutoGoldCalculator_SystemHero();
                break;
            case 9:
                break;
            case 10:
                for (int i = 0; i < 3; i++)
                {
                    bar[i].heroSkillEffect *= 3f;
                    factoryAdd[i].heroSkillEffect *= 3f;
                    bar[i].UpdateItemEffect();
                    factoryAdd[i].UpdateItemEffect();
                }
                break;
        }
        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    /// <summary>
    /// Divides heroSkillEffect on every barracks and factory upgrade by n, making their intervals n
    /// times shorter for buffTime seconds. Example: n of 2 turns a 6 s factory interval into 3 s,
    /// and multiplying back afterwards restores 6 s.
    /// </summary>
    IEnumerator Skill0(float n)
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            bar[i].heroSkillEffect *= 1f / n;
            bar[i].UpdateItemEffect();
            factoryAdd[i].heroSkillEffect *= 1f / n;
            factoryAdd[i].UpdateItemEffect();
        }
        yield return new WaitForSeconds(buffTime);
        for (int i = 0; i < 3; i++)
        {
            bar[i].heroSkillEffect *= n;
            bar[i].UpdateItemEffect();
            factoryAdd[i].heroSkillEffect *= n;
            factoryAdd[i].UpdateItemEffect();
        }

        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    //main.gold += main.autoGold * buffTime
    IEnumerator Skill1()
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);
        // Grants buffTime seconds' worth of main.autoGold at once.
        main.gold += main.autoGold * buffTime;
        yield return new WaitForSeconds(buffTime);

        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    IEnumerator Skill2(float n)
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);
        // Multiplies the gold income multiplier and recomputes income. The matching step after the
        // wait restores it.
        main.heroSkillEffect *= n;
        main.AutoGoldCalculator_SystemHero();

        yield return new WaitForSeconds(buffTime);
        main.heroSkillEffect *= 1f / n;
        main.AutoGoldCalculator_SystemHero();
        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    //main.diamond++;
    IEnumerator Skill3()
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);
        main.diamond++;
        yield return new WaitForSeconds(buffTime);
        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    //startBattleTime--
    IEnumerator Skill4()
    {
        // With no battle running, the skill does nothing and starts no cooldown. Otherwise the
        // battle timer acts as if it began buffTime seconds earlier, and the glow stays on for a
        // fixed 20 s.
        if (main.battleTime > 0)
        {
            StartCoolTime();
            heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
            heroSkillOn.gameObject.SetActive(true);

            main.startBattleTime -= buffTime;
            PlayerPrefs.SetInt("startBattleTime", (int)main.startBattleTime);

            yield return new WaitForSeconds(20f);
            heroSkillOn.gameObject.SetActive(false);
        }
        skillCoroutine = null;
    }


    //훈련시 추가 훈련 스킬
    IEnumerator Skill5()
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);
        int t;

        // Runs five ticks per second. Example: a buffTime of 10 gives 50 ticks of 0.4 points,
        // which is 20 extra points per bought barracks over 10 s.
        t = (int)(buffTime * 5);

        for (int j = 0; j < t; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                if (bar[i].count > 0)
                {
                    bar[i].trainingPoint += 1 * 0.2f / 0.5f;

                    if (bar[i].trainingPoint >= bar[i].trainingPoint_Max)
                    {
                        bar[i].TrainingSoldier();
                    }
                }
            }
            yield return new WaitForSeconds(0.2f);
        }
        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    //스킬 쿨타임 즉시 감소 스킬
    IEnumerator Skill6()
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);

        // Setting another slot's slider to 1 ends its CoolTime loop at the next check, which
        // re-enables that slot's button. Slots with no cooldown running are skipped.
        for (int i = 0; i < 3; i++)
        {
            if (heroSkillScp[i].coolTimeCoroutine != null)
            {
                heroSkillScp[i].coolTimeSlider.value = 1;
            }
        }

        yield return new WaitForSeconds(buffTime);
        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    IEnumerator Skill9()
    {
        StartCoolTime();
        heroAni.runtimeAnimatorController = heroStore.hero[heroCode].heroAnimator;
        heroSkillOn.gameObject.SetActive(true);
        // In continuous mode, buffTime is added as points, so the next 0.3 s tick produces the
        // matching units. In timed mode, the front item's start time moves back, so it finishes
        // sooner.
        if (main.space > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                factory[i].trainingPoint += buffTime;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                factory[i].startTrainingTime -= buffTime;
            }
        }

        yield return new WaitForSeconds(20f);
        heroSkillOn.gameObject.SetActive(false);
        skillCoroutine = null;
    }

    IEnumerator CoolTime()
    {
        coolTimeSlider.value = 0;
        coolTimeSlider.gameObject.SetActive(true);
        skillButton.interactable = false;
        // i counts whole seconds, and the loop exits once the slider reaches 1. Example: a
        // coolTime of 30 reaches 1 at i = 30 and exits after that wait, about 31 s in total.
        for (float i = 0; coolTimeSlider.value < 1; i++)
        {
            coolTimeSlider.value = i / coolTime;
            yield return new WaitForSeconds(1f);
        }
        skillButton.interactable = true;
        coolTimeSlider.gameObject.SetActive(false);

        coolTimeCoroutine = null;
    }

    public void UpdateEquipInfo()
    {
        // A heroCode of -1 marks an empty slot, which hides the skill UI.
        if (heroCode != -1)
        {
            int level = heroStore.hero[heroCode].heroLevel;

            skillType = heroStore.hero[heroCode].skillCode;
            coolTime = heroStore.hero[heroCode].skillCoolTime[level];
            buffTime = heroStore.hero[heroCode].buffTime[level];

            heroIcon.sprite = heroStore.hero[heroCode].heroIconSprite;
            heroSkillText.text = heroStore.heroSkillString[skillType].skillName;

            heroSkill.gameObject.SetActive(true);
        }
        else
        {
            heroSkill.gameObject.SetActive(false);
        }
    }
}
