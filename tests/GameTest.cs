/*
 * A base for tests that resets the game's static state in its constructor and builds each scene by
 * hand. Obj makes roots inactive, Add attaches and configures components, and Start activates the
 * roots and runs one Host frame, so Awake sees the fields already set. Manager and Screen activate
 * their own objects, and Screen also registers its object with NavigationManager under its key.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene for each test, and scene building as the engine does it.
/// </summary>
public abstract class GameTest {
    protected GameTest() {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        GameGUI.values.Clear();
        // Each axis the vehicle and plane code reads is zeroed, so one test's input does not carry
        // into the next.
        foreach (var axis in new[] { "Horizontal", "Vertical", "Pitch", "Throttle" }) CrossInput.SetAxis(axis, 0);
        GameManager.level = -1;
        LevelManager.instance = null;
        NewCamera.instance = null;
        CameraShake.instance = null;
        NavigationManager.current = null;
        LevelSelector.lvltag = "";
        LevelSelector.lvlindex = 1;
        // EnemyGenerator spawns while enemycount is below maxcount, so a zero count means its
        // first Update spawns maxcount planes.
        EnemyGenerator.enemycount = 0;
        WaterLevel.Level = -1000;
        // A fixed seed makes the Random.insideUnitSphere spawn positions repeat from run to run.
        UnityEngine.Random.InitState(1);
    }

    /// <summary>A root starts inactive, so its fields are set before it wakes; a child follows its root.</summary>
    protected static GameObject Obj(string name, Transform parent = null, Vector3 position = default) {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        else g.SetActive(false);
        g.transform.localPosition = position;
        return g;
    }

    protected static T Add<T>(GameObject g, Action<T> set = null) where T : Component {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    protected static void Start(params GameObject[] roots) {
        foreach (var g in roots) g.SetActive(true);
        Host.Frame();
    }

    protected static GameManager Manager(GameObject player) {
        var g = Obj("GameManager");
        // The player is set before activation, and Awake then registers "pause" again in the
        // GameGUI table that the constructor cleared.
        var m = Add<GameManager>(g, x => x.player = player);
        g.SetActive(true);
        return m;
    }

    protected static NavigationObject Screen(string key, bool shown = false) {
        var g = Obj(key);
        var n = Add<NavigationObject>(g, x => x.key = key);
        NavigationManager.Set(key, n);
        g.SetActive(shown);
        return n;
    }

    protected static bool Shown(string key) {
        return NavigationManager.Get(key).gameObject.activeSelf;
    }

    protected static void Click(Component button) {
        ((IPointerClickHandler)button).OnPointerClick(new PointerEventData(null));
    }

    protected static AudioClip Clip(string name, float seconds = 1) {
        // One channel at 1000 samples per second, so 2.5 seconds gives 2500 samples; the int cast
        // drops any part of a sample.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }
}
