// The start: does Unity's part for the game's scripts. It builds the objects a stage scene holds,
// with their serialized values set as the inspector would, runs frames through the stand-in
// engine's loop and presses what a player's buttons would. The game's own logic stays in src/.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per frame that Main and Shoot pass to StandInEngine.Frame; 1/30 matches
    /// StandInEngine.Run's default step, so both count 30 frames per simulated second.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// It starts inactive, so a panel or star stays off until game code turns it on, and PrintEnd
    /// counts only what the game switched on.
    /// </summary>
    public static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>
    /// IntSaver and BoolSaver keep their fields private; Unity's serializer sets them by reflection.
    /// </summary>
    public static T Saver<T>(string saveName, object deafaultValue)
    {
        // T has to be a value type: the default is boxed here, so both SetValue calls change that
        // one box and the cast returns it; for a class, default(T) is null and SetValue throws.
        object saver = default(T);
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // The names must equal the declared field names; GetField returns null for any other name,
        // and the SetValue call then throws NullReferenceException.
        typeof(T).GetField("SaveName", flags).SetValue(saver, saveName);
        typeof(T).GetField("DeafaultValue", flags).SetValue(saver, deafaultValue);
        return (T)saver;
    }

    /// <summary>A unit on the lane at x, with its waist one unit up.</summary>
    public static T Unit<T>(string name, float x, float hp, bool isPlayer) where T : DestroyableUnit, new()
    {
        T unit = Make<T>(name);
        // DestroyableUnit reads these cached references (BeAttacked checks myObj.activeSelf, for
        // example), so they are set before the unit is used.
        unit.myTrf = unit.transform;
        unit.myObj = unit.gameObject;
        unit.myTrf.position = new Vector3(x, 0, 0);
        // BeAttacked shows damage numbers at the waist, and Shoot launches projectiles from it.
        unit.waistTrf = new GameObject(name + " waist").transform;
        unit.waistTrf.SetParent(unit.myTrf);
        // This is set after SetParent because SetParent keeps the world position; set first, the
        // waist of a unit at x 20 would stay at world (0, 1, 0), which is local (-20, 1, 0).
        unit.waistTrf.localPosition = new Vector3(0, 1, 0);
        unit.attackedableRadius = 1;
        unit.maxHP = hp;
        unit.nowHP = hp;
        unit.isPlayerUnit = isPlayer;
        return unit;
    }

    static Image[] Images(string name, int count)
    {
        Image[] images = new Image[count];
        // Names count from 1, so Images("RateStar", 3) makes RateStar1, RateStar2 and RateStar3.
        for (int i = 0; i < count; i++) images[i] = Make<Image>(name + (i + 1));
        return images;
    }

    /// <summary>The managers a stage scene holds.</summary>
    public static void BuildScene()
    {
        Camera camera = Make<Camera>("Main Camera");
        camera.transform.position = new Vector3(20, 0, -10);
        camera.orthographicSize = 15;
        RectTransform canvas = Make<RectTransform>("Canvas");
        canvas.sizeDelta = new Vector2(1920, 1080);

        SoundManager sound = Make<SoundManager>("SoundManager");
        sound.EffectAudioSource = Make<AudioSource>("EffectAudioSource");
        sound.BGMAudioSource = Make<AudioSource>("BGMAudioSource");
        // GetFields lists public fields only, and each one of type OneShotSound gets a sound whose
        // clip is named after the field, so those fields hold a sound before anything plays them.
        foreach (FieldInfo soundField in typeof(SoundManager).GetFields())
        {
            if (soundField.FieldType == typeof(OneShotSound))
                soundField.SetValue(sound, new OneShotSound { clip = new AudioClip { name = soundField.Name } });
        }
        sound.bgmOnOffSaver = Saver<BoolSaver>("BgmOn", true);
        sound.effectOnOffSaver = Saver<BoolSaver>("EffectOn", true);

        Make<ValueManager>("ValueManager").lastClearStageNumberSaver = Saver<IntSaver>("LastClearStage", 0);

        GameControllUIPanel ui = Make<GameControllUIPanel>("GameControllUIPanel");
        ui.myPowerInformations = new PowerInformations { NexusHpBalance = new NexusStatus { Level1Hp = 500, HpGrowthRate = 0.1f } };
        ui.controllerPanel = Hidden("ControllerPanel");
        ui.genCardLockCover = Hidden("GenCardLockCover");
        ui.settingPanel = Hidden("SettingPanel");
        ui.unitCardCoolTimeImages = Images("CardCoolTime", 4);
        ui.curtainImage = Make<Image>("Curtain");
        ui.rateStarImages = Images("RateStar", 3);
        RectTransform fontPoolTrf = Make<RectTransform>("DamageFontPool");
        ui.damageFontPoolManager = fontPoolTrf.gameObject.AddComponent<DamageFontPoolManager>();
        ui.damageFontPoolManager.myTrf = fontPoolTrf;
        ui.damageFontPoolManager.poolList = new List<DamageFont>();
        // This is the template damage number for the pool; it starts inactive and is wired to the
        // canvas and the pool before it becomes poolObject.
        DamageFont font = Make<RectTransform>("DamageFont").gameObject.AddComponent<DamageFont>();
        font.myTrf = (RectTransform)font.transform;
        font.myObj = font.gameObject;
        font.myText = font.gameObject.AddComponent<Text>();
        font.myCanvas = canvas;
        font.myPoolManager = ui.damageFontPoolManager;
        font.myObj.SetActive(false);
        ui.damageFontPoolManager.poolObject = font;

        FiledObjectManager field = Make<FiledObjectManager>("FiledObjectManager");
        field.myGenArea = Make<GenArea>("GenArea");
        field.PlayerDestroyableUnitsInfo = new DestroyableUnitsInfo { DestroyableUnitList = new List<DestroyableUnit>() };
        field.EnemyDestroyableUnitsInfo = new DestroyableUnitsInfo { DestroyableUnitList = new List<DestroyableUnit>() };
        field.myPriceBalanceInfo = new UpgradeLevelInformation { NexusUpgradePriceBalance = new LvUpPrice { Level1Price = 300, PriceGrowthRate = 0.1f } };
        field.NexusLevel = Saver<IntSaver>("NexusLevel", 0);
        // Three player Nexus levels wait inactive at x -10 with 0 HP; AINexus.SetLevel takes maxHP
        // from levelToHP, and DoGen brings one onto the field at that full HP.
        field.levelNexuses = new AINexus[3];
        for (int i = 0; i < field.levelNexuses.Length; i++)
        {
            field.levelNexuses[i] = Unit<AINexus>("Player Nexus Lv" + i, -10, 0, true);
            field.levelNexuses[i].myObj.SetActive(false);
        }
        field.playerNexusHpBar = Make<HPBar>("PlayerNexusHpBar");
        field.enemyNexusHpBar = Make<HPBar>("EnemyNexusHpBar");

        GameManager game = Make<GameManager>("GameManager");
        game.loopStartStage = 6;
        game.loopEndStage = 46;
        game.loopStageLevels = new[] { 0, 1, 2 };
        game.stageEndPanel = Make<StageEndPanel>("StageEndPanel");
        game.stageEndPanel.winPanel = Hidden("WinPanel");
        game.stageEndPanel.losePanel = Hidden("LosePanel");
        game.stageEndPanel.stars = new[] { Hidden("Star1"), Hidden("Star2"), Hidden("Star3") };
        game.inGameInfos = new InGameInfos();
        // Main passes waitTime and OriginTimer to StandInEngine.Run as seconds, so waitTime 2
        // gives ceil(2 × 30 − 0.001) = 60 frames.
        game.waitTime = 2;
        game.OriginTimer = 60;
        game.TutorialTimer = 120;

        ParticlePoolManager particles = Make<ParticlePoolManager>("ParticlePool");
        particles.poolList = new List<ParticleObject>();
        // ParticlePoolManager.PopObject clones this template; the clone keeps the inactive state
        // and the myPoolManager reference, so each particle goes back to this pool.
        particles.poolObject = Make<ParticleObject>("Particle");
        particles.poolObject.myPoolManager = particles;
        particles.poolObject.gameObject.SetActive(false);
        ProjectTilePoolManager projectiles = Make<ProjectTilePoolManager>("ProjectTilePool");
        projectiles.poolList = new List<Projecttile>();
        projectiles.ObstacleObject = Make<Projecttile>("Projecttile");
        projectiles.ObstacleObject.myPoolManager = projectiles;
        projectiles.ObstacleObject.originScale = Vector3.one;
        projectiles.ObstacleObject.singleAttackInfo = new SingleAttackInfo { myParticlePool = particles };
        projectiles.ObstacleObject.splashAttackInfo = new SplashAttackInfo { Area = 5, myParticlePool = particles };
        projectiles.ObstacleObject.gameObject.SetActive(false);
    }

    /// <summary>Fires one projectile from the shooter at the target and runs frames until it lands.</summary>
    public static void Shoot(AIUnit shooter, DestroyableUnit target, DamageType damageType, float power)
    {
        // FindObjectOfType finds only a pool on an active GameObject, and BuildScene leaves the
        // projectile pool active.
        Projecttile projectile = UnityEngine.Object.FindObjectOfType<ProjectTilePoolManager>().PopObject();
        projectile.myDamageType = damageType;
        projectile.SetPower(power);
        projectile.ActiveObject(shooter.waistTrf.position);
        // Shoot returns only once the projectile's GameObject is inactive again.
        projectile.ShootToTarget(target, 15, shooter);
        while (projectile.myObj.activeSelf) StandInEngine.Frame(FrameTime);
    }

    public static void Main()
    {
        BuildScene();
        // The first frame runs Awake and Start for everything BuildScene made, because components
        // added here wait for a frame before Awake runs.
        StandInEngine.Frame(FrameTime);
        GameManager game = GameManager.GetInstance;
        FiledObjectManager field = FiledObjectManager.GetInstance;
        DamageFontPoolManager fontPool = GameControllUIPanel.GetInstance.damageFontPoolManager;
        List<DamageFont> fonts = new List<DamageFont>();
        // Main keeps these four references to print the ones showing after each shot; pushing them
        // back lets the pool hand them out again.
        for (int i = 0; i < 4; i++) fonts.Add(fontPool.PopObject());
        fonts.ForEach(fontPool.PushObject);

        Console.WriteLine("saved last clear " + ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
        Console.WriteLine("-- stage button 1");
        game.StageSceneLoad(1);
        StandInEngine.Frame(FrameTime);
        // Main checks the loaded scene name after one frame and throws if stage button 1 did not
        // load stage001.
        if (StandInEngine.LoadedScene != "stage001") throw new Exception("stage001 did not load");
        Console.WriteLine("player Nexus HP " + field.PlayerDestroyableUnitsInfo.Nexus.nowHP + ", timer " + game.inGameInfos.nowTimeValue.ToString("0.0")
            + ", controller panel " + GameControllUIPanel.GetInstance.controllerPanel.activeSelf + ", cards locked " + GameControllUIPanel.GetInstance.genCardLockCover.activeSelf);

        // The enemy Nexus sits at x 40 with 500 HP; DoGen(false) sets nowHP to that 500, activates
        // it and makes it EnemyDestroyableUnitsInfo.Nexus. It is not added with
        // AddDestroyableUnit, so the loop falls back to it when GetNearestUnit finds nothing.
        AINexus enemyNexus = Unit<AINexus>("Enemy Nexus", 40, 500, false);
        enemyNexus.DoGen(false);
        DestroyableUnit[] enemies = { Unit<AIUnit>("Enemy unit A", 20, 200, false), Unit<AIUnit>("Enemy unit B", 23, 100, false), enemyNexus };
        field.EnemyDestroyableUnitsInfo.AddDestroyableUnit(enemies[0]);
        field.EnemyDestroyableUnitsInfo.AddDestroyableUnit(enemies[1]);
        AIUnit hero = Unit<AIUnit>("Player unit", 0, 100, true);
        field.PlayerDestroyableUnitsInfo.AddDestroyableUnit(hero);
        // The detector shares the hero's transform, so it measures from the hero at x 0.
        Detector detector = hero.gameObject.AddComponent<Detector>();
        detector.myTrf = hero.myTrf;
        detector.SeekArea = 50;

        // The loop ends when the enemy Nexus's GameObject turns inactive, which
        // AINexus.BeforeDestroy does once BeAttacked takes its HP to 0 or below; shot 0 is Single,
        // shot 1 is Splash, and so on.
        for (int shot = 0; enemyNexus.myObj.activeSelf; shot++)
        {
            DestroyableUnit target = field.EnemyDestroyableUnitsInfo.GetNearestUnit(detector, 0);
            if (target == null) target = enemyNexus;
            DamageType damageType = shot % 2 == 0 ? DamageType.Single : DamageType.Splash;
            Console.WriteLine("-- " + damageType + " shot at " + target.name);
            Shoot(hero, target, damageType, 150);
            foreach (DamageFont font in fonts)
            {
                if (font.myObj.activeSelf) Console.WriteLine("damage number " + font.myText.text + " at canvas x " + font.myTrf.anchoredPosition.x.ToString("0"));
            }
            foreach (DestroyableUnit enemy in enemies) Console.WriteLine(enemy.name + " HP " + enemy.nowHP);
        }
        Console.WriteLine("saved last clear " + ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
        // Running waitTime seconds before PrintEnd lets whatever GameManager does after its
        // end-of-stage wait take place first.
        StandInEngine.Run(game.waitTime);
        PrintEnd(game);

        Console.WriteLine("-- next stage button");
        // The win panel is hidden here so the second PrintEnd does not still show the first
        // stage's win panel.
        game.stageEndPanel.winPanel.SetActive(false);
        game.GoNextStage();
        // 1.1 seconds is 33 frames, ceil(1.1 × 30 − 0.001), a little longer than the one-second
        // curtain fade of CutttonOff.
        StandInEngine.Run(1.1f);
        Console.WriteLine("player Nexus HP " + field.PlayerDestroyableUnitsInfo.Nexus.nowHP + ", timer " + game.inGameInfos.nowTimeValue.ToString("0.0"));
        // This runs 60 + 2 = 62 seconds, or 1860 frames, with no shot fired, so the stage timer
        // can run out and the end wait can pass.
        StandInEngine.Run(game.OriginTimer + game.waitTime);
        Console.WriteLine("player Nexus on the field: " + field.PlayerDestroyableUnitsInfo.Nexus.myObj.activeSelf);
        PrintEnd(game);
    }

    static void PrintEnd(GameManager game)
    {
        int stars = 0;
        // This counts the stars left on; WinPanelOn turns on the first IntRateStarCount of them
        // and hides the rest.
        foreach (GameObject star in game.stageEndPanel.stars) stars += star.activeSelf ? 1 : 0;
        Console.WriteLine("win panel " + game.stageEndPanel.winPanel.activeSelf + ", lose panel " + game.stageEndPanel.losePanel.activeSelf
            + ", stars " + stars + ", saved last clear " + ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
    }
}
