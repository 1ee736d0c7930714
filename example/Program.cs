// The start: does the engine's part for the game's scripts, on the engine stand-in. It builds the
// menu and game scenes as the engine would load them, runs the frame loop, delivers the player's
// taps and the physics engine's triggers, and prints what the screens and objects show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Set by GameScene when build index 1 loads and read by Main afterwards; they stay null until
/// then, and each later load of that scene replaces them with the new objects.
/// </summary>
static class Program {
    static GameObject car, camera;
    static WaypointTask waypointTask;
    static LevelManager levels;

    static void Main() {
        // Subscribed before any scene exists so that a load of build index 1 builds the game
        // objects; without it the level click would load an empty scene and the level lookups in
        // step 2 would throw a NullReferenceException.
        SceneManager.sceneLoaded += (scene, mode) => {
            if (scene.buildIndex == 1) GameScene();
        };

        Console.WriteLine("1. Scene 0, the menu");
        var menu = MenuScene();
        // One frame runs Start on the menu's behaviours before the first screen check.
        Host.Frame();
        Shown("Main", "Levels");
        Click(menu.transform.Find("Main/Play").gameObject);
        // Run(0.5f) is 25 frames of 0.02 s, longer than the 0.3 s given to each screen and its
        // Panel tween in MakeScreen.
        Host.Run(0.5f);
        Shown("Main", "Levels");
        var level2 = menu.transform.Find("Levels/Selector/Level2");
        Console.WriteLine($"   level 2 button interactable: {level2.GetComponent<Button>().interactable}");
        Click(menu.transform.Find("Levels/Selector/Level1").gameObject);
        // If the click requests a scene load, Host.Frame carries it out at the end of this frame,
        // which is when the sceneLoaded handler runs GameScene.
        Host.Frame();

        Console.WriteLine($"2. Scene {SceneManager.GetActiveScene().buildIndex}, the game, level {GameManager.level}");
        // GameScene ran during the previous frame's scene load, after that frame's Start pass, so
        // this frame is the first to run Start on the game objects.
        Host.Frame();
        Console.WriteLine($"   level 1 shown: {levels.transform.Find("Level1").gameObject.activeSelf}");
        // Only quest rows whose objects are active are printed; rows left inactive are skipped.
        foreach (var quest in levels.ui.items.Where(i => i.obj.activeSelf))
            Console.WriteLine($"   quest: {quest.text.text}");

        Console.WriteLine("3. Tap carcolor, setwings, nitro; hold Vertical for 6 s (no ground: the car drops until the wheels turn)");
        // GameGUI.Call reaches only a handler registered under the key as Action<object[]>; a key
        // with nothing registered does nothing, so a misspelt key fails silently.
        GameGUI.Call("carcolor", new Color(0.8f, 0.1f, 0.1f));
        GameGUI.Call("setwings", true);
        GameGUI.Call("nitro", true);
        // The axis keeps this value in CrossInput's static table until it is set back to 0 after
        // the loop, so every frame of the six seconds reads full throttle on Vertical.
        CrossInput.SetAxis("Vertical", 1);
        Console.WriteLine($"   nitro flames: {car.transform.Find("Nitro/Flame/Fire").gameObject.activeSelf}");
        for (int second = 1; second <= 6; second++) {
            // Each Run(1) is 50 frames of 0.02 s, so the six prints are one second of game time
            // apart.
            Host.Run(1);
            Console.WriteLine($"   {second} s: height {car.transform.position.y:F1} m, speed {car.GetComponent<FlyingCar>().speed:F0} km/h");
        }
        CrossInput.SetAxis("Vertical", 0);
        GameGUI.Call("nitro", false);
        // A distance under 0.01 m counts as the camera sitting on the car's position.
        Console.WriteLine($"   camera on the car: {Vector3.Distance(camera.transform.position, car.transform.position) < 0.01f}");
        Console.WriteLine($"   car colour: {car.GetComponent<MeshRenderer>().materials[0].color}");
        Console.WriteLine($"   nitro flames after release: {car.transform.Find("Nitro/Flame/Fire").gameObject.activeSelf}");

        Console.WriteLine("4. The waypoint route");
        // The car's own BoxCollider is what each trigger message carries, as the collider that
        // entered the trigger.
        var carCollider = car.GetComponent<BoxCollider>();
        // The loop runs once per route point, three times for the route built in GameScene, and
        // the task's position is read again on each pass.
        for (int i = 0; i < levels.transform.Find("Level1/Route").GetComponent<Waypoints>().waypoints.Length; i++) {
            Console.WriteLine($"   waypoint at {waypointTask.transform.position}: trigger");
            // Sending OnTriggerEnter by name takes the place of a physics trigger, since
            // Host.Frame steps rigidbodies but sends no trigger messages.
            waypointTask.gameObject.SendMessage("OnTriggerEnter", carCollider);
            // A frame after each trigger lets the task's Update and any due destroys run before
            // the next position is read.
            Host.Frame();
        }
        Shown("levelcomplete", "levelfailed");
        // The -1 default tells a missing key apart from a saved 0.
        Console.WriteLine($"   level 2 unlocked (saved lvl2): {PlayerPrefs.GetInt("lvl2", -1) == 1}");
        // If nextlevel loads build index 1 again, the first frame carries out the load and
        // rebuilds the scene through the sceneLoaded handler, reassigning car and levels, and the
        // second frame runs Start on the new objects.
        GameGUI.Call("nextlevel");
        Host.Frame();
        Host.Frame();
        Console.WriteLine($"   level {GameManager.level}: Level2 shown: {levels.transform.Find("Level2").gameObject.activeSelf}");
        Console.WriteLine($"   new car's colour: {car.GetComponent<MeshRenderer>().materials[0].color}");
    }

    /// <summary>
    /// A root object starts inactive, so its components wake once its fields are set, as a scene's
    /// do; a child follows its root.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null) {
        var g = new GameObject(name);
        // The test uses UnityEngine.Object's bool conversion, so a null parent makes an inactive
        // root, while a child stays active and wakes along with its root.
        if (parent) g.transform.parent = parent;
        else g.SetActive(false);
        return g;
    }

    static void Click(GameObject button) {
        Console.WriteLine($"   click {button.name}");
        // Calls the first click handler directly with an event that has no EventSystem, so no
        // raycast is made; an object with no IPointerClickHandler component throws a
        // NullReferenceException here.
        button.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
    }

    static void Shown(params string[] keys) {
        // Prints activeSelf, so a screen whose parent is inactive can still read as shown.
        Console.WriteLine("   " + string.Join(", ", keys.Select(k => k + (NavigationManager.Get(k).gameObject.activeSelf ? " shown" : " hidden"))));
    }

    static NavigationObject MakeScreen(string key, Transform parent, bool shown) {
        var screen = Obj(key, parent);
        var nav = screen.AddComponent<NavigationObject>();
        nav.key = key;
        // The screen time matches the Panel tween's 0.3 s duration set below.
        nav.time = 0.3f;
        var tween = Obj("Panel", screen.transform).AddComponent<XTweener>();
        // The Panel slides in from 600 units below to its to position, which is left at the zero
        // vector.
        tween.from = new Vector3(0, -600, 0);
        tween.duration = 0.3f;
        // Hidden screens are switched off while the root is still inactive, so they do not wake
        // along with the root.
        screen.SetActive(shown);
        return nav;
    }

    static GameObject MenuScene() {
        var canvas = Obj("Menu");
        canvas.AddComponent<NavigationManager>();
        // Main starts shown and Levels hidden, which is what the first Shown call prints.
        var main = MakeScreen("Main", canvas.transform, true);
        var play = Obj("Play", main.transform).AddComponent<NGotoObject>();
        play.togo = "Levels";
        play.todisable = "current";
        var selector = Obj("Selector", MakeScreen("Levels", canvas.transform, false).transform).AddComponent<LevelSelector>();
        selector.levelcount = 2;
        // The buttons are named Level1 and Level2 so the paths Main looks up, such as
        // Levels/Selector/Level2, find them, and helper.level carries the same number.
        for (int i = 1; i <= 2; i++) {
            var button = Obj("Level" + i, selector.transform);
            button.AddComponent<Button>();
            var helper = button.AddComponent<LevelSelectorHelper>();
            helper.selector = selector;
            helper.level = i;
        }
        // The canvas is activated last, after every field is set, so its components' Awake and
        // OnEnable see the finished hierarchy.
        canvas.SetActive(true);
        return canvas;
    }

    static SimpleLand.Wheel Wheel(Transform body, float x, float z) {
        var collider = Obj("WheelCollider", body);
        // Each wheel collider sits 0.4 m below the body's origin at the given side and axle; the
        // visual Wheel is a separate child of the body, not of the collider.
        collider.transform.localPosition = new Vector3(x, -0.4f, z);
        // Steer is true only for a positive z, so of the four wheels in GameScene the two at z =
        // 1.5 steer and the two at z = -1.5 do not.
        return new SimpleLand.Wheel { collider = collider.AddComponent<WheelCollider>(), transform = Obj("Wheel", body).transform, Steer = z > 0 };
    }

    static QuestUI.uiitem QuestItem(string key, Transform parent) {
        var item = Obj(key, parent);
        // The keys given here are the same as the TQuest keys in GameScene, waypoints and time.
        return new QuestUI.uiitem { key = key, obj = item, text = item.AddComponent<Text>() };
    }

    static void GameScene() {
        car = Obj("Player");
        car.tag = "Player";
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        // One material in the array, since Main reads materials[0] for the car's colour.
        car.AddComponent<MeshRenderer>().materials = new[] { new Material("body") };
        car.AddComponent<CarPaint>();
        var flyingCar = car.AddComponent<FlyingCar>();
        flyingCar.savecolor = true;
        flyingCar.wheels = new[] { Wheel(car.transform, 1, 1.5f), Wheel(car.transform, -1, 1.5f), Wheel(car.transform, 1, -1.5f), Wheel(car.transform, -1, -1.5f) };
        var nitro = Obj("Nitro", car.transform);
        var flame = Obj("Flame", nitro.transform);
        flame.AddComponent<ParticleSystem>();
        // Fire is the object Main reads through Nitro/Flame/Fire to report the flames.
        Obj("Fire", flame.transform);
        nitro.AddComponent<Nitro>();

        var manager = Obj("GameManager");
        manager.AddComponent<GameManager>().player = car;

        camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<NewCamera>();
        Obj("Offset", camera.transform);

        var ui = Obj("UI");
        ui.AddComponent<NavigationManager>();
        MakeScreen("levelcomplete", ui.transform, false);
        MakeScreen("levelfailed", ui.transform, false);
        var timer = Obj("Timer", ui.transform);
        // The Timer object is switched off while LevelManager.Timer still points at the Text added
        // to it.
        timer.SetActive(false);
        var quests = Obj("Quests", ui.transform).AddComponent<QuestUI>();
        quests.items = new[] { QuestItem("waypoints", quests.transform), QuestItem("time", quests.transform) };

        levels = Obj("Levels").AddComponent<LevelManager>();
        levels.ui = quests;
        levels.Timer = timer.AddComponent<Text>();
        // Two LQuest entries, one per level object below: level 1's waypoint count of 3 equals the
        // route's three points and its 60 s equals Level1's TimerTask, and level 2's 30 s equals
        // Level2's TimerTask.
        levels.LevelQuests = new[] {
            new LevelManager.LQuest { tasks = new[] {
                new LevelManager.TQuest { key = "waypoints", format = "pass {0} waypoints", count = 3 },
                new LevelManager.TQuest { key = "time", format = "in {0} seconds", count = 60 } } },
            new LevelManager.LQuest { tasks = new[] { new LevelManager.TQuest { key = "time", format = "in {0} seconds", count = 30 } } }
        };
        var level1 = Obj("Level1", levels.transform);
        // Both level objects stay off when the Levels root is activated, since activation walks
        // only the active children.
        level1.SetActive(false);
        var route = Obj("Route", level1.transform).AddComponent<Waypoints>();
        route.waypoints = new[] { new Vector3(0, 20, 100), new Vector3(50, 30, 200), new Vector3(0, 20, 300) };
        waypointTask = Obj("WaypointTask", level1.transform).AddComponent<WaypointTask>();
        waypointTask.waypoint = route;
        Obj("TimerTask", level1.transform).AddComponent<TimerTask>().time = 60;
        var level2 = Obj("Level2", levels.transform);
        level2.SetActive(false);
        Obj("TimerTask", level2.transform).AddComponent<TimerTask>().time = 30;

        // Activation follows this order, so GameManager's Awake, which sets GameManager.instance
        // and registers pause, runs before the car, camera, UI and levels wake.
        foreach (var root in new[] { manager, car, camera, ui, levels.gameObject }) root.SetActive(true);
    }
}
