/*
 * Drives the game through the stub engine one frame at a time and asserts on walking, jumping,
 * creature spawning and eating, traffic and path cars, crashes and the on-screen overlay. xUnit
 * builds a new instance for each test, so the constructor resets the static control state, seeds
 * Random, rebuilds the scene and steps one frame before every test. Run holds a key set for a
 * number of frames, RunUntil steps with no keys until a condition holds, and Click presses and
 * releases fire1 at a screen point. Test parallelization is off because Engine.scene, Input,
 * Control and AudioSource.played are static and shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's behaviour and the rules it rests on, all on the example's scene.</summary>
public class GameTests
{
    public GameTests()
    {
        // Control keeps these in static fields, so a test that paused, jumped or spent energy
        // would otherwise pass that state on to the next test.
        Control.Pause = Control.Jump = false;
        Control.Energy = 100;
        // With a fixed seed, every test sees the same sequence of random draws.
        UnityEngine.Random.InitState(1);
        Scene.Build();
        Run(1);
    }

    /// <summary>
    /// The key set replaces the held set, so calling Run with no keys releases every key, and the
    /// keys stay held for every frame of the run.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        Input.held = new HashSet<KeyCode>(keys);
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    /// <summary>
    /// done is checked before each step and once more after the loop, so a condition first met on
    /// the last allowed frame still returns true; the limit caps the number of steps.
    /// </summary>
    static bool RunUntil(Func<bool> done, int frames = 1000)
    {
        Input.held.Clear();
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        return done();
    }

    /// <summary>
    /// A click costs two frames, one pressed and one released, and the mouse position stays where
    /// it was set.
    /// </summary>
    static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.fire1 = true;
        Run(1);
        Input.fire1 = false;
        Run(1);
    }

    /// <summary>
    /// The player is looked up again on every use, so after a respawn this gives the new player
    /// object.
    /// </summary>
    static Transform Player => MainConroller.Instance.player.transform;
    /// <summary>
    /// Only active objects with an NPC component count, so creatures that are switched off and
    /// waiting for reuse are left out.
    /// </summary>
    static GameObject[] Creatures => Engine.scene.Where(g => g.activeSelf && g.GetComponent<NPC>() != null).ToArray();
    /// <summary>
    /// This scans every clip played since AudioSource.played was last cleared, which is why the
    /// tests clear it before checking a second jump.
    /// </summary>
    static bool Played(string clip) => AudioSource.played.Any(c => c.name == clip);
    static CarAI Car(int i) => Scene.Cars[i].GetComponent<CarAI>();

    [Fact]
    public void WalkAndTurn()
    {
        Run(50, KeyCode.W);
        Assert.Equal(5, Player.position.z, 3);
        Assert.Equal(1, Player.position.y);
        AudioSource steps = Player.GetComponent<AudioSource>();
        Assert.Equal("beton", steps.clip.name);
        // Volume is 1 while the player walks and drops to 0 one key-free frame later.
        Assert.Equal(1, steps.volume);
        Run(1);
        Assert.Equal(0, steps.volume);
        Run(50, KeyCode.D);
        Assert.Equal(90, Player.eulerAngles.y, 1);
        Assert.True(Player.position.x > 0.5f);
        Control.Pause = true;
        Vector3 held = Player.position;
        Run(20, KeyCode.W);
        Assert.Equal(held, Player.position);
        Control.Pause = false;
        // Moving Ground off layer 0 switches the footstep clip from beton to walk.
        GameObject.Find("Ground").layer = 1;
        Run(1);
        Assert.Equal("walk", steps.clip.name);
    }

    [Fact]
    public void JumpWithSpaceOrButtonOnlyFromTheGround()
    {
        Run(5, KeyCode.Space);
        Assert.True(Player.position.y > 2);
        Assert.True(Played("jump"));
        // Exact equality works because the stub's Move puts the bottom of the player on the box
        // below, rather than letting it sink into that box.
        Assert.True(RunUntil(() => Player.position.y == 1));
        AudioSource.played.Clear();
        // This is the Jump button's screen point, the same one the button test presses.
        Click(971, 222);
        Assert.True(Player.position.y > 1);
        Assert.True(Played("jump"));
        Run(60);
        AudioSource.played.Clear();
        // With the player in the air, a requested jump plays no sound and the flag is still
        // cleared.
        Player.position = new Vector3(0, 10, 0);
        Control.Jump = true;
        Run(1);
        Assert.False(Played("jump"));
        Assert.False(Control.Jump);
    }

    [Fact]
    public void HitEatsACreatureOnlyWithEnergyAndNotTwiceInASecond()
    {
        Run(100);
        GameObject[] two = Creatures;
        Assert.Equal(2, two.Length);
        // Both creatures are placed on the player at once, but only one is eaten and energy drops
        // from 100 to 90.
        foreach (GameObject creature in two) creature.transform.position = Vector3.zero;
        Run(1);
        Assert.Equal(90, Control.Energy);
        GameObject left = Assert.Single(two, c => c.activeSelf);
        left.transform.position = new Vector3(5, 0, 0);
        // After these 60 frames the one-second wait is over, so only the energy of 5 can block the
        // next hit.
        Run(60);
        Control.Energy = 5;
        left.transform.position = Vector3.zero;
        Run(1);
        Assert.True(left.activeSelf);
        Assert.Equal(5, Control.Energy);
    }

    [Fact]
    public void CreaturesSpawnOnARingAroundThePlayer()
    {
        // Together with the constructor's frame, this is 301 frames.
        Run(300);
        Assert.Equal(5, Creatures.Length);
        foreach (GameObject creature in Creatures)
        {
            float d = Vector2Opti.Distance(creature.transform.position, Player.position);
            Assert.InRange(d, 10, 30);
            Assert.Equal(0, creature.transform.position.y, 3);
        }
    }

    [Fact]
    public void FarCreaturesGoBackToThePoolAndAreReusedWithoutANewSubscription()
    {
        BotController bots = MainConroller.Instance.botController;
        int inits = 0, spawns = 0, eaten = 0;
        bots.OnInit += _ => inits++;
        bots.OnSpawn += _ => spawns++;
        bots.OnEated += _ => eaten++;
        // With the constructor's frame this makes 300 frames, the same as the spawn test, so five
        // creatures exist.
        Run(299);
        GameObject[] first = Creatures;
        Player.position = new Vector3(200, 1, 0);
        Run(1);
        // One frame after the jump of 200, two creatures are still more than 50 away; within 100
        // more frames none is.
        Assert.Equal(2, Creatures.Count(c => Vector2Opti.Distance(c.transform.position, Player.position) > 50));
        Run(100);
        Assert.DoesNotContain(Creatures, c => Vector2Opti.Distance(c.transform.position, Player.position) > 50);
        Assert.Equal(5, inits);
        // Five inits and eight spawns mean three creatures came back from the pool without raising
        // OnInit again.
        Assert.Equal(8, spawns);
        GameObject reused = Creatures[0];
        Assert.Contains(reused, first);
        // A creature placed one unit below the player is eaten on the next frame and raises
        // OnEated once.
        reused.transform.position = Player.position - new Vector3(0, 1, 0);
        Run(1);
        Assert.False(reused.activeSelf);
        Assert.Equal(1, eaten);
    }

    [Fact]
    public void CreaturesNeedLayerZeroGround()
    {
        GameObject.Find("Ground").layer = 1;
        Run(200);
        Assert.Empty(Creatures);
    }

    [Fact]
    public void NoCreaturesOnTheMissionLevel()
    {
        PlayerData.missionLevel = 3;
        Scene.Build();
        Run(200);
        // missionLevel is reset before the assertion, so a failing assertion cannot leave level 3
        // set for later tests.
        PlayerData.missionLevel = 0;
        Assert.Empty(Creatures);
    }

    [Fact]
    public void TrafficCarDrivesFromTheNearestNodeToANextOne()
    {
        CarAI car = Car(0);
        GameObject start = GameObject.FindGameObjectsWithTag("Node")[0];
        Assert.Same(start, car.curNode);
        // preNode becomes the start node once the car moves on, and at that point the car is
        // within 3 of the start node.
        Assert.True(RunUntil(() => car.preNode == start));
        Assert.Contains(car.curNode, start.GetComponent<WaypointNew>().possibleNodes);
        Assert.True(Vector3.Distance(car.transform.position, start.transform.position) <= 3);
        car.StopAndGo(2);
        Assert.Equal(0, car.speed);
        // 101 frames after StopAndGo(2), the car is back at speed 8.
        Run(101);
        Assert.Equal(8, car.speed);
    }

    [Fact]
    public void TrafficCarNeverBacktracksAndPausesAtActionNodes()
    {
        GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
        CarAI car = Car(1);
        car.curNode = nodes[2];
        // The car starts one unit along z from node 2. Its speed is still 0 after 146 frames, and
        // it reaches speed 2 within another 450.
        car.transform.position = nodes[2].transform.position + new Vector3(0, 0, 1);
        Run(1);
        Assert.Equal(0, car.speed);
        Run(145);
        Assert.Equal(0, car.speed);
        Assert.True(RunUntil(() => car.speed == 2, 450));

        car = Car(0);
        Assert.True(RunUntil(() => car.preNode != null));
        GameObject deadEnd = car.curNode;
        // The only next node offered is the one the car came from, so instead of turning back the
        // car switches off with preNode left on the dead end.
        deadEnd.GetComponent<WaypointNew>().possibleNodes = new[] { car.preNode };
        Assert.True(RunUntil(() => !car.gameObject.activeSelf));
        Assert.Same(deadEnd, car.preNode);
    }

    [Fact]
    public void CarsQueueBehindEachOther()
    {
        GameObject car = Scene.Cars[0];
        // Switching off on for both cars leaves the triggers below as the only thing that changes
        // speed.
        Car(0).on = Car(1).on = false;
        GameObject box = new GameObject("box");
        box.tag = "CarBack";
        box.AddComponent<BoxCollider>().isTrigger = true;
        box.transform.position = car.transform.position;
        Run(1);
        Assert.Equal(0, Car(0).speed);
        // Once the CarBack trigger is moved away, speed goes back to 8 after one frame.
        box.transform.position = new Vector3(0, 0, 100);
        Run(1);
        Assert.Equal(8, Car(0).speed);

        box.tag = "car";
        box.transform.position = car.transform.GetChild(0).position;
        Run(2);
        Assert.Same(box, car.GetComponent<CarTrigger>().zadCar);
        box.transform.position = new Vector3(0, 0, 100);
        Run(1);
        Assert.True(car.GetComponent<CarTrigger>().zadCar == null);

        box.tag = "Car";
        box.transform.position = car.transform.position;
        // The parent setter keeps the box's world position, and the box then moves with the car,
        // so it stays inside the car's own collider.
        box.transform.parent = car.transform;
        List<float> Speeds(int frames)
        {
            List<float> speeds = new List<float>();
            for (int i = 0; i < frames; i++)
            {
                Run(1);
                speeds.Add(Car(0).speed);
            }
            return speeds;
        }
        List<float> speeds = Speeds(1500);
        Assert.Contains(0f, speeds);
        // A stop followed by speed 8 shows the car pulls away again while the box is still
        // attached.
        Assert.Contains(8f, speeds.SkipWhile(s => s != 0));

        car.SetActive(false);
        Run(1);
        car.SetActive(true);
        // After being switched off, switched back on and restarted, the car still stops again
        // within 500 frames.
        Car(0).StartCar();
        Assert.Contains(0f, Speeds(500));
    }

    [Fact]
    public void FarCarsSleepAndWakeOneSecondApart()
    {
        Player.position = new Vector3(300, 1, 0);
        Assert.True(RunUntil(() => !Scene.Cars[0].activeSelf, 60));
        Assert.False(Scene.Cars[1].activeSelf);
        Player.position = new Vector3(0, 1, 0);
        // RunUntil stops on the frame car 0 is first seen awake.
        Assert.True(RunUntil(() => Scene.Cars[0].activeSelf, 60));
        Assert.False(Scene.Cars[1].activeSelf);
        // Car 1 wakes on the 49th frame after that. The 48-frame run shows it does not wake
        // sooner.
        Run(48);
        Assert.False(Scene.Cars[1].activeSelf);
        Run(1);
        Assert.True(Scene.Cars[1].activeSelf);
    }

    [Fact]
    public void PathCarsLoopThroughTheirPointsAndHoldWhilePaused()
    {
        Transform bus = GameObject.Find("Bus").transform, van = GameObject.Find("Van").transform;
        // While paused, the bus keeps its exact position for 10 frames.
        Control.Pause = true;
        Vector3 held = bus.position;
        Run(10);
        Assert.Equal(held, bus.position);
        Control.Pause = false;
        List<int> busVisits = new List<int>(), vanVisits = new List<int>();
        for (int f = 0; f < 250; f++)
        {
            Run(1);
            Visit(bus, "point", busVisits);
            Visit(van, "1point", vanVisits);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, busVisits.Take(5));
        // The van follows the 1point points in reverse order, from 3 down to 0, and then back to
        // 3.
        Assert.Equal(new[] { 3, 2, 1, 0, 3 }, vanVisits.Take(5));
    }

    static void Visit(Transform car, string prefix, List<int> visits)
    {
        // A point is recorded only when it differs from the last one recorded, so staying near a
        // point for many frames counts as one visit.
        for (int k = 0; k < 4; k++)
            if (Vector2Opti.Distance(car.position, GameObject.Find(prefix + k).transform.position) < 1.5f && (visits.Count == 0 || visits[^1] != k))
                visits.Add(k);
    }

    [Fact]
    public void CarKnocksThePlayerDownAndThePlayerRestarts()
    {
        GameObject player = Player.gameObject;
        Car(0).on = false;
        player.transform.position = Scene.Cars[0].transform.position + new Vector3(0, 1, 0);
        player.transform.eulerAngles = new Vector3(0, 30, 0);
        Vector3 pose = player.transform.position;
        Run(1);
        // The check uses == so that a destroyed object counts as null, which a plain reference
        // test such as Assert.Null would not see.
        Assert.True(player == null);
        Assert.True(Played("crash"));
        GameObject body = GameObject.Find("PLAYER");
        Assert.NotNull(body.GetComponent<Restart>());
        // The body that replaces the player keeps the player's exact position and its yaw of 30.
        Assert.Equal(pose, body.transform.position);
        Assert.Equal(30, body.transform.eulerAngles.y, 3);
        Assert.Equal("WhiteBlood(Clone)", body.transform.GetChild(0).name);
        // Within 200 frames the body is destroyed and a new PLAYER with Char_TP appears at (0, 1,
        // 0).
        Assert.True(RunUntil(() => body == null, 200));
        Assert.Equal("PLAYER", Player.name);
        Assert.NotNull(Player.GetComponent<Char_TP>());
        Assert.Equal(new Vector3(0, 1, 0), Player.position);
    }

    [Fact]
    public void CarIgnoresHitsForAboutFiftyTwoSteps()
    {
        Car(0).on = false;
        Vector3 inCar = Scene.Cars[0].transform.position + new Vector3(0, 1, 0);
        Player.position = inCar;
        Run(1);
        GameObject other = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PLAYER", typeof(GameObject)));
        // Instantiate appends (Clone) to the name, as WhiteBlood(Clone) shows, so the copy is
        // renamed to PLAYER.
        other.name = "PLAYER";
        other.transform.position = inCar;
        // The first hit happened on the single frame above. The copy survives the next 40 frames
        // in the car, spends 15 away and is hit when it returns on the 57th frame, so the car
        // ignores hits for more than 40 frames but no more than 56.
        Run(40);
        Assert.False(other == null);
        other.transform.position = new Vector3(0, 1, 0);
        Run(15);
        other.transform.position = inCar;
        Run(1);
        Assert.True(other == null);
    }

    [Fact]
    public void OverlayCountsAndClickSpawnsTheAIAndAsksForTheNextScene()
    {
        Assert.Contains("# if nodes = 4", GUI.labels);
        Assert.Contains("# if AI = 1", GUI.labels);
        Click(640, 200);
        Assert.Contains("# if AI = 2", GUI.labels);
        Assert.NotNull(GameObject.Find("AI(Clone)").GetComponent<CarAI>());
        Click(50, 705);
        // SceneManager.asked records the scene that was requested.
        Assert.Equal("Level2", SceneManager.asked);
    }

    [Fact]
    public void PressedButtonShrinksAndGrowsBack()
    {
        Transform jump = GameObject.Find("Jump").transform;
        Input.mousePosition = new Vector3(971, 222, 0);
        Input.fire1 = true;
        Run(10);
        // Holding fire1 over the Jump button for 10 frames shrinks it to 0.85, and 10 frames after
        // release it is back to exactly 1.
        Assert.Equal(0.85f, jump.localScale.x, 3);
        Input.fire1 = false;
        Run(10);
        Assert.Equal(1, jump.localScale.x);
    }
}
