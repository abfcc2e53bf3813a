/*
 * Builds, in code, the only scene the program plays. Build wipes the engine state and the Cars
 * list, then creates the ground and the player. It adds a controller object carrying the static
 * singletons, prefabs stored as Resources assets, a four-node waypoint loop driven by two cars,
 * two path vehicles with marker boxes, and a camera with its GUI and a clickable jump box. No
 * Awake or Start runs until the next engine step, so every reference between components is set
 * here first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: builds in code the one scene that the editor would have saved. Boxes stand in
/// for the missing art.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Every vehicle Build makes, in creation order; cleared first so a rebuild keeps no stale
    /// entries.
    /// </summary>
    public static List<GameObject> Cars = new List<GameObject>();

    public static void Build()
    {
        Engine.Reset();
        Cars.Clear();
        GameObject ground = Box(new GameObject("Ground"), new Vector3(1000, 1, 1000), false);
        ground.tag = "Ground";
        ground.layer = 0;
        // With the box raised by half its height, the ground spans y -1 to 0, one unit below the
        // player's start at y 1.
        ground.transform.position = new Vector3(0, -1, 0);
        GameObject player = Player();

        GameObject main = new GameObject("Main");
        MainConroller mainConroller = main.AddComponent<MainConroller>();
        mainConroller.player = player;
        main.AddComponent<Control>().soundOnJump = new AudioClip("jump");
        main.AddComponent<AudioSource>();
        main.AddComponent<AudioM>();
        main.AddComponent<MonoPull>();
        // MainConroller.Start calls Init on this field, so it must be set before the first step.
        BotController bots = mainConroller.botController = main.AddComponent<BotController>();
        bots.min_spawn_radius = 10;
        bots.max_spawn_radius = 30;
        bots.destroy_radius_sqr = 2500;
        bots.max_objects = 5;
        bots.respawn_cd = 1;
        bots.layer_mask = -1;
        // "NPC" is the name the NPC prefab is stored under below, the key Resources.Load and
        // MonoPull.Pop look up.
        bots.keys = new[] { "NPC" };
        main.AddComponent<ChangeBotController>().levelNumber = 3;

        GameObject npc = new GameObject("NPC");
        npc.AddComponent<NPC>();
        Box(npc, new Vector3(1, 2, 1), true);
        // Prefab pulls the object out of the scene, so this original never runs; only copies
        // loaded from Resources do.
        Engine.Prefab(npc);
        Engine.Prefab(Player());
        GameObject body = new GameObject("PLAYER1");
        body.AddComponent<Restart>();
        Engine.Prefab(body);
        Engine.Prefab(new GameObject("WhiteBlood"));

        GameObject way = new GameObject("Way");
        Vector3[] corners = { new Vector3(-20, 0, 20), new Vector3(20, 0, 20), new Vector3(20, 0, -20), new Vector3(-20, 0, -20) };
        WaypointNew[] nodes = new WaypointNew[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject node = new GameObject("Node");
            node.tag = "Node";
            node.transform.position = corners[i];
            node.transform.parent = way.transform;
            nodes[i] = node.AddComponent<WaypointNew>();
        }
        for (int i = 0; i < 4; i++)
            nodes[i].possibleNodes = new[] { nodes[(i + 3) % 4].gameObject, nodes[(i + 1) % 4].gameObject };
        nodes[2].actionNode = true;

        GameObject cars = new GameObject("Cars");
        cars.AddComponent<CarOptimizer>().player = player.transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject car = Box(new GameObject("Car" + i), new Vector3(2, 2, 4), true);
            car.tag = "Car";
            // The cars start at the middles of the square's left and right edges, x -20 and 20 on
            // z 0.
            car.transform.position = new Vector3(i == 0 ? -20 : 20, 0, 0);
            car.transform.parent = cars.transform;
            Walker(car, way, 8);
            car.AddComponent<CarTrigger>();
            car.AddComponent<CarHit>().deathA = new AudioClip("crash");
            car.AddComponent<AudioSource>();
            GameObject back = Box(new GameObject("CarBack"), new Vector3(2, 2, 1), true);
            back.tag = "CarBack";
            back.AddComponent<CarColZad>().carTR = car.GetComponent<CarTrigger>();
            back.transform.parent = car.transform;
            // The car box spans local z -2 to 2, so this box at -3.5 spans -4 to -3, just behind
            // it.
            back.transform.localPosition = new Vector3(0, 0, -3.5f);
            Cars.Add(car);
        }

        float[] dx = { 0, 0, 20, 20 }, dz = { 0, 20, 20, 0 };
        for (int i = 0; i < 4; i++)
        {
            // point0 to point3 trace a 20 by 20 square, (40, 40), (40, 60), (60, 60), (60, 40);
            // the 1point boxes mirror it at x -40 to -60.
            Box(new GameObject("point" + i), new Vector3(1, 2, 1), true).transform.position = new Vector3(40 + dx[i], 0, 40 + dz[i]);
            Box(new GameObject("1point" + i), new Vector3(1, 2, 1), true).transform.position = new Vector3(-40 - dx[i], 0, 40 + dz[i]);
        }
        CarDriver bus = PathCar("Bus", new Vector3(40, 0, 30)).AddComponent<CarDriver>();
        bus.car1 = bus.gameObject;
        bus.car2 = new GameObject("BusBody");
        bus.speedMove = 0.5f;
        bus.speedRotation = 0.2f;
        CarDriver1 van = PathCar("Van", new Vector3(-40, 0, 30)).AddComponent<CarDriver1>();
        van.car1 = van.gameObject;
        van.car2 = new GameObject("VanBody");
        van.speedMove = 0.5f;
        van.speedRotation = 0.2f;
        van.start = 3;

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 30, -30);
        // Pitched 45 degrees down from (0, 30, -30), the camera looks at the origin, next to the
        // player's start.
        camera.transform.eulerAngles = new Vector3(45, 0, 0);
        camera.AddComponent<Camera>();
        CameraGUI gui = camera.AddComponent<CameraGUI>();
        gui.stats = true;
        gui.nextScene = "Level2";
        GameObject ai = new GameObject("AI");
        ai.tag = "Player";
        Walker(ai, way, 3);
        // The AI shares the Player tag but leaves the scene as a prefab, so tag searches of the
        // live scene skip it.
        Engine.Prefab(ai);
        gui.AI = ai;
        camera.AddComponent<UI>();
        GameObject jump = Box(new GameObject("Jump"), new Vector3(0.5f, 0.5f, 0.5f), false);
        // UI.Update sets the jump flag only for a clicked object named "Jump", so this box's name
        // must stay.
        jump.AddComponent<Button>();
        jump.transform.parent = camera.transform;
        jump.transform.localPosition = new Vector3(1.5f, -0.8f, 3);
    }

    static GameObject Player()
    {
        GameObject player = new GameObject("PLAYER");
        player.tag = "Player";
        player.layer = 8;
        player.transform.position = new Vector3(0, 1, 0);
        Char_TP tp = player.AddComponent<Char_TP>();
        tp.walk = new AudioClip("walk");
        tp.betonWalk = new AudioClip("beton");
        tp.gravityForce = 1;
        tp.speedMove = 5;
        tp.speedRotation = 90;
        tp.jumpTime = 20;
        tp.jumpSpeed = 0.5f;
        tp.stepsVolume = 1;
        tp.plAnimator = player.AddComponent<Animator>();
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        player.AddComponent<AudioSource>();
        return player;
    }

    static GameObject Box(GameObject obj, Vector3 size, bool trigger)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        box.isTrigger = trigger;
        obj.layer = 8;
        return obj;
    }

    static void Walker(GameObject obj, GameObject way, float speed)
    {
        CarAI ai = obj.AddComponent<CarAI>();
        ai.Way = way;
        ai.citySpeed = speed;
        ai.highWaySpeed = speed * 2;
        ai.dontBackTrack = true;
        ai.doesActions = true;
    }

    static GameObject PathCar(string name, Vector3 position)
    {
        GameObject car = Box(new GameObject(name), new Vector3(1, 1, 1), false);
        // Lower-case "car" is not the "Car" tag of the waypoint cars, since tags compare as exact
        // strings.
        car.tag = "car";
        car.transform.position = position;
        Cars.Add(car);
        return car;
    }
}
