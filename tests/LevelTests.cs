/*
 * Drives the level flow through the GameTest helpers: a LevelManager whose children are the
 * levels, quest and timer UI, task components that finish a level, the level-select menu, and load
 * buttons that switch scenes. Each test builds objects with Obj and Add, starts them, then
 * advances time with Host.Frame or Host.Run. It then checks screens, PlayerPrefs keys,
 * GameManager.level and the active build index. Levels and Load are the shared builders. Load
 * resets the host and loads scene 2 before it builds, so every Load call starts from the same
 * scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest {
    /// <summary>Level N is child N-1 of the manager, built by the N-th action.</summary>
    static LevelManager Levels(params Action<Transform>[] levels) {
        var g = Obj("Levels");
        var manager = Add<LevelManager>(g, m => m.LevelQuests = new LevelManager.LQuest[levels.Length]);
        for (int i = 0; i < levels.Length; i++) {
            var child = Obj("Level" + (i + 1), g.transform);
            child.SetActive(false);
            levels[i](child.transform);
        }
        Screen("levelcomplete");
        Screen("levelfailed");
        return manager;
    }

    /// <summary>
    /// The row's key is matched against a level's TQuest keys, and its Text receives the formatted
    /// quest line.
    /// </summary>
    static QuestUI.uiitem Quest(string key, Transform parent) {
        var g = Obj(key, parent);
        return new QuestUI.uiitem { key = key, obj = g, text = Add<Text>(g) };
    }

    [Fact]
    public void ALevelShowsItsChildQuestsAndTimerAndItsTasksCompleteItAndUnlockTheNext() {
        // With level 2 and tag desert, child index 1 should be the only active level, and
        // completing it should write desertlvl3.
        GameManager.level = 2;
        LevelSelector.lvltag = "desert";
        TriggerTask gate = null;
        // Level 1 gets only a gate. Level 2 has a required gate, an optional bonus trigger and a
        // 10 second timer, so finishing the gate alone is expected to complete it.
        var manager = Levels(l => Add<TriggerTask>(Obj("Gate", l)), l => {
            gate = Add<TriggerTask>(Obj("Gate", l));
            Add<TriggerTask>(Obj("Bonus", l), t => t.optional = true);
            Add<TimerTask>(Obj("Timer", l), t => t.time = 10);
        });
        var ui = Obj("UI");
        var quests = Add<QuestUI>(ui, q => q.items = new[] { Quest("gate", ui.transform), Quest("time", ui.transform) });
        var timer = Add<Text>(Obj("Timer", ui.transform));
        timer.gameObject.SetActive(false);
        manager.ui = quests;
        manager.Timer = timer;
        // Only the gate quest is defined, so the time row has no matching TQuest and is expected
        // to stay hidden.
        manager.LevelQuests[1].tasks = new[] { new LevelManager.TQuest { key = "gate", format = "reach the gate {0} times", count = 1 } };
        Start(ui, manager.gameObject);

        // GameManager.level 2 maps to child index 1, so child 0 stays off. The {0} in the format
        // is filled with count, giving "reach the gate 1 times".
        Assert.False(manager.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(manager.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("reach the gate 1 times", quests.items[0].text.text);
        Assert.True(quests.items[0].obj.activeSelf);
        Assert.False(quests.items[1].obj.activeSelf);
        // The timer text stays hidden until time runs. After one of ten seconds it shows the
        // remaining 9, padded to three digits as "009".
        Host.Run(1);
        Assert.True(timer.gameObject.activeSelf);
        Assert.Equal("009", timer.text);

        // Finishing the only required task completes the level and stores the unlock flag as tag +
        // "lvl" + next level: "desert" + "lvl" + 3.
        gate.SendMessage("OnTriggerEnter");
        Assert.True(Shown("levelcomplete"));
        Assert.Equal(1, PlayerPrefs.GetInt("desertlvl3"));
        // restartlevel keeps the level number and nextlevel raises it. The scene load that follows
        // destroys this manager after one frame.
        GameGUI.Call("restartlevel");
        Assert.Equal(2, GameManager.level);
        GameGUI.Call("nextlevel");
        Assert.Equal(3, GameManager.level);
        Host.Frame();
        Assert.True(manager == null);

        // A load button with no level chosen opens the game scene: the manager goes, quietly.
        Load(b => b.level = 3);
        // Standard error is captured so the check can show nothing was written while the manager
        // removes itself. It is restored before that check.
        var stderr = Console.Error;
        var errors = new System.IO.StringWriter();
        Console.SetError(errors);
        var hud = Obj("UI");
        quests = Add<QuestUI>(hud, q => q.items = new[] { Quest("gate", hud.transform) });
        // An empty level 1 is started in a scene that is not a level scene. The manager is
        // expected to destroy itself and hide the quest rows.
        manager = Levels(l => { });
        manager.ui = quests;
        Start(hud, manager.gameObject);
        Assert.True(manager == null);
        Assert.False(quests.items[0].obj.activeSelf);
        Console.SetError(stderr);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void FailureAndCompletionExcludeEachOtherAndAPausedFinishCompletesNothing() {
        // Level 1 has a gate and a one second timer. The timer running out must fail the level and
        // block any later completion.
        GameManager.level = 1;
        TriggerTask gate = null;
        Levels(l => {
            gate = Add<TriggerTask>(Obj("Gate", l));
            Add<TimerTask>(Obj("Timer", l), t => t.time = 1);
        }).gameObject.SetActive(true);
        Host.Frame();
        // While time scale is 0, a finished task is expected to complete nothing.
        Time.timeScale = 0;
        gate.TaskFinished();
        Assert.False(Shown("levelcomplete"));
        Time.timeScale = 1;
        // One second lets the 1 second timer expire, so levelfailed shows. Finishing the gate
        // afterwards must not also show levelcomplete.
        Host.Run(1);
        Assert.True(Shown("levelfailed"));
        gate.TaskFinished();
        Assert.False(Shown("levelcomplete"));
        // The -1 default shows that the unlock key lvl2 was never written.
        Assert.Equal(-1, PlayerPrefs.GetInt("lvl2", -1));
    }

    [Fact]
    public void TriggerWaypointAndRescueTasksFinishTheLevel() {
        GameManager.level = 1;
        GameObject boss = null;
        TriggerTask trigger = null;
        WaypointTask route = null;
        RescueTask rescue = null;
        Levels(l => {
            boss = Obj("Boss", l);
            Add<Health>(boss);
            // The trigger sits under the boss, which has Health. Firing it is expected to destroy
            // the boss after one frame.
            trigger = Add<TriggerTask>(Obj("Trigger", boss.transform));
            // The route holds two points, and the waypoint task should move to each in turn as it
            // is entered.
            var points = Add<Waypoints>(Obj("Route", l), w => w.waypoints = new[] { new Vector3(0, 0, 10), new Vector3(0, 0, 20) });
            route = Add<WaypointTask>(Obj("Waypoint", l), w => w.waypoint = points);
            rescue = Add<RescueTask>(Obj("Survivor", l));
        }).gameObject.SetActive(true);
        // The helicopter's BoxCollider acts as the hook. The drop zone is a separate collider 100
        // units away.
        var heli = Obj("Rescue", null, new Vector3(5, 30, 0));
        Add<Rigidbody>(heli);
        var hook = Add<BoxCollider>(heli);
        var drop = Obj("Drop", null, new Vector3(100, 0, 0));
        var dropZone = Add<BoxCollider>(drop);
        Start(heli, drop);

        trigger.SendMessage("OnTriggerEnter");
        Host.Frame();
        Assert.True(boss == null);
        Assert.Equal(new Vector3(0, 0, 10), route.transform.position);
        route.SendMessage("OnTriggerEnter");
        Assert.Equal(new Vector3(0, 0, 20), route.transform.position);
        route.SendMessage("OnTriggerEnter");
        // Touching the hook parents the survivor to the helicopter at its position. The level is
        // not complete until the survivor touches the drop zone and is reparented there.
        rescue.SendMessage("OnTriggerEnter", hook);
        Assert.Equal(heli.transform, rescue.transform.parent);
        Assert.Equal(heli.transform.position, rescue.transform.position);
        Assert.False(Shown("levelcomplete"));
        rescue.SendMessage("OnTriggerEnter", dropZone);
        Assert.Equal(drop.transform, rescue.transform.parent);
        Assert.True(Shown("levelcomplete"));
    }

    [Fact]
    public void LevelSelectOpensUnlockedLevelsOfTheTagAndLoadsTheLevelScene() {
        // Unlocking desert level 2 should leave the buttons for levels 1 and 2 interactable and
        // level 3 locked.
        PlayerPrefs.SetInt("desertlvl2", 1);
        var menu = Obj("Menu");
        Add<EventSystem>(menu);
        var tag = Add<LevelTag>(Obj("Desert", menu.transform), t => { t.lvltag = "desert"; t.levelindex = 2; });
        var selector = Add<LevelSelector>(Obj("Selector", menu.transform));
        var buttons = Enumerable.Range(1, 3).Select(i => {
            var b = Obj("Level" + i, selector.transform);
            Add<Button>(b);
            return Add<LevelSelectorHelper>(b, h => { h.level = i; h.selector = selector; });
        }).ToArray();
        // Clicking the desert tag chooses the tag whose unlock flags the buttons then reflect.
        Click(tag);
        Start(menu);
        Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.GetComponent<Button>().interactable));

        // A locked button changes nothing, so GameManager.level keeps -1. An unlocked one sets the
        // level and, after a frame, loads build index 2.
        Click(buttons[2]);
        Assert.Equal(-1, GameManager.level);
        Click(buttons[1]);
        Host.Frame();
        Assert.Equal(2, GameManager.level);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>Clicks a load button in scene 2 and returns the scene loaded after a frame.</summary>
    static int Load(Action<LoadLevelOnDown> set, int before = 0) {
        // Resetting and loading scene 2 gives every call the same start, so a result of 2 means no
        // other scene was loaded.
        Host.Reset();
        SceneManager.LoadScene(2);
        Host.Frame();
        var canvas = Obj("Canvas");
        Add<EventSystem>(canvas);
        // The empty siblings placed ahead of the button raise its index within the canvas.
        for (int i = 0; i < before; i++) Obj("Before", canvas.transform);
        var button = Add<LoadLevelOnDown>(Obj("Button", canvas.transform), set);
        Add<Image>(button.gameObject);
        // The button's own Image is the one it recolours; the disabled case below expects it gray.
        button.images = new[] { button.GetComponent<Image>() };
        Start(canvas);
        Click(button);
        Host.Frame();
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void LoadButtonsTargetTheNextSiblingRelativeOrSameScene() {
        // Starting from scene 2, nextlevel gives 3. A level button for 5 with one sibling before
        // it gives 6. An additive button with gamelevel 4 ends in scene 4 and sets
        // GameManager.level to 4.
        Assert.Equal(3, Load(b => b.nextlevel = true));
        Assert.Equal(6, Load(b => { b.levelbutton = true; b.level = 5; }, 1));
        Assert.Equal(4, Load(b => { b.additive = true; b.level = 2; b.gamelevel = 4; }));
        Assert.Equal(4, GameManager.level);
        // Index 999 and a disabled game level both leave scene 2 active, and the disabled button's
        // image turns gray.
        Assert.Equal(2, Load(b => b.level = 999));
        Assert.Equal(2, Load(b => { b.level = 7; b.disablegamelvel = true; b.gamelevel = 3; }));
        Assert.Equal(Color.gray, UnityEngine.Object.FindObjectOfType<Image>().color);
        // With a one second delay, the Loading screen shows first and scene 5 becomes active only
        // after 1.05 seconds.
        Assert.Equal(2, Load(b => { b.level = 5; b.delay = 1; Screen("Loading"); }));
        Assert.True(Shown("Loading"));
        Host.Run(1.05f);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }
}
