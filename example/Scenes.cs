using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's part, written in code: the project settings and the scenes "Main Menu" (build
/// index 0) and "Level 1" (build index 1), each object with the serialized fields its scripts read.
/// </summary>
public static class Scenes
{
    public const int Player = 8, Enemy = 9, Floor = 10, Items = 11, Trap = 12, NoCollisionPlayer = 13, PlayerUndying = 14;

    /// <summary>Layers, the collision matrix and the scenes in the build.</summary>
    public static void ProjectSettings()
    {
        string[] names = { "Player", "Enemy", "Floor", "Items", "Trap", "NoCollisionPlayer", "PlayerUndying" };
        for (int i = 0; i < names.Length; i++)
        {
            Physics2D.SetLayerName(Player + i, names[i]);
        }
        // Dead enemies and the dead hero pass through the hero's dangers.
        Physics2D.IgnoreLayerCollision(NoCollisionPlayer, Player);
        Physics2D.IgnoreLayerCollision(NoCollisionPlayer, PlayerUndying);
        Physics2D.IgnoreLayerCollision(PlayerUndying, Enemy);
        Physics2D.IgnoreLayerCollision(PlayerUndying, Trap);
        Host.RegisterScene("Main Menu", 0, BuildMainMenu);
        Host.RegisterScene("Level 1", 1, BuildLevel1);
    }

    /// <summary>What a level menu does at the start: the level list, through GameManager.</summary>
    public static void RegisterLevels()
    {
        GameManager.instance.AddLevelPropertyAtStartGame(1, new LevelProperty("Level 1", "Follow the road to the flag", null));
    }

    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector2(x, y);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public static Rigidbody2D Body(GameObject go, RigidbodyType2D type, float gravityScale = 1)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        body.gravityScale = gravityScale;
        return body;
    }

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public static T Ui<T>(Transform parent, string name) where T : Component => Add<T>(Make(name, parent));

    /// <summary>A panel: a child with a CanvasGroup and the given script.</summary>
    public static T Panel<T>(Transform parent, string name) where T : Component
    {
        GameObject go = Make(name, parent);
        Add<CanvasGroup>(go);
        return Add<T>(go);
    }

    /// <summary>Templates stand under an inactive holder, as prefabs stand outside the scene.</summary>
    public static Transform Prefabs()
    {
        GameObject holder = Make("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    static void BuildMainMenu()
    {
        GameObject root = Make("GameManager");
        Add<GameManager>(root);
        GameObject loading = Make("LoadingScenesLevel", root.transform);
        Add<CanvasGroup>(loading);
        Add<LoadingScenesLevel>(loading)
            .Set("bGScenesLevel", Ui<Image>(loading.transform, "BG"))
            .Set("textRateLoading", Ui<Text>(loading.transform, "Rate"))
            .Set("bGRateLoading", Ui<Image>(loading.transform, "RateBar"))
            .Set("textNotification", Ui<Text>(loading.transform, "Notification"))
            .Set("speedEffect", 5f)
            .Set("aCDisplayLoading", Clip("loading"));
        Add<SoundManager>(Make("SoundManager", root.transform));
    }

    public static void BuildLevel1()
    {
        Add<LayerManager>(Make("LayerManager"));
        Add<AdmobManager>(Make("AdmobManager"));
        Transform prefabs = Prefabs();

        GameObject camera = Make("Main Camera", null, 0, 3);
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<CameraManager>(camera)
            .Set("tfLimitOn", Make("LimitOn", null, 60, 12).transform)
            .Set("tfLimitBelow", Make("LimitBelow", null, -5, -2).transform);

        Box(Make("Floor", null, 25, -0.5f, Floor), 80, 1);
        Box(Make("Wall", null, 40, 3, Floor), 1, 6);

        GameObject level = Make("GameLevelManager");
        Add<GameLevelManager>(level)
            .Set("pointOneStar", 100).Set("pointTwoStar", 200)
            .Set("coinRewardOneStar", 5).Set("coinRewardTwoStar", 10).Set("coinRewardThreeStar", 20)
            .Set("aCBackGroundPlayGame", Clip("music level"))
            .Set("acHappyGameFinish", Clip("finish")).Set("acHappyGameLoss", Clip("lost")).Set("acHappyGameOver", Clip("game over"));
        CheckPoint(level.transform, "Start", 0, CheckPointSaveLoadData.AttributeChecPoint.Start);
        CheckPoint(level.transform, "Save", 12, CheckPointSaveLoadData.AttributeChecPoint.Save);
        CheckPoint(level.transform, "Finish", 30, CheckPointSaveLoadData.AttributeChecPoint.Finish);

        BuildPlayer();
        BuildDisplay(prefabs);

        GameObject coin = Make("Coin", null, 5, 0.5f, Items);
        Box(coin, 0.5f, 0.5f, true);
        Add<ItemsCoin>(coin).Set("coin", 1).Set("aCEatCoin", Clip("coin"));

        BuildLandEnemy(null, 36, 33, 39);
    }

    static void CheckPoint(Transform parent, string name, float x, CheckPointSaveLoadData.AttributeChecPoint attribute)
    {
        GameObject go = Make(name, parent, x, 1);
        Box(go, 1, 4, true);
        Add<CheckPointSaveLoadData>(go).attributeChecPoint = attribute;
        go.GetComponent<CheckPointSaveLoadData>().Set("aCSave", Clip("save"));
    }

    static void BuildPlayer()
    {
        GameObject manager = Make("PlayerManager");
        GameObject hero = Make("Player", manager.transform, 0, 0.8f, Player);
        hero.tag = "Character";
        Box(hero, 0.8f, 1.6f);
        Body(hero, RigidbodyType2D.Kinematic, 2);
        Add<Animator>(hero);
        GameObject shield = Make("EffectShield", hero.transform, 0, 0.8f);
        Add<EffectItemsShield>(shield);
        GameObject energy = Make("EffectEnergy", hero.transform, 0, 0.8f);
        Add<CircleCollider2D>(energy).Set("isTrigger", true).radius = 2;
        Add<EffectItemsEnergy>(energy).Set("damageAttack", 1f);
        GameObject magnet = Make("EffectMagnet", hero.transform, 0, 0.8f);
        Add<CircleCollider2D>(magnet).Set("isTrigger", true).radius = 1;
        Add<EffectItemsMagnet>(magnet);
        foreach (GameObject effect in new[] { shield, energy, magnet })
        {
            effect.SetActive(false);
        }
        Add<PlayerAction>(hero)
            .Set("tfPointAttackUp", Make("PointAttackUp", hero.transform, 0.3f, 1.4f).transform)
            .Set("tfPointAttackDown", Make("PointAttackDown", hero.transform, 0.3f, 0.2f).transform)
            .Set("aCPlayerJump", Clip("jump")).Set("aCPlayerShootSilkSprider", Clip("silk"));
        Add<PlayerProperty>(hero)
            .Set("Hp", 100f).Set("speedMove", 5f).Set("forceJump", new Vector2(0, 500))
            .Set("damageCollision", 10f).Set("damageCollisionForward", 10f).Set("damageCollisionUpper", 10f)
            .Set("damageCollisionBelow", 10f).Set("damageBullet", 10f)
            .Set("objItemsShield", shield).Set("objItemsEnergy", energy).Set("objItemsMagnet", magnet)
            .Set("aCLossHp", Clip("hurt")).Set("aCDie", Clip("die")).Set("aCResetPlayer", Clip("reset"));
        Add<PlayerCheckPointManager>(hero);

        GameObject silk = Make("SpiderSilk", manager.transform, 0, 0, Player);
        silk.tag = "Bullet";
        Add<CircleCollider2D>(silk).Set("isTrigger", true).radius = 0.2f;
        Body(silk, RigidbodyType2D.Kinematic, 0);
        Add<LineRenderer>(silk);
        Add<SpiderSilk>(silk).Set("speedMoveShootSilk", 30f).Set("lenghtMaxSilk", 10f).Set("speedMoveAstringent", 15f);

        Add<PlayerManager>(manager).objCharacter = hero;
        manager.GetComponent<PlayerManager>().spiderSilk = silk.GetComponent<SpiderSilk>();
    }

    static void BuildDisplay(Transform prefabs)
    {
        GameObject display = Make("DisplayGameLevelManager");
        Add<DisplayGameLevelManager>(display);
        Transform root = display.transform;

        Panel<DisplayPropertyPlayer>(root, "DisplayPropertyPlayer").Also(p => p
            .Set("textLife", Ui<Text>(p.transform, "Life")).Set("imageHP", Ui<Image>(p.transform, "HP"))
            .Set("speedEffectHp", 0.5f).Set("textGold", Ui<Text>(p.transform, "Gold")).Set("textPoint", Ui<Text>(p.transform, "Point")));
        Panel<ControlPlayer>(root, "ControlPlayer");

        DisplayGameResult result = Panel<DisplayGameResult>(root, "DisplayGameResult");
        Panel<GameResultGameFinish>(result.transform, "GameFinish").Also(p => p
            .Set("textPoint", Ui<Text>(p.transform, "Point")).Set("textCoin", Ui<Text>(p.transform, "Coin"))
            .Set("imageStar_1", Ui<Image>(p.transform, "Star1")).Set("imageStar_2", Ui<Image>(p.transform, "Star2"))
            .Set("imageStar_3", Ui<Image>(p.transform, "Star3"))
            .Set("spriteStarLight", new Sprite { name = "star light" }).Set("spriteStarDask", new Sprite { name = "star dark" })
            .Set("objButtonNextLevel", Make("ButtonNext", p.transform)));
        Panel<GameResultGameLose>(result.transform, "GameLose").Also(p => p.Set("textLife", Ui<Text>(p.transform, "Life")));
        Panel<GameResultGameOver>(result.transform, "GameOver").Also(p => p
            .Set("textPoint", Ui<Text>(p.transform, "Point")).Set("objButtonNextLevel", Make("ButtonNext", p.transform)));

        DisplayTutorialManager tutorials = Panel<DisplayTutorialManager>(root, "DisplayTutorialManager");
        Panel<DisplayTutorialMapBoss>(tutorials.transform, "TutorialMapBoss");
        DisplayStorylineManager stories = Panel<DisplayStorylineManager>(root, "DisplayStorylineManager");
        Panel<DisplayStorylineHelpHuman>(stories.transform, "StorylineHelpHuman");

        DisplayLoadGame load = Panel<DisplayLoadGame>(root, "DisplayLoadGame");
        load.displayPlayLevelGame = Panel<DisplayPlayLevelGame>(load.transform, "DisplayPlayLevelGame");
        Add<Animator>(load.displayPlayLevelGame.gameObject);
        load.displayPlayLevelGame.Set("textLevel", Ui<Text>(load.displayPlayLevelGame.transform, "Level"));
        load.displayLoadCheckPoint = Panel<DisplayLoadCheckPoint>(load.transform, "DisplayLoadCheckPoint");
        load.displayLoadCheckPoint.Set("textLife", Ui<Text>(load.displayLoadCheckPoint.transform, "Life"));

        Panel<DisplayGamePause>(root, "DisplayGamePause").Also(p => p
            .Set("imageButtonSoundBG", Ui<Image>(p.transform, "SoundBG")).Set("imageButtonSoundFX", Ui<Image>(p.transform, "SoundFX"))
            .Set("spriteOnSoundBG", new Sprite { name = "music on" }).Set("spriteOffSoundBG", new Sprite { name = "music off" })
            .Set("spriteOnSoundFX", new Sprite { name = "sound on" }).Set("spriteOffSoundFX", new Sprite { name = "sound off" }));

        DisplayShop shop = Panel<DisplayShop>(root, "DisplayShop");
        shop.Set("displayNotEnoughMoney", Make("NotEnoughMoney", shop.transform)).Set("textCoint", Ui<Text>(shop.transform, "Coin"));
        GameObject heal = Make("ItemsRecoverHp", prefabs, 0, 0, Items);
        Box(heal, 0.5f, 0.5f, true);
        Add<ItemsRecoverHp>(heal).Set("hpRecover", 30f);
        GameObject buyHeal = Make("BuyHeal", shop.transform);
        Add<ItemsPriceShop>(buyHeal).Set("objPrice", heal).Set("numberCoin", 5).Set("textCoint", Ui<Text>(buyHeal.transform, "Price"));
    }

    /// <summary>A walker that patrols between its limits and hurts the hero it runs into.</summary>
    public static EnemyMoveLandNoAttack BuildLandEnemy(Transform parent, float x, float left, float right, bool loop = true)
    {
        GameObject enemy = Make("EnemyLand", parent, x, 0.5f, Enemy);
        Box(enemy, 0.8f, 1);
        Body(enemy, RigidbodyType2D.Kinematic);
        Add<Animator>(enemy);
        Add<EnemyCheckPointManager>(enemy)
            .Set("isCheckBelow", true).Set("isCheckForward", true)
            .Set("layerRaycastCollision", (LayerMask)(1 << Floor))
            .Set("tfCheckpointBelow", Make("CheckBelow", enemy.transform, x - 0.5f, 0).transform)
            .Set("tfCheckpointForward", Make("CheckForward", enemy.transform, x - 0.5f, 0.1f).transform)
            .Set("tfCheckpointUpper", Make("CheckUpper", enemy.transform, x, 1).transform);
        var walker = Add<EnemyMoveLandNoAttack>(enemy);
        walker.Set("Hp", 10f).Set("forceCollision", 300f).Set("damageCollision", 20f)
            .Set("tfPointDamageDirection", Make("PointDamage", enemy.transform, x - 0.45f, 0.5f).transform)
            .Set("soundDamage", Clip("enemy hurt")).Set("soundDie", Clip("enemy die"));
        Add<AIEnemyMoveLand>(enemy)
            .Set("speedMove", 2f).Set("isLoop", loop)
            .Set("tfLimitLeft", Make("LimitLeft", parent, left, 0.5f).transform)
            .Set("tfLimitRight", Make("LimitRight", parent, right, 0.5f).transform);
        return walker;
    }

    static T Also<T>(this T value, Action<T> action)
    {
        action(value);
        return value;
    }
}
