/*
 * Builds single hazard pieces by hand inside level 1-1 and checks how they react to bullets,
 * harmers, balloons, taps and passing time. Each test first plays the level, then adds a
 * GameObject under it with the needed components. It feeds the piece contacts directly through
 * SendMessage instead of running physics, and steps the engine by frames or seconds to see delayed
 * results. Results are read from animator triggers, ConstantForce2D lift, the play screen's stars,
 * the sound manager's sources, and Unity's == null on destroyed objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BalloonUp;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The hazard pieces of a level, each built inside level 1-1 as a scene would hold it.
public class PieceHazardTests : GameTest
{
    static Transform Hero
    {
        get { return GameObject.Find("newHero(Clone)").transform; }
    }

    static GameObject Balloon(int i)
    {
        // The tests treat the hero's children 0 and 1 as its two balloons.
        return Hero.GetChild(i).gameObject;
    }

    // An object under the level, at that world position, with those components.
    static GameObject Piece(string name, float x, float y, params Type[] parts)
    {
        // The piece is parented to the current level, then moved to the given world position.
        GameObject go = Scenes.Child(Ctrl.curLevel.transform, name);
        go.transform.position = new Vector3(x, y, 0);
        foreach (Type t in parts)
        {
            go.AddComponent(t);
        }
        return go;
    }

    static GameObject Harmer(float force, bool trigger = false, params Type[] parts)
    {
        // harmForce is the contact speed from which a solid harmer does damage, as the hits at 4.9
        // and 5 show. Any extra parts are added before the collider and the Harmer.
        GameObject go = Piece("harmer", 0, 9, parts);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        go.AddComponent<Harmer>().harmForce = force;
        return go;
    }

    // A shot as an enemy names it.
    static GameObject Bullet()
    {
        // Instantiate appends (Clone) to the name, so the shot is renamed to plain bullet.
        GameObject shot = Object.Instantiate((GameObject)Resources.Load("bullet"), Ctrl.curLevel.transform);
        shot.name = "bullet";
        return shot;
    }

    // Contacts as the physics engine reports them.
    static void Enter(GameObject go, GameObject other)
    {
        // SendMessage calls the handler directly with the other object's collider, skipping the
        // physics step.
        go.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    static void Hit(GameObject go, GameObject other, float speed)
    {
        // The Collision2D carries a straight-up relative velocity of the given speed, which the
        // pieces compare with harmForce.
        go.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>(), new Vector2(0, speed)));
    }

    static List<string> Triggers(GameObject go)
    {
        // The animator keeps a list of every trigger set, so a piece that went off twice would
        // show two entries.
        return go.GetComponent<Animator>().triggers;
    }

    static Vector2 Lift(GameObject go)
    {
        return go.GetComponent<ConstantForce2D>().force;
    }

    static bool Playing(string clip)
    {
        // Any audio source on the sound manager that is playing the named clip counts.
        return SoundManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
    }

    static void AssertStars(int n)
    {
        Assert.Equal(n, Ctrl.playUI.starCount);
        // Checks both the play screen's star count and how many star objects are shown.
        Assert.Equal(n, Ctrl.playUI.stars.Count(s => s.activeSelf));
    }

    [Fact]
    public void BulletPopsABalloonAndTheOtherLiftsHarder()
    {
        PlayFirstLevel();
        // A bullet pops the left balloon, costing one star. Its lift falls from 60 to 0, while the
        // right balloon's doubles to 120.
        GameObject left = Balloon(0), right = Balloon(1);
        GameObject bullet = Bullet();
        Enter(left, bullet);
        Engine.Frame();
        AssertStars(2);
        Assert.Equal(new[] { "explode" }, Triggers(left));
        Assert.True(Playing("balloon"));
        Assert.Equal(Vector2.zero, Lift(left));
        Assert.Equal(new Vector2(0, 120), Lift(right));
        // A popped balloon ignores further hits.
        Enter(left, bullet);
        Enter(left, Harmer(1, true));
        Hit(left, Harmer(1), 9);
        // The bullet-popped balloon is still present after 0.9 s and gone by 1.0 s.
        Engine.Seconds(0.9f);
        AssertStars(2);
        Assert.Single(Triggers(left));
        Assert.False(left == null);
        Engine.Seconds(0.1f);
        Assert.True(left == null);
    }

    [Fact]
    public void TriggerAndHardHarmersPopBalloons()
    {
        PlayFirstLevel();
        GameObject left = Balloon(0), right = Balloon(1);
        // Through the trigger path only a trigger harmer pops.
        Enter(left, Harmer(1));
        // A non-trigger harmer entering through OnTriggerEnter2D leaves all three stars.
        AssertStars(3);
        Enter(left, Harmer(1, true));
        AssertStars(2);
        // The popped balloon's collider is turned off.
        Assert.False(left.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(new Vector2(0, 120), Lift(right));
        // A solid harmer pops from its harmForce up.
        GameObject stone = Harmer(5);
        // At 4.9 against harmForce 5 nothing happens. At exactly 5 the balloon pops, so the
        // threshold is inclusive.
        Hit(right, stone, 4.9f);
        AssertStars(2);
        Hit(right, stone, 5);
        AssertStars(1);
        Assert.Equal(new[] { "explode" }, Triggers(right));
        Assert.False(right.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(Vector2.zero, Lift(right));
        // 0.32 s after the collision pop the right balloon is destroyed, while the trigger-popped
        // left one is still there.
        Engine.Seconds(0.32f);
        Assert.True(right == null);
        Assert.False(left == null);
    }

    [Fact]
    public void ExplodeAllPopsBothBalloonsButARocketNone()
    {
        PlayFirstLevel();
        GameObject left = Balloon(0), right = Balloon(1);
        // A harmer that is also a Rocket pops nothing, even at speed 9 against harmForce 1.
        Hit(left, Harmer(1, false, typeof(Animator), typeof(Rocket)), 9);
        AssertStars(3);
        GameObject spike = Harmer(1);
        spike.GetComponent<Harmer>().explodeAll = true;
        // With explodeAll, one hit pops both balloons and takes the stars from 3 to 1.
        Hit(right, spike, 1);
        AssertStars(1);
        Assert.Equal(new[] { "explode" }, Triggers(left));
        Assert.Equal(new[] { "explode" }, Triggers(right));
        Engine.Seconds(0.32f);
        Assert.True(left == null && right == null);
    }

    [Fact]
    public void SafeBalloonNeverPops()
    {
        PlayFirstLevel();
        GameObject left = Balloon(0);
        // safe true makes the balloon ignore bullets, both kinds of harmer, explodeAll and even a
        // direct explode() call. It keeps its lift of 60 through 1.2 s.
        left.SendMessage("safe", true);
        GameObject spike = Harmer(1);
        spike.GetComponent<Harmer>().explodeAll = true;
        Enter(left, Bullet());
        Enter(left, Harmer(1, true));
        Hit(left, Harmer(1), 9);
        Hit(left, spike, 9);
        left.GetComponent<Balloon>().explode();
        Engine.Seconds(1.2f);
        AssertStars(3);
        Assert.Empty(Triggers(left));
        Assert.Equal(new Vector2(0, 60), Lift(left));
        // safe false makes the balloon poppable again.
        left.SendMessage("safe", false);
        Enter(left, Bullet());
        AssertStars(2);
    }

    [Fact]
    public void SimpleBalloonPopsOnBulletsAndHarmersUnlessSafe()
    {
        PlayFirstLevel();
        // Builds a kite with a rope and four SimpleBalloons, each with its own animator, lift and
        // collider; the fourth is made safe.
        GameObject kite = Piece("kite", 3, 0);
        Scenes.Child(kite.transform, "rope");
        GameObject[] b = new GameObject[4];
        for (int i = 0; i < b.Length; i++)
        {
            b[i] = Scenes.Child(kite.transform, "balloon");
            b[i].AddComponent<Animator>();
            b[i].AddComponent<ConstantForce2D>().force = new Vector2(0, 60);
            b[i].AddComponent<CircleCollider2D>();
            b[i].AddComponent<SimpleBalloon>();
        }
        b[3].SendMessage("safe", true);
        Engine.Frame();
        GameObject stone = Harmer(5);
        Enter(b[0], Bullet());
        Enter(b[1], Harmer(1, true));
        // b[2] takes one solid hit below the stone's harmForce of 5, then one at it.
        Hit(b[2], stone, 4.9f);
        Assert.Empty(Triggers(b[2]));
        Hit(b[2], stone, 5);
        Enter(b[3], Bullet());
        Enter(b[3], Harmer(1, true));
        Hit(b[3], stone, 9);
        b[3].GetComponent<SimpleBalloon>().explode();
        // Each of the first three balloons is set off once and loses both its lift and its
        // collider.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(new[] { "explode" }, Triggers(b[i]));
            Assert.Equal(Vector2.zero, Lift(b[i]));
            Assert.False(b[i].GetComponent<CircleCollider2D>().enabled);
        }
        Assert.True(Playing("balloon"));
        Assert.Empty(Triggers(b[3]));
        // The three popped balloons are destroyed within 0.32 s. The safe one stays, and pops once
        // made unsafe.
        Engine.Seconds(0.32f);
        Assert.True(b[0] == null && b[1] == null && b[2] == null);
        Assert.False(b[3] == null);
        b[3].SendMessage("safe", false);
        Enter(b[3], Bullet());
        Assert.Equal(new[] { "explode" }, Triggers(b[3]));
    }

    static GameObject Bee(float x, float y)
    {
        // The bee is itself a harmer with harmForce 3. Its gravity is off, so only its
        // ConstantForce2D moves it.
        GameObject bee = Piece("bee", x, y, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(ConstantForce2D), typeof(CircleCollider2D), typeof(Animator), typeof(Bee));
        bee.GetComponent<Rigidbody2D>().gravityScale = 0;
        bee.AddComponent<Harmer>().harmForce = 3;
        return bee;
    }

    [Fact]
    public void BeeChasesTheBalloonsFacingTheHero()
    {
        PlayFirstLevel();
        // The right bee starts level with balloon 0, eight units to the right. The left bee starts
        // low on the other side.
        GameObject right = Bee(8, Balloon(0).transform.position.y), left = Bee(-8, -3);
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame();
            Vector2 force = right.GetComponent<ConstantForce2D>().force;
            // Every frame the right bee pushes with a force of magnitude 5, almost all of it
            // leftward (x below −4.5), with its sprite flipped. The left bee stays unflipped.
            Assert.Equal(5, force.magnitude, 3);
            Assert.True(force.x < -4.5f);
            Assert.True(right.GetComponent<SpriteRenderer>().flipX);
            Assert.False(left.GetComponent<SpriteRenderer>().flipX);
        }
    }

    [Fact]
    public void HarmerAtItsForceKillsABeeAndExplodes()
    {
        PlayFirstLevel();
        GameObject bee = Bee(3, 0);
        GameObject stone = Harmer(5, false, typeof(Animator), typeof(Exlosive));
        Engine.Frame();
        // A hit below harmForce does nothing, and neither does another bee hitting at speed 20.
        Hit(bee, stone, 4.9f);
        Hit(bee, Bee(4, 0), 20);
        Assert.Empty(Triggers(bee));
        Hit(bee, stone, 5);
        // From harmForce 5 the bee dies. It turns black, plays die, falls under gravity with its
        // push off, its collider becomes a trigger and its Harmer is removed. The Exlosive stone
        // goes off too.
        Engine.Frame();
        Assert.Equal(Color.black, bee.GetComponent<SpriteRenderer>().color);
        Assert.Equal(new[] { "die" }, Triggers(bee));
        Assert.Equal(1, bee.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(bee.GetComponent<ConstantForce2D>().enabled);
        Assert.True(bee.GetComponent<CircleCollider2D>().isTrigger);
        Assert.True(bee.GetComponent<Harmer>() == null);
        Assert.Equal(new[] { "explode" }, Triggers(stone));
    }

    static List<GameObject> Shots()
    {
        // Only objects named bullet, with a Bullet component and x above −500, count as live
        // shots.
        return Engine.AllObjects.Where(g => g.name == "bullet" && g.GetComponent<Bullet>() != null && g.transform.position.x > -500).ToList();
    }

    [Fact]
    public void EnemyShootsAheadEveryFifthOfASecond()
    {
        PlayFirstLevel();
        Piece("enemy", 2, 1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(enemy));
        // Two enemies stand at x = ±2, and the left one is flipped to face left.
        GameObject back = Piece("enemy", -2, 1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(enemy));
        back.GetComponent<SpriteRenderer>().flipX = true;
        Engine.Frame();
        while (Shots().Count == 0)
        {
            Engine.Frame();
        }
        float first = Time.time;
        List<GameObject> shots = Shots().OrderBy(g => g.transform.position.x).ToList();
        // Each first shot appears half a unit ahead of its enemy, at ±2.5, and the flipped enemy's
        // shot is flipped too.
        Assert.Equal(new Vector3(-2.5f, 1, 0), shots[0].transform.position);
        Assert.Equal(new Vector3(2.5f, 1, 0), shots[1].transform.position);
        Assert.True(shots[0].GetComponent<SpriteRenderer>().flipX);
        Engine.Seconds(0.1f);
        // 0.1 s later each shot has moved one unit outward, which is ten units a second.
        Assert.Equal(-3.5f, shots[0].transform.position.x, 3);
        Assert.Equal(3.5f, shots[1].transform.position.x, 3);
        Engine.Seconds(0.9f);
        // Over one second each enemy fires six shots, at 0, 0.2 and so on up to 1.0 s, giving 12
        // in all.
        Assert.Equal(12, Shots().Count);
        Assert.True(Playing("arrow"));
        // Shots live three seconds: the first pair is still there 2.95 s after firing and gone at
        // 3.0 s.
        Engine.Seconds(first + 2.95f - Time.time);
        Assert.False(shots[0] == null);
        Engine.Seconds(0.05f);
        Assert.True(shots[0] == null && shots[1] == null);
    }

    [Fact]
    public void ShotStopsOnAnythingButBalloonsAndBullets()
    {
        PlayFirstLevel();
        GameObject enemy = Piece("enemy", 2, 1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(enemy));
        Engine.Seconds(0.3f);
        GameObject shot = Shots()[0];
        // The shot passes through a balloon and another bullet. It is destroyed within two frames
        // of touching the torso, without taking a star.
        Enter(shot, Balloon(0));
        Enter(shot, Bullet());
        Engine.Frames(3);
        Assert.False(shot == null);
        Enter(shot, Hero.Find("torso").gameObject);
        Engine.Frames(2);
        Assert.True(shot == null);
        AssertStars(3);
    }

    [Fact]
    public void HardHarmerKillsTheEnemy()
    {
        PlayFirstLevel();
        GameObject enemy = Piece("enemy", 2, 1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(enemy));
        GameObject stone = Harmer(5);
        Engine.Seconds(0.5f);
        // A 4.9 hit leaves the enemy white, and a hit at 5 kills it.
        Hit(enemy, stone, 4.9f);
        Assert.Equal(Color.white, enemy.GetComponent<SpriteRenderer>().color);
        Hit(enemy, stone, 5);
        Engine.Seconds(0.25f);
        // Once dead, the enemy fires no more shots from 0.25 s after the hit.
        int shots = Shots().Count;
        Engine.Seconds(0.25f);
        Color c = enemy.GetComponent<SpriteRenderer>().color;
        // Half a second after the hit the enemy is black and partly faded. It is still present at
        // 0.95 s and gone by 1.02 s.
        Assert.True(c.r == 0 && c.g == 0 && c.b == 0 && c.a > 0 && c.a < 1);
        Engine.Seconds(0.45f);
        Assert.False(enemy == null);
        Assert.Equal(shots, Shots().Count);
        Engine.Seconds(0.07f);
        Assert.True(enemy == null);
    }

    static GameObject Cloud(float x, float y)
    {
        GameObject cloud = Piece("cloud", x, y, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Cloud));
        // The cloud sprite is 2.4 by 1 units.
        cloud.GetComponent<SpriteRenderer>().sprite = new Sprite { size = new Vector2(2.4f, 1) };
        return cloud;
    }

    static List<GameObject> Flakes(GameObject cloud)
    {
        return cloud.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.GetComponent<SnowCrisp>() != null).ToList();
    }

    [Fact]
    public void CloudSnowsFromUnderItsWidth()
    {
        PlayFirstLevel();
        GameObject cloud = Cloud(3, 4);
        // Half a second of snow gives 11 to 13 flakes. Each starts at the cloud's height, y = 4,
        // within x 2 to 4, and falls as a dynamic body.
        Engine.Seconds(0.5f);
        List<GameObject> flakes = Flakes(cloud);
        Assert.InRange(flakes.Count, 11, 13);
        foreach (GameObject f in flakes)
        {
            Assert.InRange(f.transform.position.x, 2, 4);
            Assert.Equal(4, f.transform.position.y);
            Rigidbody2D body = f.GetComponent<Rigidbody2D>();
            Assert.True(!body.isKinematic && body.velocity.y < 0);
        }
        // A flake that touches a balloon is destroyed on the next frame, without costing a star.
        Hit(flakes[0], Balloon(0), 0);
        Engine.Frame();
        Assert.True(flakes[0] == null);
        Assert.False(flakes[1] == null);
        AssertStars(3);
        // The first flakes are gone one second later, yet 23 to 26 fresh ones are present.
        Engine.Seconds(1);
        Assert.True(flakes.All(f => f == null));
        Assert.InRange(Flakes(cloud).Count, 23, 26);
    }

    [Fact]
    public void CloudGoesOffOnceOnABalloonOrAHardHarmer()
    {
        PlayFirstLevel();
        GameObject cloud = Cloud(3, 4), other = Cloud(-3, 4);
        GameObject stone = Harmer(5, false, typeof(Animator), typeof(Exlosive));
        Engine.Frame();
        // The first balloon sets the cloud off and is popped. The second contact finds the cloud
        // already gone off and leaves balloon 1 whole.
        Hit(cloud, Balloon(0), 0);
        Hit(cloud, Balloon(1), 0);
        AssertStars(2);
        Assert.Equal(new[] { "explode" }, Triggers(cloud));
        Assert.Equal(new[] { "explode" }, Triggers(Balloon(0)));
        Assert.Empty(Triggers(Balloon(1)));
        Assert.True(Playing("explosion"));
        // A solid harmer sets a cloud off only from its harmForce up, and the Exlosive stone goes
        // off with it.
        Hit(other, stone, 4.9f);
        Assert.Empty(Triggers(other));
        Hit(other, stone, 5);
        Assert.Equal(new[] { "explode" }, Triggers(other));
        Assert.Equal(new[] { "explode" }, Triggers(stone));
        // Both clouds are destroyed within 0.32 s.
        Engine.Seconds(0.32f);
        Assert.True(cloud == null && other == null);
    }

    static GameObject Explosive(float x, float harmForce = -1)
    {
        GameObject go = Piece("bomb", x, 3, typeof(Animator), typeof(BoxCollider2D), typeof(Exlosive));
        // A harmForce below zero, the default, adds no Harmer and leaves a plain explosive.
        if (harmForce >= 0)
        {
            go.AddComponent<Harmer>().harmForce = harmForce;
        }
        return go;
    }

    [Fact]
    public void ExplosivesChainIntoWhatSetsThemOff()
    {
        PlayFirstLevel();
        // bomb and near have no Harmer, mine has harmForce 2 and late has 0.
        GameObject bomb = Explosive(0), mine = Explosive(2, 2), late = Explosive(4, 0), near = Explosive(-2);
        Engine.Frame();
        // mine sets bomb off only from speed 2 and goes off with it. late is hit after bomb has
        // already gone off, so it stays whole even though its harmForce is 0.
        Hit(bomb, mine, 1.9f);
        Assert.Empty(Triggers(bomb));
        Hit(bomb, mine, 2);
        Hit(bomb, late, 9);
        Assert.Equal(new[] { "explode" }, Triggers(bomb));
        Assert.Equal(new[] { "explode" }, Triggers(mine));
        Assert.Empty(Triggers(late));
        // A balloon touching an explosive sets it off and is popped by it.
        Hit(near, Balloon(0), 0);
        Assert.Equal(new[] { "explode" }, Triggers(near));
        Assert.Equal(new[] { "explode" }, Triggers(Balloon(0)));
        AssertStars(2);
        Assert.True(Playing("explosion"));
        Engine.Seconds(0.32f);
        Assert.True(bomb == null && mine == null && near == null);
        Assert.False(late == null);
    }

    static GameObject Rocket(float x, float y)
    {
        return Piece("rocket", x, y, typeof(BoxCollider2D), typeof(Animator), typeof(Rocket));
    }

    [Fact]
    public void TappedRocketFliesFasterEachFrame()
    {
        PlayFirstLevel();
        GameObject rocket = Rocket(-3, 2), back = Rocket(3, 4);
        back.GetComponent<Rocket>().reverseDirection = true;
        Engine.Frame();
        // Tapping fires each rocket, and the reversed one flies toward negative x.
        Program.Tap(rocket);
        Program.Tap(back);
        Assert.True(Playing("rocket"));
        Engine.Frames(5);
        // The first five frames move each rocket 0.2 units and the next five another 0.7, so the
        // step grows frame by frame. The reversed rocket's y stays at 4.
        Assert.Equal(-2.8f, rocket.transform.position.x, 4);
        Assert.Equal(2.8f, back.transform.position.x, 4);
        Engine.Frames(5);
        Assert.Equal(-2.1f, rocket.transform.position.x, 4);
        Assert.Equal(4, back.transform.position.y);
    }

    [Fact]
    public void RocketExplodesOnceOnAnythingButABalloon()
    {
        PlayFirstLevel();
        GameObject rocket = Rocket(-3, 2), wall = Explosive(2), other = Explosive(4);
        rocket.transform.localEulerAngles = new Vector3(0, 0, 30);
        Engine.Frame();
        // Before it is fired, a rocket ignores contacts.
        Hit(rocket, wall, 0);
        Assert.Empty(Triggers(rocket));
        // The fire message launches the rocket.
        rocket.SendMessage("fire");
        Engine.Frames(3);
        Hit(rocket, Balloon(0), 0);
        Assert.Empty(Triggers(rocket));
        // Once flying, the rocket ignores a balloon. The first wall contact explodes both rocket
        // and wall, and the next contact does nothing.
        Hit(rocket, wall, 0);
        Hit(rocket, other, 0);
        Assert.Equal(new[] { "explode" }, Triggers(rocket));
        Assert.Equal(new[] { "explode" }, Triggers(wall));
        Assert.Empty(Triggers(other));
        // On exploding, the rocket's collider is turned off and its 30-degree tilt is reset to 0.
        // It then stays where it is, still present after 0.9 s and gone by 1.02 s.
        Assert.False(rocket.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(Vector3.zero, rocket.transform.localEulerAngles);
        Assert.True(Playing("explosion"));
        AssertStars(3);
        Vector3 at = rocket.transform.position;
        Engine.Seconds(0.9f);
        Assert.Equal(at, rocket.transform.position);
        Engine.Seconds(0.12f);
        Assert.True(rocket == null);
    }

    [Fact]
    public void SwitcherFiresItsItemsOnTheFirstClickOnly()
    {
        PlayFirstLevel();
        GameObject rocket = Rocket(-3, 2), other = Rocket(3, 4), later = Rocket(0, 6);
        // With TouchFire false, a tap does not launch this rocket.
        rocket.GetComponent<Rocket>().TouchFire = false;
        Switcher sw = Piece("switch", 0, 5, typeof(BoxCollider2D), typeof(Switcher)).GetComponent<Switcher>();
        // The null entry is passed over; any exception in a message would fail the test in
        // GameTest.Dispose.
        sw.controledItem = new[] { rocket, null, other };
        Engine.Frame();
        Program.Tap(rocket);
        Engine.Frames(5);
        Assert.Equal(-3, rocket.transform.position.x);
        Program.Tap(sw.gameObject);
        Engine.Frames(5);
        // The first tap on the switch fires both listed rockets. After the list is swapped, a
        // second tap fires nothing.
        Assert.True(rocket.transform.position.x > -3 && other.transform.position.x > 3);
        sw.controledItem = new[] { later };
        Program.Tap(sw.gameObject);
        Engine.Frames(5);
        Assert.Equal(0, later.transform.position.x);
    }

    [Fact]
    public void TapBurstsATouchableItem()
    {
        PlayFirstLevel();
        GameObject item = Piece("cage", 2, 2, typeof(BoxCollider2D), typeof(Animator), typeof(TouchableItem));
        Engine.Frame();
        Program.Tap(item);
        // A tap sets the item off and disables its collider, and the item is destroyed between
        // 0.28 s and 0.32 s later.
        Assert.Equal(new[] { "explode" }, Triggers(item));
        Assert.False(item.GetComponent<Collider2D>().enabled);
        Engine.Seconds(0.28f);
        Assert.False(item == null);
        Engine.Seconds(0.04f);
        Assert.True(item == null);
    }

    static GameObject Absorber()
    {
        GameObject go = Piece("vortex", 3, 3);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        // A 2 × 4 trigger at (3, 3) covers x 2 to 4 and y 1 to 5.
        box.size = new Vector2(2, 4);
        go.AddComponent<Absorber>();
        return go;
    }

    [Fact]
    public void AbsorberSwallowsTheHeroThatTouchesIt()
    {
        PlayFirstLevel();
        GameObject vortex = Absorber();
        Engine.Frame();
        GameObject torso = Hero.Find("torso").gameObject;
        float from = Vector2.Distance(torso.transform.position, vortex.transform.position);
        // Touching the torso pops both balloons at once, leaving one star.
        Enter(vortex, torso);
        AssertStars(1);
        Assert.Equal(new[] { "explode" }, Triggers(Balloon(0)));
        Assert.Equal(new[] { "explode" }, Triggers(Balloon(1)));
        Engine.Seconds(0.3f);
        // Within 0.3 s the torso is pulled more than two units closer, and after 0.52 s the hero
        // has no children left.
        Assert.True(Vector2.Distance(torso.transform.position, vortex.transform.position) < from - 2);
        Engine.Seconds(0.22f);
        Assert.Equal(0, Hero.childCount);
    }

    [Fact]
    public void AbsorberPullsInBodiesOfOtherGroupsInItsArea()
    {
        PlayFirstLevel();
        // inside, at (4, 5), lies in the area and under props. sibling, at (2, 1), lies in the
        // area but shares the vortex's parent, the level. far, at (3, 6.5), is under props but
        // above the area.
        GameObject vortex = Absorber(), props = Piece("props", 0, 0);
        GameObject inside = Piece("crate", 4, 5, typeof(BoxCollider2D), typeof(Rigidbody2D));
        GameObject sibling = Piece("crate", 2, 1, typeof(BoxCollider2D), typeof(Rigidbody2D));
        GameObject far = Piece("crate", 3, 6.5f, typeof(BoxCollider2D), typeof(Rigidbody2D));
        inside.transform.SetParent(props.transform, true);
        far.transform.SetParent(props.transform, true);
        Engine.Frames(2);
        Assert.True(Vector2.Distance(inside.transform.position, vortex.transform.position) < Vector2.Distance(new Vector2(4, 5), new Vector2(3, 3)));
        // A body being pulled has its mass set to 0.1 and is destroyed within 0.2 s more.
        Assert.Equal(0.1f, inside.GetComponent<Rigidbody2D>().mass);
        Engine.Seconds(0.2f);
        Assert.True(inside == null);
        Assert.Equal(new Vector3(2, 1, 0), sibling.transform.position);
        Assert.Equal(new Vector3(3, 6.5f, 0), far.transform.position);
        // far is taken only once it touches the vortex, and sibling is never moved.
        Enter(vortex, far);
        Engine.Seconds(0.22f);
        Assert.True(far == null);
        Assert.False(sibling == null);
    }

    [Fact]
    public void FlameStopsAtTheFirstBodyAndExplodesIt()
    {
        PlayFirstLevel();
        // Sets up a flame with a sprite 4 units wide at x −6, an eye child one unit to its right
        // at −5, and an Exlosive barrel at x −4.
        GameObject flame = Piece("flame", -6, 3, typeof(SpriteRenderer));
        flame.GetComponent<SpriteRenderer>().sprite = new Sprite { size = new Vector2(4, 0.5f) };
        Scenes.Child(flame.transform, "eye").transform.localPosition = new Vector3(1, 0, 0);
        flame.AddComponent<Flame>();
        GameObject barrel = Piece("barrel", -4, 3, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(Exlosive));
        Engine.Frame();
        // The flame is cut to 0.375 of its length: 0.375 × 4 = 1.5 units, reaching from −6 to
        // −4.5, half a unit short of the barrel's centre. The barrel goes off.
        Assert.Equal(0.375f, flame.transform.localScale.x, 4);
        Assert.Equal(new[] { "explode" }, Triggers(barrel));
        AudioSource sound = SoundManager.Instance.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "flame");
        Assert.True(sound.loop);
        // With the barrel destroyed, the flame returns to its full scale of 1. Its looping sound
        // plays until the flame is deactivated.
        Engine.Seconds(2);
        Assert.True(barrel == null);
        Assert.Equal(1, flame.transform.localScale.x);
        Assert.True(sound.isPlaying);
        flame.SetActive(false);
        Assert.False(sound.isPlaying);
    }
}
