/*
 * Builds in code the scenes and prefabs the game loads. Register ties "splash" to an object that
 * carries StartSplash and "mainMenu" to BuildMainMenu, then registers the level, hero, bullet,
 * crisp and tip prefabs under their resource paths. BuildMainMenu creates the camera, Main, sound,
 * SDK and GameCtrl objects and fills GameCtrl through Wire. Wire reflects over public fields and
 * creates a named child for each empty reference, recursing into the game's own components. Panels
 * made this way start hidden, list templates carry their item component, GameObject arrays become
 * three stars, and the nested table then moves some children under their roots.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BalloonUp;
using UnityEngine;

/// <summary>
/// Unity's part: the two scenes and the prefabs the code loads, made in code because Unity scene
/// files are not written. Sprites and sounds stay blank.
/// </summary>
public static class Scenes
{
    // The item templates of the list panels, and the component each one carries.
    static readonly Dictionary<string, Type> templates = new Dictionary<string, Type>
    {
        { "chapterItemPrefab", typeof(ChapterItem) },
        { "levelItemPrefab", typeof(LevelItem) },
        { "skinItemPrefab", typeof(SkinItem) },
    };

    // Children that sit inside another in the prefab, so that hiding the root hides them too.
    static readonly string[,] nested =
    {
        { "priceText", "priceRoot" }, { "videoBar", "videoProgressRoot" }, { "videoProgressText", "videoProgressRoot" },
        { "levelCountBar", "levelCountProgressRoot" }, { "levelCountProgressText", "levelCountProgressRoot" },
        { "stars", "starRoot" }, { "nextButtonText", "nextButton" },
    };

    // The panels that close by their closeBtn.
    static readonly Type[] closeByButton = { typeof(SkinUI), typeof(SettingUI), typeof(PauseUI) };

    public static void Register()
    {
        Engine.RegisterScene("splash", () => new GameObject("splash").AddComponent<StartSplash>());
        // BuildMainMenu runs each time the mainMenu scene loads.
        Engine.RegisterScene("mainMenu", BuildMainMenu);
        RegisterPrefabs();
    }

    static void BuildMainMenu()
    {
        GameObject cameraObj = new GameObject("Main Camera");
        // Camera is added before GameCamera, so GameCamera's Awake finds the Camera on the same
        // object.
        cameraObj.AddComponent<Camera>();
        cameraObj.AddComponent<GameCamera>();

        Main main = new GameObject("Main").AddComponent<Main>();
        main.showVersion = "1.0.0";
        main.channelType = EChannelType.TapTap;
        // The list has two entries, so GetRandomSelviLinGameData never returns null in this scene.
        main.selviLinGameDataList = new List<SelviLinGameData>
        {
            new SelviLinGameData { gameType = EGameType.SuperHero, gameName = "SuperHero", url = "https://games.example/superhero" },
            new SelviLinGameData { gameType = EGameType.BusSuccess, gameName = "BusSuccess", url = "https://games.example/bus" },
        };
        // These objects exist in the scene, so Singleton<T>.Instance finds them through
        // FindObjectOfType instead of creating new ones.
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("SDKManager").AddComponent<SDKManager>();

        GameCtrl ctrl = new GameObject("GameCtrl").AddComponent<GameCtrl>();
        // Wire handles only GameObject, GameObject[], Transform and Component fields, so the skin
        // list is assigned separately.
        Wire(ctrl);
        ctrl.skinDataList = Skins();
    }

    // The skins in the order of GameCtrl.ModifySkinDataQueue; id 9 is the default one.
    static List<SkinData> Skins()
    {
        List<SkinData> list = new List<SkinData>();
        // The default skin comes first. Skin fills only the cost that matches the get type and
        // leaves the others at 0.
        list.Add(Skin("纯白", 9, SkinGetType.Default));
        list.Add(Skin("纯色1", 1, SkinGetType.Coin, price: 50));
        list.Add(Skin("纯色2", 2, SkinGetType.Coin, price: 500));
        list.Add(Skin("纯色3", 3, SkinGetType.Video, video: 1));
        list.Add(Skin("纯色4", 4, SkinGetType.LevelCount, levels: 1));
        list.Add(Skin("小猫1", 5, SkinGetType.Coin, price: 1000));
        list.Add(Skin("旺仔", 6, SkinGetType.Video, video: 3));
        list.Add(Skin("小新", 7, SkinGetType.LevelCount, levels: 10));
        // This skin uses level, which is separate from the levelCount that the LevelCount skins
        // use.
        list.Add(Skin("哪吒", 8, SkinGetType.Level, level: 10));
        list.Add(Skin("小黄人", 10, SkinGetType.Wheel));
        list.Add(Skin("蘑菇头", 11, SkinGetType.DailyReward));
        list.Add(Skin("佩奇", 12, SkinGetType.ContinueLogin));
        list.Add(Skin("索隆", 13, SkinGetType.Coin, price: 2000));
        list.Add(Skin("孙悟空", 14, SkinGetType.Video, video: 5));
        list.Add(Skin("美国队长", 15, SkinGetType.LevelCount, levels: 20));
        list.Add(Skin("忍者神龟", 16, SkinGetType.Coin, price: 3000));
        list.Add(Skin("绿巨人", 17, SkinGetType.Video, video: 10));
        list.Add(Skin("钢铁侠", 18, SkinGetType.LevelCount, levels: 30));
        return list;
    }

    static SkinData Skin(string name, int id, SkinGetType type, int price = 0, int video = 0, int levels = 0, int level = 0)
    {
        // desStr holds the shown name.
        SkinData sd = new SkinData { desStr = name, skinId = id, getType = type, price = price, videoCount = video, levelCount = levels, level = level };
        // Each sprite is named after its part and id, so id 5 gives "head5".
        sd.headSprite = new Sprite { name = "head" + id };
        sd.bodySprite = new Sprite { name = "body" + id };
        sd.armSprite = new Sprite { name = "arm" + id };
        sd.legSprite = new Sprite { name = "leg" + id };
        return sd;
    }

    /// <summary>
    /// Gives each public reference field of a game component a child named after the field:
    /// panels start hidden, arrays of objects get three stars, item templates carry their item.
    /// </summary>
    public static void Wire(Component owner)
    {
        // Only public instance fields are read, and these include inherited ones such as
        // BasePanelUI.closeBtn.
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            // Fields that already hold a value are skipped, so a second Wire changes nothing.
            // curLevel stays null. closeBtn is created only on types listed exactly in
            // closeByButton; subclasses of those types do not match.
            if (f.GetValue(owner) != null || f.Name == "curLevel" || (f.Name == "closeBtn" && Array.IndexOf(closeByButton, owner.GetType()) < 0))
            {
                continue;
            }
            if (t == typeof(GameObject[]))
            {
                // The array gets its own child named after the field, holding three children named
                // "star". This is the shape that Program.Walk counts as "name=lit/3".
                GameObject root = Child(owner.transform, f.Name);
                GameObject[] stars = new GameObject[3];
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i] = Child(root.transform, "star");
                }
                f.SetValue(owner, stars);
            }
            else if (t == typeof(GameObject) || t == typeof(Transform))
            {
                GameObject child = Child(owner.transform, f.Name);
                Type item;
                if (templates.TryGetValue(f.Name, out item))
                {
                    // A template child carries its item component, and that component is wired
                    // too, so copies of the template have their references.
                    Wire(child.AddComponent(item));
                }
                // The cast to object gives both branches of the conditional a common type.
                f.SetValue(owner, t == typeof(GameObject) ? (object)child : child.transform);
            }
            else if (typeof(Component).IsAssignableFrom(t))
            {
                GameObject child = Child(owner.transform, f.Name);
                if (typeof(BasePanelUI).IsAssignableFrom(t))
                {
                    // The panel is deactivated before its component is added, so Unity defers the
                    // panel's Awake, and with it Init and BtnEvent, until the panel is first
                    // shown.
                    child.SetActive(false);
                }
                Component c = child.AddComponent(t);
                // Only component types from the same assembly as GameCtrl are wired in turn; other
                // components are added bare.
                if (t.Assembly == typeof(GameCtrl).Assembly)
                {
                    Wire(c);
                }
                f.SetValue(owner, c);
            }
        }
        for (int i = 0; i < nested.GetLength(0); i++)
        {
            // Transform.Find with a plain name searches direct children only, so both objects must
            // be direct children of owner. If either one is missing, the pair is skipped.
            Transform child = owner.transform.Find(nested[i, 0]);
            Transform root = owner.transform.Find(nested[i, 1]);
            if (child != null && root != null)
            {
                // worldPositionStays is false, so the child keeps its local position under the
                // root.
                child.SetParent(root, false);
            }
        }
    }

    public static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        // The new object is parented without keeping its world placement.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static void RegisterPrefabs()
    {
        // One level serves every Level/level{c}_{l}.
        GameObject level = Engine.Prefab("level");
        // The same level prefab is registered under all 60 paths, with c from 0 to 4 and l from 0
        // to 11. For example, "Level/level2_7" loads it.
        Level lv = level.AddComponent<Level>();
        lv.heroPosTsf = Child(level.transform, "heroPos").transform;
        // The hero spawns 3 units below the level's origin.
        lv.heroPosTsf.localPosition = new Vector3(0, -3, 0);
        // The win trigger sits 8 units above the origin and the fail trigger 8 units below.
        Trigger<WinTrigger>(level.transform, "win", 8);
        Trigger<FailTrigger>(level.transform, "fail", -8);
        for (int c = 0; c < 5; c++)
        {
            for (int l = 0; l < 12; l++)
            {
                Engine.RegisterResource(string.Format("Level/level{0}_{1}", c, l), level);
            }
        }

        Engine.RegisterResource("Level/newHero", Hero());

        GameObject bullet = Engine.Prefab("bullet");
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Bullet>();
        // The bullet's collider is a trigger, so it reports overlaps rather than colliding.
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        Engine.RegisterResource("bullet", bullet);

        GameObject snow = Engine.Prefab("snowcrisp");
        snow.AddComponent<SpriteRenderer>();
        snow.AddComponent<Rigidbody2D>();
        snow.AddComponent<CircleCollider2D>().radius = 0.05f;
        snow.AddComponent<SnowCrisp>();
        Engine.RegisterResource("snowcrisp", snow);

        GameObject stone = Engine.Prefab("stoneCrisp");
        stone.AddComponent<SpriteRenderer>();
        Engine.RegisterResource("stoneCrisp", stone);

        GameObject tip = Engine.Prefab("MessageTipUI");
        // The tip prefab starts hidden, so its panel Awake waits until the panel is first shown.
        tip.SetActive(false);
        Wire(tip.AddComponent<MessageTipUI>());
        Engine.RegisterResource("MessageTipUI", tip);
    }

    static void Trigger<T>(Transform parent, string name, float y) where T : Component
    {
        GameObject go = Child(parent, name);
        go.transform.localPosition = new Vector3(0, y, 0);
        // Each trigger is a BoxCollider2D with isTrigger set, alongside the component T.
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<T>();
    }

    // The hero: two balloons first (the bee chases the first two children), then the torso.
    static GameObject Hero()
    {
        GameObject hero = Engine.Prefab("newHero");
        HeroShow show = hero.AddComponent<HeroShow>();
        Rigidbody2D[] bodies = new Rigidbody2D[2];
        SpriteRenderer[] balloons = new SpriteRenderer[2];
        // The two balloons are created before the torso so they become the first two children. The
        // left one sits at x -0.5 and the right one at x 0.5, both 2 units up.
        for (int i = 0; i < 2; i++)
        {
            GameObject b = Child(hero.transform, "balloon");
            b.transform.localPosition = new Vector3(i == 0 ? -0.5f : 0.5f, 2, 0);
            balloons[i] = b.AddComponent<SpriteRenderer>();
            bodies[i] = b.AddComponent<Rigidbody2D>();
            // FreezeAll holds each balloon's body in place; the upward force of 60 is added
            // alongside it.
            bodies[i].constraints = RigidbodyConstraints2D.FreezeAll;
            b.AddComponent<ConstantForce2D>().force = new Vector2(0, 60);
            b.AddComponent<CircleCollider2D>();
            b.AddComponent<Animator>();
            b.AddComponent<Balloon>();
        }
        GameObject torso = Child(hero.transform, "torso");
        show.body = torso.AddComponent<SpriteRenderer>();
        torso.AddComponent<BoxCollider2D>();
        torso.AddComponent<Rigidbody2D>();
        // TouchHero on the torso is linked back to the HeroShow on the root.
        torso.AddComponent<TouchHero>().heroShow = show;
        show.balloonL = balloons[0];
        show.balloonR = balloons[1];
        show.balloonRigidbodyL = bodies[0];
        show.balloonRigidbodyR = bodies[1];
        show.head = Add<SpriteRenderer>(torso.transform, "head");
        show.armL = Add<SpriteRenderer>(torso.transform, "armL");
        show.armR = Add<SpriteRenderer>(torso.transform, "armR");
        show.legL = Add<SpriteRenderer>(torso.transform, "legL");
        show.legR = Add<SpriteRenderer>(torso.transform, "legR");
        show.tapGuideObj = Child(hero.transform, "tapGuide");
        return hero;
    }
}
