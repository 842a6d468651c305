// 호스트: Unity 씬이 가질 오브젝트를 코드로 만든다. 스크립트 하나에 GameObject 하나,
// 필드는 타입으로 연결하고, 인스펙터 값은 아래 표시된 블록의 짧은 공식으로 채운다.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build creates every script object, wires its public fields, fills placeholder data and only then
/// lets the engine run Awake. Get, All and Find look up the created objects afterwards.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Number of objects made per script type; a type that is not listed gets one. With more than
    /// one, objects are named Type#0, Type#1 and so on, which is the form Find parses.
    /// </summary>
    static readonly Dictionary<Type, int> counts = new Dictionary<Type, int>
    {
        { typeof(Barracks), 3 }, { typeof(BarrackItem), 3 }, { typeof(Factory), 3 }, { typeof(FactoryItem), 3 },
        { typeof(FactoryAdd), 3 }, { typeof(PremiumItem), 3 }, { typeof(HeroItem), 3 }, { typeof(ItemUpgradeBarracks), 2 },
        { typeof(Infrastructure), 4 }, { typeof(EquipHero), 4 }, { typeof(HeroSkill), 4 }, { typeof(SystemUpgrade), 8 },
        { typeof(ItemUpgrade), 13 }, { typeof(WarButton), 16 }, { typeof(ContinentToggle), 14 }, { typeof(OwnHero), 25 },
        { typeof(Purchase), 4 }, { typeof(SoldierMoving), 3 },
    };

    // 스크립트의 오브젝트를 가리키는 GameObject 필드
    static readonly Dictionary<string, Type> objectFields = new Dictionary<string, Type>
    {
        { "BarrackItem.barracks", typeof(Barracks) }, { "FactoryItem.factory", typeof(Factory) },
        { "Build.infrastructure", typeof(Infrastructure) }, { "HeroStore.slot", typeof(HeroItem) },
        { "MovingArea.soldier", typeof(SoldierMoving) },
    };

    /// <summary>
    /// Null until Build runs, so Get, All and Find need Build first. Each list holds the objects of
    /// one type in creation order.
    /// </summary>
    static Dictionary<Type, List<MonoBehaviour>> scripts;

    /// <summary>
    /// Throws KeyNotFoundException for a type with no objects and ArgumentOutOfRangeException when
    /// n is not below that type's count.
    /// </summary>
    public static T Get<T>(int n = 0) where T : MonoBehaviour { return (T)scripts[typeof(T)][n]; }
    public static IEnumerable<T> All<T>() where T : MonoBehaviour { return scripts[typeof(T)].Cast<T>(); }

    /// <summary>"Type" 또는 "Type#n"으로 스크립트 오브젝트를 찾는다.</summary>
    public static MonoBehaviour Find(string name)
    {
        string[] parts = name.Split('#');
        // Matches the short type name only. An unknown name or an index past the count gives null:
        // OwnHero#24 is the last of 25, so OwnHero#25 is null. A non-numeric index makes int.Parse
        // throw FormatException.
        List<MonoBehaviour> list = scripts.FirstOrDefault(kv => kv.Key.Name == parts[0]).Value;
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        return list != null && n < list.Count ? list[n] : null;
    }

    /// <summary>화면 터치 한 번: 화면 전체의 터치 영역이 누를 때 Main.CheckFinger를 부른다.</summary>
    public static void Tap()
    {
        // The touch is added before CheckFinger so the check can see it. It stays until the end of
        // the next frame, when Engine.Frame clears Input.
        Input.AddTouch();
        Get<Main>().CheckFinger();
    }

    public static void Build(string prefsPath = null, string server = null)
    {
        Link.serverAddress = server ?? "http://127.0.0.1:8080/";
        // NewScene marks earlier objects destroyed, reopens PlayerPrefs and sets the loading flag,
        // so the AddComponent calls below do not run Awake yet.
        Engine.NewScene(prefsPath);

        // LanguageMng가 먼저(스크립트 실행 순서), SaveLoadRebirth가 마지막(다른 Start 뒤에 불러온다).
        Type[] types = typeof(Main).Assembly.GetTypes().Append(typeof(PlacementExample))
            .Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.IsGenericType)
            .OrderBy(t => t == typeof(LanguageMng) ? 0 : t == typeof(SaveLoadRebirth) ? 2 : 1).ThenBy(t => t.Name, StringComparer.Ordinal)
            .ToArray();
        scripts = new Dictionary<Type, List<MonoBehaviour>>();
        // Objects are created in the sorted order, and the engine calls Awake, Start and Update in
        // creation order, so this order is the script execution order. The ordinal name sort keeps
        // it the same on every run.
        foreach (Type t in types)
        {
            // For example, WarButton gets 16 objects named WarButton#0 to WarButton#15, while a
            // type with a count of 1 keeps its plain name.
            int count = counts.TryGetValue(t, out int c) ? c : 1;
            scripts[t] = Enumerable.Range(0, count)
                .Select(n => (MonoBehaviour)new GameObject(count > 1 ? t.Name + "#" + n : t.Name).AddComponent(t)).ToList();
        }
        // Added before wiring and before EndScene, so these components already exist when Awake
        // runs.
        foreach (Change_Text ct in All<Change_Text>()) ct.gameObject.AddComponent<Text>();
        foreach (SoldierMoving sm in All<SoldierMoving>()) sm.gameObject.AddComponent<Animator>();
        // Turned off before EndScene, so their Awake runs only when something activates them
        // later.
        Get<Tutorial>().gameObject.SetActive(false);
        Get<PermissionPopup>().gameObject.SetActive(false);   // Show가 켜는 대화상자

        // Runs only after every object exists, so a field can point at any script. n is the
        // owner's index in its own type list, which Pick uses.
        foreach (List<MonoBehaviour> list in scripts.Values)
            for (int n = 0; n < list.Count; n++)
                foreach (FieldInfo f in Serialized(list[n].GetType()))
                    f.SetValue(list[n], Wire(list[n], n, f));

        // 오버레이의 패널: 오버레이를 켜는 곳마다 보이는 패널 (나머지는 빈 오브젝트), 처음부터 열린 격자
        Story story = Get<Story>(); Tutorial tutorial = Get<Tutorial>(); SoldierAndWeapon saw = Get<SoldierAndWeapon>(); Build build = Get<Build>();
        // CopyTo fills the first six slots of the existing etcObject array. Blank leaves a null
        // array empty, so this relies on the field's own initializer giving at least six slots;
        // otherwise it throws.
        new[] { Get<Main>().exit, story.story_obj, story.season2Story, tutorial.tutorial, tutorial.tutorial1,
            Get<androidPluginManager>().untouchable.gameObject }.CopyTo(Get<ETCCanvas>().etcObject, 0);
        // GameObject fields made by Blank start inactive, so these grids have to be turned on
        // here.
        foreach (GameObject grid in new[] { saw.soldierGrid, saw.weaponGrid, build.buildingGrid, build.infraGrid }) grid.SetActive(true);

        // Runs after wiring so the index fields are not overwritten, and before Placeholders,
        // which reads ItemUpgrade.itemNumber.
        SetIndexes();
        Placeholders();
        // Last step: EndScene clears the loading flag and runs Awake for active objects, so Awake
        // sees every wired field and placeholder value.
        Engine.EndScene();
    }

    static IEnumerable<FieldInfo> Serialized(Type t)
    {
        // Only public, non-readonly instance fields without NonSerialized are wired and blanked.
        // Private fields keep whatever their initializers set.
        return t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized && !f.IsInitOnly);
    }

    static bool IsScript(Type t) { return scripts.ContainsKey(t); }

    static object Wire(MonoBehaviour owner, int n, FieldInfo f)
    {
        Type t = f.FieldType;
        object value = f.GetValue(owner);
        string key = owner.GetType().Name + "." + f.Name;
        // Fields named in objectFields, and any field called etcCanvas, receive the GameObjects of
        // a script type rather than the scripts. The assignment inside the condition is never
        // null; it only sets target for etcCanvas.
        if (objectFields.TryGetValue(key, out Type target) || f.Name == "etcCanvas" && (target = typeof(ETCCanvas)) != null)
        {
            List<GameObject> objs = scripts[target].Select(s => s.gameObject).ToList();
            // An array field receives all of those objects; a single field receives one, chosen by
            // Pick.
            return t.IsArray ? objs.ToArray() : Pick(objs, scripts[owner.GetType()].Count, n);
        }
        if (IsScript(t)) return Pick(scripts[t], scripts[owner.GetType()].Count, n);
        // A Transform field gets the owner's own transform.
        if (t == typeof(Transform)) return owner.transform;
        if (t.IsArray && IsScript(t.GetElementType()))
        {
            // 자기 타입의 배열은 나머지 오브젝트를 받는다 (HeroSkill.heroSkillScp).
            List<MonoBehaviour> objs = scripts[t.GetElementType()].Where(s => s != owner).ToList();
            // For HeroSkill#1 the list is #0, #2 and #3, so the array has three elements. For an
            // array of another type, the owner is not in the list and every object is kept.
            Array a = Array.CreateInstance(t.GetElementType(), objs.Count);
            for (int i = 0; i < objs.Count; i++) a.SetValue(objs[i], i);
            return a;
        }
        // A generic field whose first type argument is a script is treated as a list. A new list
        // holding every object of that type replaces any initialized value.
        if (t.IsGenericType && IsScript(t.GetGenericArguments()[0]))
        {
            IList l = (IList)Activator.CreateInstance(t);
            foreach (MonoBehaviour s in scripts[t.GetGenericArguments()[0]]) l.Add(s);
            return l;
        }
        // Everything else gets a serializer-like default, with references on so UI and asset
        // fields receive fresh objects.
        return Blank(t, value, key, true);
    }

    /// <summary>
    /// With equal counts above one, objects pair up by index, so BarrackItem#1.barracks gets
    /// Barracks#1. Otherwise the first object is used; for example, a lone owner pointing at a
    /// three-object type gets #0.
    /// </summary>
    static T Pick<T>(List<T> objs, int ownerCount, int n) { return objs.Count == ownerCount && objs.Count > 1 ? objs[n] : objs[0]; }

    /// <summary>직렬화기가 주는 값: UI와 에셋은 빈 새 오브젝트, 직렬화 클래스는 인스턴스, 리스트는 빈 리스트.</summary>
    static object Blank(Type t, object value, string name, bool references)
    {
        // An existing array keeps its length, and each element is blanked under an indexed name
        // such as Owner.field[0]. A null array becomes empty, so array length comes only from the
        // field's initializer.
        if (t.IsArray)
        {
            Array a = (Array)value ?? Array.CreateInstance(t.GetElementType(), 0);
            for (int i = 0; i < a.Length; i++) a.SetValue(Blank(t.GetElementType(), a.GetValue(i), name + "[" + i + "]", references), i);
            return a;
        }
        // A reference already set by an initializer is kept as is. Strings and serializable
        // classes go on to the checks below instead.
        if (value != null && !t.IsValueType && t != typeof(string) && !t.IsSerializable) return value;
        if (t == typeof(string)) return value ?? "";
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return value ?? Activator.CreateInstance(t);
        if (typeof(UnityEngine.Object).IsAssignableFrom(t))
        {
            // Inside serializable classes references is false, so Unity object fields stay as they
            // were set.
            if (!references) return value;
            // New GameObject fields start inactive.
            if (t == typeof(GameObject)) { GameObject go = new GameObject(name); go.SetActive(false); return go; }
            // A component field gets its own new, active GameObject named by the field path, such
            // as ItemUpgrade.purchasedButton10.
            if (typeof(Component).IsAssignableFrom(t)) return new GameObject(name).AddComponent(t);
            return Activator.CreateInstance(t);
        }
        // Serializable classes from the game assembly are created if null, and their fields are
        // blanked recursively with references off. Value types, including structs, are returned
        // unchanged.
        if (t.IsClass && t.IsSerializable && t.Assembly == typeof(Main).Assembly)
        {
            value = value ?? Activator.CreateInstance(t);
            foreach (FieldInfo f in Serialized(t)) f.SetValue(value, Blank(f.FieldType, f.GetValue(value), name + "." + f.Name, false));
        }
        return value;
    }

    static void SetIndexes()
    {
        // Any type with an itemNumber, barrackType or factoryNumber field gets the object's index
        // in its own list, so object #2 stores 2. Types without the field are skipped by the null
        // check.
        foreach (List<MonoBehaviour> list in scripts.Values)
            for (int n = 0; n < list.Count; n++)
                foreach (string field in new[] { "itemNumber", "barrackType", "factoryNumber" })
                    list[n].GetType().GetField(field)?.SetValue(list[n], n);
        int i = 0;
        // WarButton regions run from 0 to 15 in creation order.
        foreach (WarButton w in All<WarButton>()) w.region = i++;
        i = 0;
        foreach (ContinentToggle c in All<ContinentToggle>())
        {
            c.continent = i;
            // mapContinentToggle must already have a slot for each of the 14 ContinentToggle
            // objects.
            Get<ChangeResource>().mapContinentToggle[i++] = c.continentToggle;   // 대륙마다 토글 하나
        }
        i = 0;
        foreach (OwnHero o in All<OwnHero>()) o.heroCode = i++;
        // Every EquipHero starts with heroCode -1, while OwnHero codes run from 0 to 24.
        foreach (EquipHero e in All<EquipHero>()) e.heroCode = -1;
    }

    // ===== 자리표시 인스펙터 값 (코드가 읽기만 하는 값; 짧은 공식으로 만든 자리표시 데이터) =====
    static double[] Table(int size, double first, double ratio) { return Enumerable.Range(0, size).Select(k => first * Math.Pow(ratio, k)).ToArray(); }

    /// <summary>
    /// Table(size, first, ratio) returns a geometric series; for example, Table(4, 50, 1.5) gives
    /// 50, 75, 112.5 and 168.75.
    /// </summary>
    static void Placeholders()
    {
        Map map = Get<Map>();
        map.country = Enumerable.Range(0, 62).Select(i => new Country { countryName = "Space " + i }).ToArray();
        // Region i has economy 10 * 1.5^i and enemyDefensivePow 20 * (i+1)^1.5 * 1.05^i. For i = 3
        // these are 33.75 and about 185.2.
        map.region = Enumerable.Range(0, 216).Select(i => new Region
        {
            regionName = "Sector " + i, economy = 10 * Math.Pow(1.5, i), enemyDefensivePow = 20 * Math.Pow(i + 1, 1.5) * Math.Pow(1.05, i),
        }).ToArray();
        // One infrastructure cost per region, so the same 216 entries.
        map.infraCost = Table(216, 50, 1.5);

        // 두 계수가 모두 양수가 되는 전투 상수
        War war = Get<War>();
        war.pow = 20; war.def = 2; war.accuracy = 0.05; war.attackSpeed = 0.5; war.stamina = 10;
        SoldierAndWeapon saw = Get<SoldierAndWeapon>();
        // Writes into the existing soldierPow array, which therefore needs at least 21 slots; the
        // values are 10, 20, ..., 210.
        for (int i = 0; i < 21; i++) saw.soldierPow[i] = 10 * (i + 1);

        // Factory n and FactoryItem n get the same weapon type, so each pair matches.
        int[] weaponTypes = { 14, 18, 20 };
        for (int n = 0; n < 3; n++)
        {
            Barracks bar = Get<Barracks>(n);
            bar.baseTrainingPoint = 1.5f; bar.baseRate = 0.0025f;
            bar.gradeSprite = Enumerable.Range(0, 4).Select(_ => new Sprite()).ToArray();
            BarrackItem bi = Get<BarrackItem>(n);
            // cost has maxCount entries and doubles at each step; for BarrackItem#1 it is 40, 80,
            // 160 and so on.
            bi.maxCount = 10; bi.cost = Table(10, 20 * (n + 1), 2);
            Factory f = Get<Factory>(n);
            f.trainingTime = 3; f.cost = 30 * (n + 1); f.weaponType = weaponTypes[n];
            FactoryItem fi = Get<FactoryItem>(n);
            fi.cost = new double[] { 100 * (n + 1), 5, 10 }; fi.factoryType = weaponTypes[n]; fi.basePow = 100 * (n + 1);
            fi.count1_Id = 135; fi.count2_Id = 136;
            FactoryAdd fa = Get<FactoryAdd>(n);
            // Again the cost table length equals maxCount, here 70.
            fa.maxCount = 70; fa.cost = Table(70, 200, 1.3);
            PremiumItem p = Get<PremiumItem>(n);
            p.buffTime = 20; p.cost = 5;
        }
        foreach (ItemUpgrade iu in All<ItemUpgrade>())
        {
            // Uses itemNumber from SetIndexes, so ItemUpgrade#2 costs start at 30 and rise 10% per
            // level. Items 5 and 6 get the smaller per-level effect.
            iu.maxCount = 100; iu.cost = Table(100, 10 * (iu.itemNumber + 1), 1.1);
            iu.effectPerLevel = iu.itemNumber == 5 || iu.itemNumber == 6 ? 0.002 : 0.01;
            iu.purchasedButton10.gameObject.SetActive(false); iu.purchasedButton20.gameObject.SetActive(false);
        }
        foreach (ItemUpgradeBarracks iub in All<ItemUpgradeBarracks>())
        {
            iub.maxCount = 100; iub.cost = Table(100, 20, 1.1); iub.effectPerLevel = 0.005f;
            iub.purchasedButton10.gameObject.SetActive(false); iub.purchasedButton20.gameObject.SetActive(false);
        }
        foreach (SystemUpgrade su in All<SystemUpgrade>())
        {
            su.maxCount = 10; su.cost = Table(10, 5, 1.5);
            // Eleven values for levels 0 to 10 (maxCount is 10): 1.0, 1.1, ..., 2.0.
            su.effect = Enumerable.Range(0, 11).Select(k => 1 + 0.1f * k).ToArray();
        }

        // 영웅 25명: 능력 코드는 HeroStore.ChangeAbilityName의 이름 순서(0 공격, 1 훈련, 2 치유, 3 경제)
        int[][] abilities =
        {
            new[] { 1 }, new[] { 1, 3 }, new[] { 0 }, new[] { 0, 1 }, new[] { 3 }, new[] { 1, 3 }, new[] { 1, 3 }, new[] { 0, 3 },
            new[] { 1, 3 }, new[] { 2 }, new[] { 0 }, new[] { 1, 3 }, new[] { 1, 3 }, new[] { 1 }, new[] { 3 }, new[] { 0, 3 }, new[] { 0 },
        };
        HeroStore hs = Get<HeroStore>();
        hs.hero = Enumerable.Range(0, 25).Select(i =>
        {
            // Heroes 17 to 24 all get codes {0, 3}. The same array serves as heroAbilityCode and
            // heroAbilityDataType, and heroAbility holds one zero per code.
            int[] code = i < 17 ? abilities[i] : new[] { 0, 3 };
            // Grades: heroes 0-5 are grade 0, 6-10 grade 1, 11-18 grade 2 and 19-24 grade 3.
            // skillCode cycles from 0 to 10, matching the 11 heroSkillString entries.
            return new Hero
            {
                heroName = "Hero " + i, heroCode = i, heroGrade = i < 6 ? 0 : i < 11 ? 1 : i < 19 ? 2 : 3, skillCode = i % 11,
                heroAbilityCode = code, heroAbilityDataType = code, heroAbility = new double[code.Length],
                heroAbilityName = code.Select(c => "Ability " + c).ToArray(),
                skillCoolTime = Enumerable.Range(0, 21).Select(k => 10f).ToArray(),
                buffTime = Enumerable.Range(0, 21).Select(k => 5f + k).ToArray(),
            };
        }).ToArray();
        // Four price tables, g = 0 to 3, the same range as heroGrade. Each has 20 steps rising
        // 20%; for example, diaPrice for g = 1 starts at 2.
        hs.heroCost = Enumerable.Range(0, 4).Select(g => new HeroCost
        {
            diaPrice = Table(20, 1 + g, 1.2), medalPrice = Table(20, 10 * (g + 1), 1.2),
        }).ToArray();
        // One entry per ability code 0 to 3, each with 21 values: 1.0, 1.05, ..., 2.0.
        hs.heroAbility = Enumerable.Range(0, 4).Select(c => new HeroAbility
        {
            abilityData = Enumerable.Range(0, 21).Select(k => 1 + 0.05 * k).ToArray(),
        }).ToArray();
        hs.heroSkillString = Enumerable.Range(0, 11).Select(s => new HeroSkillString { skillName = "Skill " + s, skillDescription = "" }).ToArray();

        Achieve a = Get<Achieve>();
        // Thresholds grow geometrically: economyAchieve runs 10, 100, ..., 10^10, and
        // trainingAchieve runs 10, 50, 250, ... up to 781250, which the int casts hold exactly.
        a.economyAchieve = Table(10, 10, 10); a.economyReward = Enumerable.Range(1, 10).ToArray();
        a.trainingAchieve = Table(8, 10, 5).Select(v => (int)v).ToArray(); a.trainingReward = Enumerable.Range(1, 8).ToArray();
        a.promotionAchieve = Table(8, 5, 5).Select(v => (int)v).ToArray(); a.promotionReward = Enumerable.Range(1, 8).ToArray();
        a.firstPromotionAchieve = Enumerable.Range(1, 14).ToArray(); a.firstPromotionReward = Enumerable.Range(1, 14).ToArray();
        a.independenceCityAchieve = Table(9, 2, 2).Select(v => (int)v).ToArray(); a.independenceCityReward = Enumerable.Range(1, 9).ToArray();
        a.fourthCityIndependenceReward = Table(6, 1000, 10);

        Get<Story>().Season2Text = Enumerable.Range(1, 5).Select(k => "Season 2 - " + k).ToArray();
        // Four null strings each.
        Get<Tutorial>().tutorial1String = new string[4];
        Get<Tutorial>().tutorial2String = new string[4];
        PermissionTest pt = Get<PermissionTest>();
        pt.permission = "android.permission.READ_PHONE_STATE";
        pt.permissions = new[] { "android.permission.READ_PHONE_STATE", "android.permission.WRITE_EXTERNAL_STORAGE" };
        pt.needPermissions = new[] { "android.permission.READ_PHONE_STATE" };
        string[] products = { "erbaisi", "sanqian", "babai", "liushi" };
        // Product ids go to Purchase#0 to Purchase#3 in this order.
        for (int n = 0; n < 4; n++) Get<Purchase>(n).productId = products[n];
        Get<Change_Text>().Id = 20;
        Get<ChangeTextFont>().texts = new[] { new GameObject("ChangeTextFont.texts[0]").AddComponent<Text>() };
    }
    // ===== 자리표시 끝 =====
}
