using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the game saved in PlayerPrefs back into its objects (Load) and builds the cloud save
/// string (CloudSave). Load runs once at game start and again from androidPluginManager.CloudLoad.
/// It first reads every key and then refreshes the objects, because the refresh methods write
/// their own keys back.
/// </summary>
public class SaveLoadRebirth : MonoBehaviour
{
    public Main main;
    public Map map;
    public War war;
    public SoldierAndWeapon saw;
    public Build build;
    public HeroStore heroStore;
    public Achieve achieve;
    public Story story;
    public Option option;
    public ChangeResource changeResource;
    public androidPluginManager apm;
    public NewIconHandle nih;
    public NewIconHandle2 nih2;

    public BarrackItem[] barrackItem = new BarrackItem[3];
    public Barracks[] bar = new Barracks[3];
    public Factory[] factory = new Factory[3];
    public FactoryItem[] factoryItem = new FactoryItem[3];
    public FactoryAdd[] factoryAdd = new FactoryAdd[3];
    public ItemUpgrade[] itemUpgrade = new ItemUpgrade[13];
    public ItemUpgradeBarracks[] iub = new ItemUpgradeBarracks[2];
    public SystemUpgrade[] systemUpgrade = new SystemUpgrade[8];
    public HeroItem[] heroItem = new HeroItem[3];
    public EquipHero[] equipHero = new EquipHero[4];
    public PremiumItem[] premiumItem = new PremiumItem[3];

    public GameObject etcCanvas;    // 공용 오버레이

    const int REGION = 216;     // 지역 수
    const int INFRA = 864;      // 지역마다 인프라 4칸
    const int SOLDIER = 21;     // 병사 종류
    const int HERO = 25;        // 영웅 수

    bool loaded;                // 한 번 불러온 뒤 true (CloudLoad 에서 다시 부를 때)
    List<string> saveList = new List<string>();

    void Start()
    {
        Load();

        // 새 아이템 아이콘 검사는 게임 시작 때 한 번만 켠다
        nih.StartNewIcon();
        nih2.StartNewIcon();
    }

    // 업적 : 다른 스크립트의 Start 가 업적 갱신으로 키를 덮어쓰기 전에 (Awake) 한 번, Load 에서 다시 읽는다
    void Awake()
    {
        ReadAchieve();
    }

    void ReadAchieve()
    {
        achieve.fourthCityIndependence = Get("fourthCityIndependence");
        achieve.economyCount = Get("achieveEconomyCount");
        achieve.continentCount = Get("achieveContinentCount");
        achieve.trainingCount = Get("achieveTrainingCount");
        achieve.training = Get("achieveTraining");
        achieve.promotionCount = Get("achievePromotionCount");
        achieve.promotion = Get("achievePromotion");
        achieve.firstPromotionCount = Get("achieveFirstPromotionCount");
        achieve.firstPromotionFlag = Get("achieveFirstPromotionFlag") == 1;
        achieve.independenceCityCount = Get("achieveIndependenceCityCount");
        achieve.independenceCity = Get("achieveIndependenceCity");
        main.continentAchieve = achieve.continentCount;
    }

    public void Load()
    {
        double now = NowSeconds();
        main.timeNow = now;

        // ---------- 1) 읽기 : 갱신 함수들이 키를 덮어쓰기 전에 모두 읽는다 ----------

        // 자원 : 금은 문자열, 메달은 season2 가 0 이면 예전 형식(int)
        main.gold = ReadDouble("gold");
        main.medal = Get("season2") == 0 ? Get("medal") : ReadDouble("medal");
        main.diamond = Get("diamond");
        // 이제부터 메달은 Main 처럼 문자열로 저장
        PlayerPrefs.SetInt("season2", 1);
        PlayerPrefs.DeleteKey("medal");
        PlayerPrefs.SetString("medal", main.medal.ToString());

        // 병사, 전투 전 병사
        for (int i = 0; i < SOLDIER; i++)
        {
            saw.soldierPop[i] = Get("soldierPop" + i);
            war.popBefore[i] = Get("popBefore" + i);
        }

        // 지역 독립, 인프라
        for (int i = 0; i < REGION; i++)
            map.region[i].independence = Get("independence" + i) == 1;
        for (int i = 0; i < INFRA; i++)
            map.infrastructure[i] = Get("infrastructure" + i) == 1;

        // 병영, 공장, 상점 칸, 프리미엄 버프
        for (int i = 0; i < 3; i++)
        {
            barrackItem[i].count = Get("barrackItemCount" + i);
            factoryItem[i].count = Get("factoryItemCount" + i);
            factoryItem[i].factoryLevel = Get("factoryItemLevel" + i);
            factory[i].waiting = Get("factoryWaiting" + i);
            factory[i].startTrainingTime = Get("factoryStartTrainingTime" + i);
            factoryAdd[i].count = Get("FactoryAddCount" + i);
            heroItem[i].heroCode = Get("heroItemCode" + i, i);
            heroItem[i].soldOut = Get("heroItemSoldOut" + i) == 1;
            premiumItem[i].count = Get("premiumItemCount" + i);
            premiumItem[i].startBuffTime = Get("premiumItemStartBuffTime" + i);
        }

        // 업그레이드
        for (int i = 0; i < iub.Length; i++) iub[i].count = Get("iubCount" + i);
        for (int i = 0; i < itemUpgrade.Length; i++) itemUpgrade[i].count = Get("itemUpgradeCount" + i);
        for (int i = 0; i < systemUpgrade.Length; i++) systemUpgrade[i].count = Get("systemUpgradeCount" + i);

        // 영웅 : 장착 해제가 키와 레벨을 바꾸기 전에 값만 읽어 둔다
        int[] equipCode = new int[4];
        for (int i = 0; i < 4; i++) equipCode[i] = Get("equipHeroCode" + i, -1);
        int[] heroLevel = new int[HERO];
        for (int i = 0; i < HERO; i++) heroLevel[i] = Get("heroLevel" + i);
        heroStore.renewalCount = Get("renewalCount", 3);
        heroStore.renewalStartTime = Get("renewalStartTime");

        ReadAchieve();

        // 스토리, 옵션, 그 밖의 값
        story.storyCount = Get("storyCount");
        option.volume = Get("volume", 1);
        option.facebook = Get("facebook");
        bool reviewed = Get("Review") == 1;
        int space = Get("space");
        bool atWar = Get("warOver") == 1;
        int savedTime = Get("timeNow");

        // ---------- 2) 갱신 : 게임의 함수로 화면과 효과를 맞춘다 ----------

        // 지역 수입, 건설 목록
        main.AutoGoldCalculator_Base();
        main.AutoGoldCalculator_SystemHero();
        build.AddInfrastructure();

        // 우주 단계 (2 는 우주 배경, 1 은 북극 점령 후 연속 생산)
        if (space == 2)
        {
            if (main.space != 2) changeResource.ChangeSpace();
        }
        else
        {
            if (main.space == 2) changeResource.ChangeRebirth();
            main.space = space;
            PlayerPrefs.SetInt("space", space);
        }

        // 공장과 레벨 (무기 공격력, 무기 그림)
        for (int i = 0; i < 3; i++)
        {
            factoryItem[i].UpdateEffect();
            factory[i].count = factoryItem[i].count;
        }
        changeResource.WeaponResource(main.space == 2 ? 9 : 0);

        // 업그레이드 (iub 0 은 병영과 공장의 훈련 시간도 다시 계산)
        foreach (ItemUpgrade item in itemUpgrade) item.UpdateEffect();
        foreach (ItemUpgradeBarracks item in iub) item.UpdateItemEffect();
        foreach (SystemUpgrade item in systemUpgrade) item.UpdateItemEffect();

        // 병영 : 멈추고 꺼 두면 UpdateEffect 가 count > 0 인 병영을 켜고 훈련을 다시 시작
        for (int i = 0; i < 3; i++)
        {
            bar[i].StopTraining();
            barrackItem[i].barracks.SetActive(false);
            barrackItem[i].UpdateEffect();
        }

        // 영웅 : 예전 레벨로 효과를 뺀 뒤 레벨을 바꾸고 다시 장착
        foreach (EquipHero e in equipHero) ClearHeroSlot(e);
        for (int i = 0; i < HERO; i++) heroStore.hero[i].heroLevel = heroLevel[i];
        heroStore.UpdateHeroInfo();
        for (int i = 0; i < 4; i++)
        {
            equipHero[i].heroCode = equipCode[i];
            equipHero[i].UpdateEquipInfo();
        }
        heroStore.UpdateAbilityText();

        // 영웅 상점 : 갱신 타이머는 하나만 돌게 멈춘 뒤 다시 시작
        heroStore.StopAllCoroutines();
        heroStore.UpdateSellingHero();

        // 업적 (대륙 보너스 포함 수입 재계산)
        achieve.UpdateAchieve();
        if (reviewed) achieve.review.SetActive(false);

        // 병사 표시
        for (int i = 0; i < SOLDIER; i++) saw.DisplaySoldier(i);

        // 공장 생산 재개
        ResumeFactories();

        // 전투 재개 : 전투 지역의 대륙을 그린 뒤 전투 중 화면
        ResumeBattle(atWar);
        map.SelectContinent();
        if (atWar)
        {
            main.LeftTime();
            map.SetActiveDuringWarInfo();
            war.duringTheWar.SetActive(true);
        }
        foreach (EquipHero e in equipHero)
        {
            if (atWar && e.heroCode != -1) e.StartWar();
            else e.EndWar();
        }
        if (main.space == 1) war.CheckNorthSouthPole();     // 우주 출발 버튼

        main.DisplaySoldier();
        main.movingArea.DeleteSoldier();
        main.movingArea.SelectSoldier();

        // 꺼져 있던 동안의 수입 (CloudLoad 는 timeNow 를 지금으로 둔다)
        main.AutoGoldCalculator_SystemHero();
        double seconds = now - savedTime;
        if (savedTime > 0 && seconds > 0)
            main.gold += main.autoGold * seconds;
        PlayerPrefs.SetInt("timeNow", (int)now);
        PlayerPrefs.SetString("gold", main.gold.ToString());
        PlayerPrefs.SetInt("diamond", main.diamond);

        // 프리미엄 버프 재개
        ResumePremium();

        // 소리, 공유
        option.StartSettingSound();
        option.FaceBook();

        // 자원 표시, 새 아이템 비용
        main.goldDisplay.text = main.calculator.ChangeNumber(main.gold);
        main.medalDisplay.text = main.calculator.ChangeNumber(main.medal);
        main.diamondDisplay.text = main.diamond.ToString();
        nih.CheckMinCost();
        nih2.CheckMinCost();

        // 새 게임이면 첫 스토리
        if (story.storyCount == 0) story.Story0();

        PlayerPrefs.Save();
        loaded = true;
    }

    /// <summary>
    /// Empties an equip slot. On a reload the hero's bonus is taken back (after CloudLoad the
    /// slots are already empty); at the first start nothing was equipped yet, so only the slot
    /// is cleared.
    /// </summary>
    void ClearHeroSlot(EquipHero e)
    {
        if (loaded)
        {
            e.UpdateUnequipInfo();
            return;
        }
        e.heroCode = -1;
        e.equipHeroImage.enabled = false;
        e.heroSkill.heroCode = -1;
        e.heroSkill.UpdateEquipInfo();
    }

    /// <summary>
    /// Continuous mode once space is above 0, else the timed queue catches up on the time the game
    /// was closed. Each factory's coroutine is stopped first.
    /// </summary>
    void ResumeFactories()
    {
        foreach (Factory f in factory)
        {
            f.StopTrainingWeapon();
            if (main.space > 0)
            {
                f.StartTrainingSpaceWeapon();
            }
            else
            {
                f.ImageSetActiveFalse();
                f.autoImage.SetActive(false);
                f.trainingProgress.gameObject.SetActive(false);
                f.trainingButton.interactable = true;
                if (f.count > 0) f.RestartGameTrainingWeapon();
            }
        }
    }

    /// <summary>
    /// Restores the values War.StartWar saved. Main.Display ends the battle once its time is up.
    /// </summary>
    void ResumeBattle(bool atWar)
    {
        if (!atWar)
        {
            // 진행 중인 전투 없음 : 다시 불러올 때 남은 전투 화면을 닫는다
            war.warOver = 0;
            main.battleTime = 0;
            war.duringTheWar.SetActive(false);
            return;
        }

        war.region = Get("warRegion");
        war.adjustedAttackerRatio = PlayerPrefs.GetFloat("adjustedAttackerRatio", 1f);
        war.constantTimeValue = PlayerPrefs.GetFloat("constantTimeValue", 0f);
        main.startBattleTime = Get("startBattleTime");
        war.warOver = 1;
        war.CalculatePow();
        war.CalculateConstant();

        // 전투 지역의 대륙과 칸 (대륙 7 부터는 8 칸 밀려 있다), 결과창이 regionNumber 를 쓴다
        int r = war.region < 104 ? war.region : war.region + 8;
        map.continent = r / 16;
        map.regionNumber = r % 16;
    }

    /// <summary>
    /// A buff still running from before a reload keeps its coroutine: it goes on with the loaded
    /// count, or ends on its next tick (undoing its effect) when the count is 0.
    /// </summary>
    void ResumePremium()
    {
        foreach (PremiumItem p in premiumItem)
        {
            if (loaded && p.buffImage.activeSelf)
                p.buff = p.count > 0;
            else if (p.count > 0)
                p.RestartSkill();
        }
    }

    /// <summary>
    /// Writes the 1217 values in the order of CloudLoad's newer format into apm.saveData. The
    /// battle values come from the keys War.StartWar saved, because War.Expect overwrites the
    /// fields.
    /// </summary>
    public void CloudSave()
    {
        saveList.Clear();

        for (int i = 0; i < 3; i++)
            Put(barrackItem[i].count, heroItem[i].heroCode, heroItem[i].soldOut, factoryItem[i].count,
                factoryItem[i].factoryLevel, factory[i].waiting, factoryAdd[i].count);
        for (int i = 0; i < 4; i++) Put(equipHero[i].heroCode);
        for (int i = 0; i < 2; i++) Put(iub[i].count);
        for (int i = 0; i < 13; i++) Put(itemUpgrade[i].count);
        for (int i = 0; i < 8; i++) Put(systemUpgrade[i].count);
        for (int i = 0; i < HERO; i++) Put(heroStore.hero[i].heroLevel);
        for (int i = 0; i < SOLDIER; i++) Put(saw.soldierPop[i], Get("popBefore" + i));
        for (int i = 0; i < REGION; i++) Put(map.region[i].independence);
        for (int i = 0; i < INFRA; i++) Put(map.infrastructure[i]);

        Put(achieve.fourthCityIndependence, achieve.economyCount, achieve.continentCount,
            achieve.trainingCount, achieve.training, achieve.promotionCount, achieve.promotion,
            achieve.firstPromotionCount, achieve.firstPromotionFlag, heroStore.renewalCount,
            achieve.independenceCityCount, achieve.independenceCity);
        Put(PlayerPrefs.GetFloat("adjustedAttackerRatio", 0f), Get("warRegion"),
            PlayerPrefs.GetFloat("constantTimeValue", 0f), war.warOver);
        Put(main.gold, main.medal, main.diamond, story.storyCount, option.facebook, main.space);

        apm.saveData = string.Join(" ", saveList.ToArray());
        Debug.Log("CloudSave : " + saveList.Count + " values");
    }

    // bool 은 1/0, 나머지는 ToString (CloudLoad 의 Parse 와 같은 형식)
    void Put(params object[] values)
    {
        foreach (object v in values)
            saveList.Add(v is bool ? ((bool)v ? "1" : "0") : v.ToString());
    }

    static int Get(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    static double ReadDouble(string key)
    {
        double value;
        return double.TryParse(PlayerPrefs.GetString(key, "0"), out value) ? value : 0;
    }

    // 2016-05-01 09:00 부터의 초 (Main 과 같은 기준)
    static double NowSeconds()
    {
        TimeSpan ts = UnbiasedTime.Instance.Now() - new DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind);
        return ts.TotalSeconds;
    }
}
