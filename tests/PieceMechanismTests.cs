/*
 * Exercises the game's level pieces by building each one from bare GameObjects inside the running
 * first level. The pieces covered are drag bars, valves, fan switches, fans, force areas, level
 * triggers, camera helpers, scenery movers, tweens, the hero's skin and modal panels. Every test
 * starts with PlayFirstLevel from GameTest, so Ctrl.curLevel and the spawned hero exist before any
 * helper runs. Make, Box, Crate and Draw assemble pieces, while Enter, At and Turn stand in for
 * physics contacts and pointer input. Near, Playing and Push read back positions, sounds and one
 * frame's change in velocity, and Engine.Frame or Seconds advances time between steps.
 */
using System.Linq;
using BalloonUp;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Play pieces built inside level 1-1 as a level holds them, driven as Unity would.
public class PieceMechanismTests : GameTest
{
    /// <summary>
    /// Root of the current level; pieces parented here go when the level is replaced, which the
    /// N-key test sees as stop == null.
    /// </summary>
    static Transform Level => Ctrl.curLevel.transform;

    /// <summary>
    /// The hero is found by its instantiated clone name; tests treat its child 0 as a balloon and
    /// its "torso" child as the body.
    /// </summary>
    static Transform Hero => GameObject.Find("newHero(Clone)").transform;

    /// <summary>
    /// Every built object gets its parent first and its position second, so (x, y) is always the
    /// world point, with z forced to 0.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false here, but the next line overwrites the position in world
        // space anyway, so the parent's placement does not shift the object.
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(string name, float x, float y, float w, float h)
    {
        // A non-trigger box centred on (x, y) under the level; w and h set the collider's local
        // size.
        BoxCollider2D box = Make(name, Level, x, y).AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return box;
    }

    /// <summary>
    /// Adds a Rigidbody2D so a push from a fan or force area shows up as a change in the crate's
    /// velocity.
    /// </summary>
    static Rigidbody2D Crate(float x, float y, float w, float h)
        => Box("crate", x, y, w, h).gameObject.AddComponent<Rigidbody2D>();

    // A trigger contact as the physics engine reports it.
    static void Enter(GameObject go, Component other)
        => go.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    /// <summary>
    /// Gives a piece a sprite of w × h for anything it measures from its renderer, e.g. the 1 × 2
    /// fan box or the 4 × 2 wind area.
    /// </summary>
    static SpriteRenderer Draw(GameObject go, float w, float h)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite { size = new Vector2(w, h) };
        return sr;
    }

    /// <summary>
    /// Pointer events carry screen coordinates, so the world point is projected through the main
    /// camera just as a real touch would arrive.
    /// </summary>
    static PointerEventData At(float x, float y)
        => new PointerEventData { position = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)) };

    /// <summary>
    /// Each axis is checked on its own within ±tolerance (0.005 by default); z is not checked.
    /// </summary>
    static void Near(float x, float y, Transform t, float tolerance = 0.005f)
    {
        Assert.InRange(t.position.x, x - tolerance, x + tolerance);
        Assert.InRange(t.position.y, y - tolerance, y + tolerance);
    }

    /// <summary>
    /// True when any AudioSource on the SoundManager is playing a clip of that name, whichever
    /// source it is on.
    /// </summary>
    static bool Playing(string clip)
        => SoundManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

    // What one frame adds to the body's velocity.
    static Vector2 Push(Rigidbody2D body)
    {
        // Reading the velocity before and after a single frame isolates that frame's push from
        // motion the body already had; the fan tests expect 1.6 per frame.
        Vector2 before = body.velocity;
        Engine.Frame();
        return body.velocity - before;
    }

    [Fact]
    public void DragBarSlidesAlongItsFreeAxisWithinTwoOfItsStart()
    {
        PlayFirstLevel();
        // lockY keeps this bar on the x axis; the other bar has lockX and moves only in y.
        DragBar across = Make("bar", Level, 3, 1).AddComponent<DragBar>();
        across.lockY = true;
        DragBar up = Make("bar", Level, -3, 1).AddComponent<DragBar>();
        up.lockX = true;
        // One frame lets both bars run their start-up before the first press.
        Engine.Frame();
        across.OnPointerDown(At(3, 1));
        // Dragging to (4, 3) moves the bar to x = 4 while y stays 1 because of lockY.
        across.OnDrag(At(4, 3));
        Near(4, 1, across.transform);
        // A drag to x = -9 stops at 1, two units left of the start at 3.
        across.OnDrag(At(-9, 1));
        Near(1, 1, across.transform);
        up.OnPointerDown(At(-3, 1));
        // The vertical bar starts at y = 1, so the drag to y = 9 stops at 3 and x stays at -3.
        up.OnDrag(At(0, 9));
        Near(-3, 3, up.transform);
    }

    // Presses the dial at angle from (degrees round it), drags it round in steps of 10 to angle to
    // and lets go unless held.
    static void Turn(Valve valve, int from, int to, bool hold = false)
    {
        // Points lie on a unit circle round the valve centre; for example, from 0 to -30 presses
        // at 0° and drags at -10°, -20° and -30°.
        Vector3 c = valve.transform.position;
        System.Func<int, PointerEventData> at = a => At(c.x + System.MathF.Cos(a * Mathf.Deg2Rad), c.y + System.MathF.Sin(a * Mathf.Deg2Rad));
        valve.OnPointerDown(at(from));
        // The loop ends only when a reaches to exactly, so from and to must differ by a multiple
        // of 10 or it never stops.
        for (int a = from; a != to;)
        {
            a += to > from ? 10 : -10;
            valve.OnDrag(at(a));
        }
        if (!hold)
        {
            // Release is skipped when hold is true, so a test can check what happens while the
            // dial is still held.
            valve.OnPointerUp(new PointerEventData());
        }
    }

    static Valve MakeValve(float x, float y, Transform bar)
    {
        Valve valve = Make("valve", Level, x, y).AddComponent<Valve>();
        // The bar is placed under the valve with its world position kept; the valve test then
        // checks that after one frame the bar sits under the level again.
        bar.SetParent(valve.transform, true);
        // Limits of ±0.1 on how far the bar may move from its start.
        valve.offsetMin = -0.1f;
        valve.offsetMax = 0.1f;
        return valve;
    }

    [Fact]
    public void ValveMovesItsBarWithinLimitsWhileTheRudderSoundLoops()
    {
        PlayFirstLevel();
        Transform bar = Make("bar", Level, 2, 2).transform;
        Valve valve = MakeValve(2, 1, bar);
        Engine.Frame();
        // After start-up the bar no longer hangs under the valve, so turning the dial does not
        // carry the bar round with it.
        Assert.Same(Level, bar.parent);
        // A 30° clockwise turn, held, leaves the dial at 330° and raises the bar by 0.06 to y =
        // 2.06.
        Turn(valve, 0, -30, true);
        Assert.Equal(330, valve.transform.eulerAngles.z, 2);
        Near(2, 2.06f, bar);
        // The rudder sound is only checked after 1.5 s of holding, and it stops as soon as the
        // pointer is released.
        Engine.Seconds(1.5f);
        Assert.True(Playing("rudder"));
        valve.OnPointerUp(new PointerEventData());
        Assert.False(Playing("rudder"));
        // A further 90° clockwise would lift the bar past 2.1, so it stops at the +0.1 limit.
        Turn(valve, -30, -120);
        Near(2, 2.1f, bar);
        // A 150° anticlockwise turn lowers the bar until it reaches the -0.1 limit, at y = 1.9.
        Turn(valve, 0, 150);
        Near(2, 1.9f, bar);
    }

    [Fact]
    public void ValveSlidesSidewaysReversedOrTurnsItsBar()
    {
        PlayFirstLevel();
        Transform slide = Make("bar", Level, -2, 2).transform;
        Valve sideways = MakeValve(-2, 1, slide);
        // horizon moves the bar along x instead of y, and reverse flips the sign, so a clockwise
        // turn moves the slide left to -2.1.
        sideways.horizon = true;
        sideways.reverse = true;
        Transform arm = Make("bar", Level, 2, 2).transform;
        arm.eulerAngles = new Vector3(0, 0, 90);
        Valve turner = MakeValve(2, 1, arm);
        // With isRotate the bar is turned by the dial instead of moved; the limits of ±1 then act
        // as degrees about its starting 90°.
        turner.isRotate = true;
        turner.offsetMin = -1;
        turner.offsetMax = 1;
        Transform flat = Make("bar", Level, 2, -2).transform;
        Valve below = MakeValve(2, -3, flat);
        below.isRotate = true;
        below.offsetMin = -1;
        Engine.Frame();
        Turn(sideways, 0, -120);
        Near(-2.1f, 2, slide);
        Turn(turner, 0, -120);
        // A 120° clockwise turn is stopped at +1°, so the arm ends at 91°.
        Assert.Equal(91, arm.eulerAngles.z, 2);
        Turn(turner, 0, 100);
        // Turning back the other way stops at the -1 limit, so the arm ends at 89°.
        Assert.Equal(89, arm.eulerAngles.z, 2);
        // This valve keeps the +0.1 upper limit from MakeValve but allows -1, so an anticlockwise
        // turn leaves the bar at -1°, which reads as 359.
        Turn(below, 0, 100);
        Assert.Equal(359, flat.eulerAngles.z, 2);
    }

    // A fan box at (5, 3) with its switch below; its rays start at x = 4.4 (5.6 when flipped).
    static FanSwitch MakeFan(bool flipped)
    {
        GameObject box = Make("fanBox", Level, 5, 3);
        // flipX on the box's sprite mirrors the fan, which changes where its rays start and which
        // side it blows.
        Draw(box, 1, 2).flipX = flipped;
        Make("fan", box.transform, 5, 3).AddComponent<Animator>();
        // The forceRay child marks where rays begin; the test expects the switch to set up 10 rays
        // from it.
        Make("forceRay", box.transform, flipped ? 5.6f : 4.4f, 3);
        FanSwitch fan = Make("switch", box.transform, 5, 2.5f).AddComponent<FanSwitch>();
        // A frame lets the switch set itself up before the test touches it.
        Engine.Frame();
        return fan;
    }

    /// <summary>
    /// The fan's Animator float "fanDir" records which way the fan turns.
    /// </summary>
    static float FanDir(FanSwitch fan) => fan.transform.parent.Find("fan").GetComponent<Animator>().GetFloat("fanDir");

    [Fact]
    public void FanSwitchDraggedToEitherSideBlowsThatWayUntilReleased()
    {
        PlayFirstLevel();
        Rigidbody2D crate = Crate(2, 3, 1, 3);
        FanSwitch fan = MakeFan(false);
        Assert.Equal(10, fan.forceRays.Count);
        fan.OnPointerDown(At(5, 2.5f));
        // A drag of only 0.05 right is enough to snap the switch to its full 0.2 offset.
        fan.OnDrag(At(5.05f, 2.5f));
        Near(5.2f, 2.5f, fan.transform);
        Assert.True(Playing("fan"));
        // The crate at x = 2 sits where the rays reach, and one frame adds +1.6 to its x velocity.
        Assert.Equal(1.6f, Push(crate).x, 3);
        // fanDir is only checked after 0.2 s, once the animator has taken the new direction.
        Engine.Seconds(0.2f);
        Assert.Equal(1, FanDir(fan));
        // On release the switch returns to x = 5, the sound stops and the crate gets no further
        // push.
        fan.OnPointerUp(At(5.2f, 2.5f));
        Near(5, 2.5f, fan.transform);
        Assert.False(Playing("fan"));
        Assert.Equal(0, Push(crate).x);
        fan.OnPointerDown(At(5, 2.5f));
        // Dragging left gives the mirror case, with the switch at 4.8 and a push of -1.6.
        fan.OnDrag(At(4.95f, 2.5f));
        Near(4.8f, 2.5f, fan.transform);
        Assert.True(Playing("fan"));
        Assert.Equal(-1.6f, Push(crate).x, 3);
    }

    [Fact]
    public void FlippedFanSwitchBlowsTheOtherSideAndReturnsWithTheFan()
    {
        PlayFirstLevel();
        Rigidbody2D crate = Crate(8, 3, 1, 3);
        FanSwitch fan = MakeFan(true);
        fan.OnPointerDown(At(5, 2.5f));
        // In the flipped fan a drag right pushes the crate at x = 8 by +1.6, but fanDir reads -1.
        fan.OnDrag(At(6, 2.5f));
        Assert.Equal(1.6f, Push(crate).x, 3);
        Engine.Seconds(0.2f);
        Assert.Equal(-1, FanDir(fan));
        // The fan box is moved up 1 while the switch is held; on release the switch settles at the
        // box's new position (5, 3.5), not at its old place.
        fan.transform.parent.position += new Vector3(0, 1, 0);
        fan.OnPointerUp(At(6, 2.5f));
        Near(5, 3.5f, fan.transform);
        // After the box moves 3 right, a small drag left puts the switch 0.2 left of the new
        // centre, at 7.8.
        fan.transform.parent.position += new Vector3(3, 0, 0);
        fan.OnPointerDown(At(8, 3.5f));
        fan.OnDrag(At(7.95f, 3.5f));
        Near(7.8f, 3.5f, fan.transform);
    }

    // A fan at (5, 3); its rays start below the core: at y 2, or x 4.4 when sideways (and flipped).
    static Vanilator MakeVanilator(bool horizontal)
    {
        GameObject root = Make("vanilator", Level, 5, 3);
        Draw(root, 1, 2).flipX = horizontal;
        Vanilator v = root.AddComponent<Vanilator>();
        // Horizontal decides whether the rays blow along x or y; the sprite is flipped in the same
        // step so a sideways fan also faces the other way.
        v.Horizontal = horizontal;
        Make("entrance", root.transform, 5, 3);
        // The core is a trigger with a Core component; Hit sends contacts to it rather than to the
        // root.
        GameObject core = Make("core", root.transform, 5, 3.5f);
        core.AddComponent<Animator>();
        core.AddComponent<BoxCollider2D>().isTrigger = true;
        core.AddComponent<Core>();
        Transform fans = Make("fans", root.transform, 5, 3).transform;
        // The three fans objects are the states the test checks: fan0 while working, fan1 after a
        // type-1 hit, fan2 after a type-2 hit.
        v.fans = new[] { Make("fan0", fans, 5, 3), Make("fan1", fans, 5, 3), Make("fan2", fans, 5, 3) };
        Make("forceRay", root.transform, horizontal ? 4.4f : 5, horizontal ? 3 : 2);
        return v;
    }

    static void Hit(Vanilator v, int harmtype)
    {
        // A small rock placed on the core, whose Harmer harmtype chooses what the hit does.
        BoxCollider2D rock = Box("rock", 5, 3.5f, 0.2f, 0.2f);
        rock.gameObject.AddComponent<Harmer>().harmtype = harmtype;
        Enter(v.transform.Find("core").gameObject, rock);
    }

    [Fact]
    public void VanilatorPushesWhatItsRaysHitAndType1FailsTheLevel()
    {
        PlayFirstLevel();
        Rigidbody2D crate = Crate(5, 0, 2, 1);
        Vanilator v = MakeVanilator(false);
        Engine.Frame();
        // Start-up builds 10 rays and starts the "air" sound.
        Assert.Equal(10, v.forceRays.Count);
        Assert.True(Playing("air"));
        // The upright fan's rays start at y = 2, and the crate below at y = 0 gets +1.6 in y in
        // one frame.
        Assert.Equal(1.6f, Push(crate).y, 3);
        Hit(v, 1);
        Assert.True(v.fans[1].activeSelf && !v.fans[0].activeSelf);
        // A type-0 hit changes nothing; the fans stay in their type-1 state.
        Hit(v, 0);
        Assert.True(v.fans[1].activeSelf && !v.fans[0].activeSelf);
        // The level is still playing 1.9 s after the type-1 hit, and the fail result shows by 2.1
        // s.
        Engine.Seconds(1.9f);
        Assert.True(Ctrl.playUI.IsShow());
        Engine.Seconds(0.2f);
        Assert.True(Ctrl.resultUI.IsShow());
        // The result text is the one the game shows when a level is failed.
        Assert.Equal("任务失败", Ctrl.resultUI.resultText.text);
    }

    [Fact]
    public void FlippedSidewaysVanilatorPushesUntilAType2HitExplodesIt()
    {
        PlayFirstLevel();
        Rigidbody2D crate = Crate(2, 3, 1, 3);
        Vanilator v = MakeVanilator(true);
        Engine.Frame();
        Assert.Equal(1.6f, Push(crate).x, 3);
        Hit(v, 2);
        // A type-2 hit fires only the "explode" trigger on the core, hides the entrance, swaps the
        // air sound for "explosion" and stops all pushing.
        Assert.Equal(new[] { "explode" }, v.transform.Find("core").GetComponent<Animator>().triggers);
        Assert.False(v.transform.Find("entrance").gameObject.activeSelf);
        Assert.False(Playing("air"));
        Assert.True(Playing("explosion"));
        Assert.True(v.fans[2].activeSelf && !v.fans[0].activeSelf);
        Assert.Equal(0, Push(crate).x);
        // Once exploded, a later type-1 hit neither changes the fans nor fails the level within 3
        // s.
        Hit(v, 1);
        Assert.True(v.fans[2].activeSelf && !v.fans[1].activeSelf);
        Engine.Seconds(3);
        Assert.True(Ctrl.playUI.IsShow());
    }

    /// <summary>
    /// Wind pieces are spawned from the "wind" prefab, so they are found by their clone name.
    /// </summary>
    static GameObject[] Crisps() => Engine.AllObjects.Where(g => g.name == "wind(Clone)").ToArray();

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 1)]
    [InlineData(false, -1)]
    [InlineData(true, -1)]
    public void ForceAreaPushesAndBlowsWindFromTheUpwindEdge(bool flipped, int dir)
    {
        PlayFirstLevel();
        GameObject wind = Engine.Prefab("wind");
        wind.AddComponent<WindCrisp>();
        GameObject box = Make("windBox", Level, 0, 3);
        box.AddComponent<SpriteRenderer>().flipX = flipped;
        GameObject zone = Make("area", box.transform, 0, 3);
        Draw(zone, 4, 2);
        // crispStone is the prefab the area spawns as wind pieces; the area is a 4 × 2 sprite
        // centred on (0, 3).
        ForceArea area = zone.AddComponent<ForceArea>();
        area.crispStone = wind;
        Rigidbody2D crate = Crate(1, 3, 1, 1);
        Engine.Frame();
        // With dir still 0 the area gives no push.
        Assert.Equal(0, Push(crate).x);
        area.dir = dir;
        // The wind's real direction is dir, reversed when the parent's sprite is flipped; for
        // example, flipped with dir 1 blows left.
        int way = flipped ? -dir : dir;
        // One frame adds 0.16 × way to the crate's x velocity.
        Assert.Equal(0.16f * way, Push(crate).x, 3);
        Engine.Seconds(0.3f);
        // Started on the upwind edge and drift 0.2 a frame.
        GameObject[] crisps = Crisps();
        float[] xs = crisps.Select(c => c.transform.position.x).ToArray();
        Assert.NotEmpty(xs);
        // Maps each x to the number of 0.2 steps drifted from the upwind edge at x = -2 × way; for
        // example, with way 1, x = -1.4 gives (0.6) × 5 = 3.
        foreach (float n in xs.Select(x => (x + 2 * way) * 5 * way))
        {
            // Whole step counts from 0 to 15 mean every piece starts on that edge and moves in
            // exact 0.2 steps.
            Assert.InRange(n - System.Math.Round(n), -0.01, 0.01);
            Assert.InRange(n, 0, 15);
        }
        // Pieces spawn at heights within the area's 2-unit span, 2 to 4.
        Assert.All(crisps, c => Assert.InRange(c.transform.position.y, 2, 4));
        Engine.Frame();
        for (int i = 0; i < xs.Length; i++)
        {
            // A piece may be destroyed during the frame; each survivor has moved exactly 0.2 ×
            // way.
            Assert.True(crisps[i] == null || System.Math.Abs(crisps[i].transform.position.x - xs[i] - 0.2f * way) < 1e-3);
        }
        // With dir back at 0, every piece is gone within 1.1 s.
        area.dir = 0;
        Engine.Seconds(1.1f);
        Assert.Empty(Crisps());
    }

    static GameObject Trigger<T>(string name, float y) where T : Component
    {
        // A 1 × 1 trigger at (0, y) carrying component T; the frame lets T start before contacts
        // arrive.
        BoxCollider2D box = Box(name, 0, y, 1, 1);
        box.isTrigger = true;
        box.gameObject.AddComponent<T>();
        Engine.Frame();
        return box.gameObject;
    }

    [Fact]
    public void StopHoldsABalloonAndNStartsTheNextLevel()
    {
        PlayFirstLevel();
        GameObject stop = Trigger<StopTrigger>("stop", 5);
        Transform torso = Hero.Find("torso");
        // The torso's contact leaves its constraints unchanged; only the balloon's contact freezes
        // that balloon's rotation.
        Enter(stop, torso);
        Assert.Equal(RigidbodyConstraints2D.None, torso.GetComponent<Rigidbody2D>().constraints);
        Enter(stop, Hero.GetChild(0));
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, Hero.GetChild(0).GetComponent<Rigidbody2D>().constraints);
        // The stop's collider is still enabled at 0.9 s and disabled by 1.1 s.
        Engine.Seconds(0.9f);
        Assert.True(stop.GetComponent<Collider2D>().enabled);
        Engine.Seconds(0.2f);
        Assert.False(stop.GetComponent<Collider2D>().enabled);
        Engine.PressKey(KeyCode.N);
        // N starts the next level, so levelId goes from 0 to 1 and the old level's stop object is
        // destroyed.
        Assert.Equal(1, Ctrl.levelId);
        Assert.True(stop == null);
    }

    [Fact]
    public void StopNKeyGoesToTheNextChapterButNotPastTheLast()
    {
        PlayFirstLevel();
        // From the last level of chapter 0, N moves on to level 0 of chapter 1.
        Ctrl.StartLevel(0, Ctrl.GetChapterDataBaseById(0).levelCount - 1);
        Trigger<StopTrigger>("stop", 5);
        Engine.PressKey(KeyCode.N);
        Assert.Equal(new[] { 1, 0 }, new[] { Ctrl.chapterId, Ctrl.levelId });
        int last = Ctrl.GetChapterDataBaseById(4).levelCount - 1;
        // At chapter 4's last level, N leaves the chapter, the level and even the level object
        // unchanged.
        Ctrl.StartLevel(4, last);
        Level level = Ctrl.curLevel;
        Trigger<StopTrigger>("stop", 5);
        Engine.PressKey(KeyCode.N);
        Assert.Equal(new[] { 4, last }, new[] { Ctrl.chapterId, Ctrl.levelId });
        Assert.Same(level, Ctrl.curLevel);
    }

    [Fact]
    public void TopPlaysTheSuccessSoundOnceForABalloon()
    {
        PlayFirstLevel();
        GameObject top = Trigger<TopTrigger>("top", 6);
        // A torso contact is ignored; the first balloon contact plays the success sound and
        // destroys the trigger, so it cannot fire twice.
        Enter(top, Hero.Find("torso"));
        Assert.False(Playing("BHSuccess"));
        Enter(top, Hero.GetChild(0));
        Assert.True(Playing("BHSuccess"));
        Assert.True(top == null);
    }

    [Fact]
    public void SafeboxGuardsWhatIsInsideAndABalloonThatLeftCanPop()
    {
        PlayFirstLevel();
        GameObject safe = Trigger<Safebox>("safebox", -1);
        GameObject spike = Trigger<Harmer>("spike", 7);
        GameObject balloon = Hero.GetChild(0).gameObject;
        Enter(safe, Hero.Find("torso"));
        // Both the torso and the balloon enter the safebox, so the spike contact that follows does
        // not cost a star.
        Enter(safe, balloon.transform);
        Enter(balloon, spike.transform);
        Assert.Equal(3, Ctrl.playUI.starCount);
        // Once the balloon leaves, the same spike takes the stars from 3 to 2, and within 1.1 s
        // the balloon is destroyed.
        safe.SendMessage("OnTriggerExit2D", balloon.GetComponent<Collider2D>());
        Enter(balloon, spike.transform);
        Assert.Equal(2, Ctrl.playUI.starCount);
        Engine.Seconds(1.1f);
        Assert.True(balloon == null);
    }

    [Fact]
    public void SetParentRidesOnItsNamedTargetsAndStepsOff()
    {
        PlayFirstLevel();
        SetParent rider = Make("rider", Level, 0, 2).AddComponent<SetParent>();
        rider.targetName = "platform";
        rider.targetName2 = "lift";
        Collider2D platform = Box("platform", 0, 1, 2, 1);
        Collider2D lift = Box("lift", 3, 1, 2, 1);
        Collider2D wall = Box("wall", -3, 1, 1, 1);
        // A collision with an object named targetName makes the rider a child of it, so it moves
        // with the platform.
        rider.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(platform));
        Assert.Same(platform.transform, rider.transform.parent);
        platform.transform.position += new Vector3(1, 0, 0);
        // When the collision ends, the rider goes back under the level but keeps its carried world
        // position of (1, 2).
        rider.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(platform));
        Assert.Same(Level, rider.transform.parent);
        Near(1, 2, rider.transform);
        // The wall's name matches neither target, so neither a trigger nor a collision with it
        // changes the parent.
        Enter(rider.gameObject, wall);
        rider.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall));
        Assert.Same(Level, rider.transform.parent);
        // The lift, named by targetName2, is joined through trigger contact and left through
        // OnTriggerExit2D.
        Enter(rider.gameObject, lift);
        Assert.Same(lift.transform, rider.transform.parent);
        rider.gameObject.SendMessage("OnTriggerExit2D", lift);
        Assert.Same(Level, rider.transform.parent);
    }

    [Fact]
    public void AdjustPositionSnapsToItsCameraBorder()
    {
        PlayFirstLevel();
        AdjustPosition[] sides = new AdjustPosition[4];
        for (int i = 0; i < 4; i++)
        {
            sides[i] = Make("entry", Level, 1, 1).AddComponent<AdjustPosition>();
            // The enum values 0–3 are cast in order; the results show 0 = top, 1 = bottom, 2 =
            // left and 3 = right.
            sides[i].ePosition = (EAdjustPosition)i;
            sides[i].offset = new Vector3(0, -0.5f, 0);
        }
        // The snapping happens within 0.1 s.
        Engine.Seconds(0.1f);
        // Top and bottom keep x and put y at the border ±5 plus the offset (5 - 0.5 = 4.5, -5 -
        // 0.5 = -5.5).
        Near(1, 4.5f, sides[0].transform);
        Near(1, -5.5f, sides[1].transform);
        // Left and right put x on a border of ±2.8125 (5 × 0.5625) and add the offset to the
        // starting y, giving 1 - 0.5 = 0.5.
        Near(-2.8125f, 0.5f, sides[2].transform);
        Near(2.8125f, 0.5f, sides[3].transform);
    }

    [Fact]
    public void BackgroundCameraTakesTheGameCamerasSize()
    {
        PlayFirstLevel();
        Camera.main.orthographicSize = 7;
        Camera bg = Make("bgCamera", Level, 0, 0).AddComponent<Camera>();
        bg.gameObject.AddComponent<BgCamera>();
        Engine.Frame();
        // After one frame the background camera copies the main camera's orthographicSize.
        Assert.Equal(7, bg.orthographicSize);
    }

    [Fact]
    public void FollowCameraKeepsItsOffsetFromItsTarget()
    {
        PlayFirstLevel();
        // The camera is made with a null parent, so it stays in place whatever happens to the
        // level.
        camara cam = Make("camera", null, 0, 0).AddComponent<camara>();
        cam.myPlay = Hero.Find("torso");
        cam.myPos = new Vector3(0, 1, -10);
        cam.myPlay.position += new Vector3(1, 2, 0);
        Engine.Frame();
        // After one frame the camera sits exactly at the target's moved position plus myPos.
        Assert.Equal(cam.myPlay.position + cam.myPos, cam.transform.position);
    }

    [Fact]
    public void CloudDriftsByItsSizeAndWrapsFromLeftToRight()
    {
        PlayFirstLevel();
        GameObject c = Make("cloud", Level, -15.93f, 2);
        // At scale 2 the cloud drifts 0.05 left per frame.
        c.transform.localScale = new Vector3(2, 2, 1);
        c.AddComponent<cloud>();
        Engine.Frame();
        // One more step would take it to -16.03, so on the next frame it wraps to x = 16 and keeps
        // drifting from there.
        Near(-15.98f, 2, c.transform);
        Engine.Frame();
        Near(16, 2, c.transform);
        Engine.Frame();
        Near(15.95f, 2, c.transform);
    }

    [Fact]
    public void BackgroundsScrollTheirMaterial()
    {
        PlayFirstLevel();
        Renderer sea = Make("sea", Level, 0, 0).AddComponent<MeshRenderer>();
        sea.gameObject.AddComponent<ScrollUV>().scrollSpeed_Y = 0.25f;
        Renderer sky = Make("sky", Level, 0, 0).AddComponent<MeshRenderer>();
        sky.gameObject.AddComponent<bgsky>()._Speed = 0.1f;
        Renderer back = Make("bg", Level, 0, 0).AddComponent<MeshRenderer>();
        back.gameObject.AddComponent<BGController>();
        Engine.Frames(5);
        // The expected offsets use the time one frame before Time.time, so the scroll trails the
        // clock by a frame.
        float t = Time.time - Engine.FrameTime;
        // Left at its default setting, ScrollUV moves x at 0.5 per second; y uses the 0.25 set
        // above, and bgsky moves x at its _Speed of 0.1.
        Assert.Equal(t * 0.5f, sea.material.mainTextureOffset.x, 4);
        Assert.Equal(t * 0.25f, sea.material.mainTextureOffset.y, 4);
        Assert.Equal(t * 0.1f, sky.material.mainTextureOffset.x, 4);
        // BGController's offset is a fixed 0.1 after five frames, not a rate.
        Assert.Equal(0.1f, back.material.mainTextureOffset.x, 4);
    }

    [Fact]
    public void AnkleSwaysBetweenMinus30And30Forever()
    {
        PlayFirstLevel();
        Transform a = Make("ankle", Level, 0, 0).AddComponent<ankle>().transform;
        // Two rounds of 200 frames show the sway keeps reaching both ends and does not die away.
        for (int round = 0; round < 2; round++)
        {
            float min = 0, max = 0;
            for (int i = 0; i < 200; i++)
            {
                Engine.Frame();
                // eulerAngles.z is reported in 0–360, so angles above 180 are folded back to
                // negative.
                float z = a.eulerAngles.z > 180 ? a.eulerAngles.z - 360 : a.eulerAngles.z;
                min = System.Math.Min(min, z);
                max = System.Math.Max(max, z);
            }
            Assert.InRange(min, -30.01f, -29.5f);
            Assert.InRange(max, 29.5f, 30.01f);
        }
    }

    static EventTweenPosition MakeTween(bool loop, bool playOnStart)
    {
        GameObject root = Make("door", Level, 0, 0);
        EventTweenPosition tp = root.AddComponent<EventTweenPosition>();
        // The tween moves the child leaf, not the root, from (0, 0) to endPos over forwardTime and
        // back over backwardTime.
        tp.targetObject = Make("leaf", root.transform, 0, 0);
        tp.endPos = new Vector3(2, 0, 0);
        tp.forwardTime = tp.backwardTime = 1;
        tp.loop = loop;
        tp.playOnStart = playOnStart;
        return tp;
    }

    [Fact]
    public void TweenPositionMovesOutAndBackAndLoops()
    {
        PlayFirstLevel();
        Transform leaf = MakeTween(true, true).targetObject.transform;
        // Out in 1 s, back in 1 s and out again, since loop is set.
        Engine.Seconds(1);
        Near(2, 0, leaf, 0.05f);
        Engine.Seconds(1);
        Near(0, 0, leaf, 0.05f);
        Engine.Seconds(1);
        Near(2, 0, leaf, 0.05f);
    }

    [Fact]
    public void TweenPositionPlaysOnPAndWithoutCallbackStaysOut()
    {
        PlayFirstLevel();
        Transform leaf = MakeTween(false, false).targetObject.transform;
        // Without playOnStart the leaf stays at the origin until P is pressed.
        Engine.Seconds(1);
        Near(0, 0, leaf);
        Engine.PressKey(KeyCode.P);
        Engine.Seconds(1.5f); // out, then half way back
        Assert.Equal(1, leaf.position.x, 1);
        // A second press of P brings the leaf back to x ≈ 0 at once, and it then stays there for
        // 3.5 s.
        Engine.PressKey(KeyCode.P);
        Assert.Equal(0, leaf.position.x, 1);
        Engine.Seconds(3.5f);
        Near(0, 0, leaf);
        EventTweenPosition once = MakeTween(true, true);
        // With haveCallBack off, even a looping tween stays at endPos instead of coming back.
        once.haveCallBack = false;
        Engine.Seconds(2.5f);
        Near(2, 0, once.targetObject.transform);
    }

    [Fact]
    public void HeroShowAndUIHeroWearTheSkinsSprites()
    {
        PlayFirstLevel();
        SkinData skin = Ctrl.GetCurSkinData();
        HeroShow hero = Hero.GetComponent<HeroShow>();
        // Winning the level brings up the result UI whose uiHero is checked alongside the in-level
        // hero.
        Run("send win OnTriggerEnter2D torso");
        UIHero ui = Ctrl.resultUI.uiHero;
        // One arm sprite serves both arms and one leg sprite both legs, in the order head, body,
        // armL, armR, legL, legR.
        Sprite[] worn = { skin.headSprite, skin.bodySprite, skin.armSprite, skin.armSprite, skin.legSprite, skin.legSprite };
        Assert.Equal(worn, new[] { hero.head, hero.body, hero.armL, hero.armR, hero.legL, hero.legR }.Select(r => r.sprite));
        Assert.Equal(worn, new[] { ui.head, ui.body, ui.armL, ui.armR, ui.legL, ui.legR }.Select(i => i.sprite));
    }

    static bool Guide(int chapter, int level)
    {
        // Starts the given level and runs a frame, then reports whether the hero's tapGuide child
        // is shown.
        Ctrl.StartLevel(chapter, level);
        Engine.Frame();
        return Hero.Find("tapGuide").gameObject.activeSelf;
    }

    [Fact]
    public void TapGuideShowsOnlyOnTheFirstTwoLevelsWhilePlaying()
    {
        PlayFirstLevel();
        // While the play UI is up, the guide shows on level 1 of chapter 0 but not on level 2 or
        // on chapter 1.
        Assert.True(Guide(0, 1));
        Assert.False(Guide(0, 2));
        Assert.False(Guide(1, 0));
        Ctrl.playUI.Hide();
        // With the play UI hidden, the same level 2 does show the guide.
        Assert.True(Guide(0, 2));
    }

    [Fact]
    public void TappingTheHeroFreesBothBalloonsAndHidesTheGuide()
    {
        PlayFirstLevel();
        Run("tap torso");
        HeroShow hero = Hero.GetComponent<HeroShow>();
        // OR-ing the two constraints equals None only when both balloons are fully free.
        Assert.Equal(RigidbodyConstraints2D.None, hero.balloonRigidbodyL.constraints | hero.balloonRigidbodyR.constraints);
        Assert.False(Hero.Find("tapGuide").gameObject.activeSelf);
    }

    // A panel: panel/{text}, panel/btnOK/Text, the OK button wired to OnClick.
    static GameObject Panel<T>(string text) where T : MonoBehaviour
    {
        // The panel is built under Ctrl and kept inactive until all its children exist, so T's
        // start-up code finds panel, text and btnOK in place.
        GameObject root = Make(typeof(T).Name, Ctrl.transform, 0, 0);
        root.SetActive(false);
        Transform panel = Make("panel", root.transform, 0, 0).transform;
        Make(text, panel, 0, 0).AddComponent<Text>();
        GameObject ok = Make("btnOK", panel, 0, 0);
        Make("Text", ok.transform, 0, 0).AddComponent<Text>();
        T piece = root.AddComponent<T>();
        // The OK button forwards its click to the panel's OnClick by message.
        ok.AddComponent<Button>().onClick.AddListener(() => piece.gameObject.SendMessage("OnClick"));
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Reads the first Text at or below panel/{path}, so "btnOK" finds its child label.
    /// </summary>
    static string Label(GameObject panel, string path)
        => panel.transform.Find("panel").Find(path).GetComponentInChildren<Text>().text;

    [Fact]
    public void InstructionShowsItsTextsAndHoldsTheGameUntilOK()
    {
        PlayFirstLevel();
        GameObject panel = Panel<PanelInstruction>("txtInstruction");
        Assert.Equal("点击、拖动各种机关，保护好气球，带着英雄飞到顶部！", Label(panel, "txtInstruction"));
        Assert.Equal("确定", Label(panel, "btnOK"));
        Engine.Frame();
        // After one frame the instruction panel has set timeScale to 0.
        Assert.Equal(0, Time.timeScale);
        Engine.Seconds(2);
        // Two seconds later the one-star timer still reads "60", so time stood still while the
        // panel was open.
        Assert.Equal("60", Ctrl.playUI.oneStarText.text);
        // OK hides the panel and brings timeScale back to 1.
        Run("click btnOK");
        Assert.False(panel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NoAdsShowsItsTextsAndHoldsTheGameUntilOK()
    {
        PlayFirstLevel();
        GameObject panel = Panel<PanelNoAds>("txtNoAds");
        Assert.Equal("广告还没准备好，请稍后再试", Label(panel, "txtNoAds"));
        // Unlike the instruction panel, this one has already paused the game before any frame
        // runs.
        Assert.Equal(0, Time.timeScale);
        Run("click btnOK");
        Assert.False(panel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }
}
