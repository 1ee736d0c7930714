/*
 * Checks the game's input and GUI plumbing through the GameTest helpers: objects are built with
 * Obj and Add, started, then driven a frame or a span of seconds at a time with Host. Results are
 * read back from the static CrossInput axes and buttons, the GameGUI registry of named handlers
 * and values, PlayerPrefs, Time and object layers. Because CrossInput and GameGUI are reached
 * statically, whatever one step sets is seen by every later step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest {
    [Fact]
    public void TiltSteersFromThePoseCalibratedAtStartAndOnCalibrateac() {
        // This resting pose, read when Start runs, becomes the zero point, so both axes read 0
        // right after Start.
        Input.acceleration = new Vector3(0, -0.6f, -0.8f);
        var g = Obj("Input");
        var accelero = Add<AcceleroInput>(g);
        Start(g);
        Assert.Equal(0, CrossInput.horizontal, 3);
        Assert.Equal(0, CrossInput.vertical, 3);

        // A sideways change of 0.25 g from the calibrated pose is expected to give 0.5 on the
        // horizontal axis.
        Input.acceleration = new Vector3(0.25f, -0.6f, -0.8f);
        Host.Frame();
        Assert.Equal(0.5f, CrossInput.horizontal, 3);
        // Moving 0.2 g of gravity from z to y reads as a pitch below -0.4, and the Pitch axis
        // carries the same value as vertical.
        Input.acceleration = new Vector3(0, -0.8f, -0.6f);
        Host.Frame();
        Assert.True(CrossInput.vertical < -0.4f);
        Assert.Equal(CrossInput.vertical, CrossInput.GetAxis("Pitch"));

        // calibrateac takes the current pose as the new zero, so the same tilt reads 0 after the
        // next frame.
        GameGUI.Call("calibrateac");
        Host.Frame();
        Assert.Equal(0, CrossInput.vertical, 3);

        // The simple tilt: a dead zone of 0.03 g, then twice the tilt, unclamped.
        accelero.enabled = false;
        Add<Accelerometer>(g);
        Input.acceleration = new Vector3(0.02f, 0, -1);
        Host.Frame();
        Assert.Equal(0, CrossInput.horizontal);
        Input.acceleration = new Vector3(0.7f, 0, -0.7f);
        Host.Frame();
        Assert.Equal(1.4f, CrossInput.horizontal, 3);
    }

    [Fact]
    public void GuiHubCallsHandlersAndReadsValuesAndVirtualControlsHoldTheirState() {
        var calls = new List<object>();
        // The handler receives Call's extra arguments as an array, so o[0] is the true passed
        // below.
        GameGUI.RegisterP("thrust", o => calls.Add(o[0]));
        GameGUI.Register("heat", () => "120C");
        GameGUI.Call("thrust", true);
        // An unknown name is ignored by Call, with no handler run and no error, and gives null
        // from Get.
        GameGUI.Call("unknown", 1);
        Assert.Equal(new object[] { true }, calls);
        Assert.Equal("120C", GameGUI.Get("heat"));
        Assert.Null(GameGUI.Get("unknown"));

        Assert.Equal(0, CrossInput.GetAxis("Never set"));
        // SetAxis on Horizontal and Vertical is what the horizontal and vertical properties read
        // back.
        CrossInput.SetAxis("Horizontal", -0.5f);
        CrossInput.SetAxis("Vertical", 0.25f);
        Assert.Equal(-0.5f, CrossInput.horizontal);
        Assert.Equal(0.25f, CrossInput.vertical);
        CrossInput.SetButtonDown("FlyUp");
        Assert.True(CrossInput.GetButton("FlyUp"));
        CrossInput.SetButtonUp("FlyUp");
        Assert.False(CrossInput.GetButton("FlyUp"));
    }

    [Fact]
    public void RegisterPReplacesWhileRegisterPAddAdds() {
        var calls = new List<string>();
        GameGUI.RegisterP("nextlevel", o => calls.Add("first"));
        GameGUI.RegisterP("nextlevel", o => calls.Add("second"));
        GameGUI.RegisterPAdd("setwings", o => calls.Add("car"));
        GameGUI.RegisterPAdd("setwings", o => calls.Add("wings"));
        // Only the second nextlevel handler runs, while both setwings handlers run in the order
        // they were added.
        GameGUI.Call("nextlevel");
        GameGUI.Call("setwings", true);
        Assert.Equal(new[] { "second", "car", "wings" }, calls);
    }

    [Fact]
    public void AButtonReadsDownOnlyInTheFrameItWentDown() {
        var d = Obj("Dragon");
        Add<Rigidbody>(d);
        Add<Animator>(d);
        Obj("Hips", d.transform);
        Add<Dragon>(d);
        Start(d);
        // Down is reported until the next frame; during that frame the dragon reads it and sets
        // its Turn parameter, after which only GetButton stays true.
        CrossInput.SetButtonDown("Turn");
        Assert.True(CrossInput.GetButtonDown("Turn"));
        Host.Frame();
        Assert.True(d.GetComponent<Animator>().GetBool("Turn"));
        Assert.False(CrossInput.GetButtonDown("Turn"));
        Assert.True(CrossInput.GetButton("Turn"));
        // Releasing the button leaves the static input without a held Turn.
        CrossInput.SetButtonUp("Turn");
    }

    [Fact]
    public void ParsecolorKeepsTheChannelsTheStringLacks() {
        // Only red and green are given, so 1 and 0.5 replace them while blue 0.3 and alpha 0.4
        // come from the color passed in.
        var c = Utility.Parsecolor(new Color(0.1f, 0.2f, 0.3f, 0.4f), "1,0.5");
        Assert.Equal(new Color(1, 0.5f, 0.3f, 0.4f), c);
    }

    [Fact]
    public void PauseStopsAndRestartsGameTimeAndSound() {
        Manager(null);
        Host.Frame();
        GameGUI.Call("pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        // With timeScale at 0, a second of Host.Run leaves Time.time where it was.
        float t = Time.time;
        Host.Run(1);
        Assert.Equal(t, Time.time);
        GameGUI.Call("pause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);

        // A newly loaded scene's manager starts unpaused.
        GameGUI.Call("pause");
        Manager(null);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MoneyShowsTheSavedTotalAndAddsToIt() {
        PlayerPrefs.SetInt("money", 50);
        var g = Obj("Money");
        var text = Add<Text>(g);
        // With preload set, Start shows the saved 50 as $50, and AddMoney(25) writes 50 + 25 = 75
        // back to PlayerPrefs.
        Add<Money>(g, m => m.preload = true);
        Start(g);
        Assert.Equal("$50", text.text);
        Money.AddMoney(25);
        Assert.Equal(75, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void InteractingWithAVehicleWithinReachPutsThePlayerOnTheIncarLayer() {
        // Layer 9 is given the name incar, the layer the player is expected to move to.
        Host.layers[9] = "incar";
        var player = Obj("Player");
        var hand = Obj("Hand", player.transform);
        Add<PlayerInteract>(player, p => p.reach = 5);
        var car = Obj("Car", null, new Vector3(8, 0, 0));
        Add<VehicleInteract>(car);
        Manager(player);
        Start(player, car);
        // The car is 8 units away, beyond the reach of 5, so interact leaves the player on layer
        // 0; moved to 3 units it is in reach, and the player and its Hand child both go to layer
        // 9.
        GameGUI.Call("interact");
        Assert.Equal(0, player.layer);
        car.transform.position = new Vector3(3, 0, 0);
        GameGUI.Call("interact");
        Assert.Equal(9, player.layer);
        Assert.Equal(9, hand.layer);
    }
}
