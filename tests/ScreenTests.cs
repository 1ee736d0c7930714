/*
 * Tests screen navigation and the taxi job. Page builds a NavigationObject with a Panel child
 * whose XTweener starts at y -100, using a half-second transition. The navigation test clicks
 * between two pages and checks the current page, tweens, particles, camera pose and click sound.
 * The taxi test drives a car through pickup and drop triggers with the Stop helper until the
 * reward screen pauses the game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest {
    /// <summary>
    /// The panel tweens from (0, -100, 0) to rest over 0.5 seconds, which is why the test waits
    /// 0.6.
    /// </summary>
    static NavigationObject Page(string key, Transform parent) {
        var g = Obj(key, parent);
        Add<XTweener>(Obj("Panel", g.transform), t => t.from = new Vector3(0, -100, 0));
        return Add<NavigationObject>(g, n => { n.key = key; n.time = 0.5f; });
    }

    [Fact]
    public void ButtonsGoToAScreenAndBackWithTweensParticlesCameraPoseAndClick() {
        var click = Clip("click");
        // The Click entry supplies the clip a button press is expected to play.
        Add<AssetManager>(Obj("Assets"), m => m.audioclips = new[] { new AssetManager.AssetAudio { name = "Click", prefab = new[] { click } } }).gameObject.SetActive(true);
        var canvas = Obj("Canvas");
        Add<NavigationManager>(canvas);
        var main = Page("Main", canvas.transform);
        var glow = Add<ParticleSystem>(Obj("Glow", main.transform));
        Add<UnscaledTimeParticle>(glow.gameObject);
        glow.Play();
        var settings = Page("Settings", canvas.transform);
        settings.gameObject.SetActive(false);
        // Go moves to Settings and disables the current page. Back has no target set.
        var go = Add<NGotoObject>(Obj("Go", main.transform), n => { n.togo = "Settings"; n.todisable = "current"; });
        var back = Add<NGotoObject>(Obj("Back", settings.transform));
        var poses = Obj("Poses");
        // The pose named like the Settings page, 40 units along x, is where the camera should end
        // up once Settings opens.
        Obj("Settings", poses.transform, new Vector3(40, 0, 0));
        var cam = Obj("Camera");
        Add<StarterCam>(cam, s => s.poses = poses.transform);
        Start(canvas, cam, poses);
        Assert.Same(main, NavigationManager.current);

        Click(go);
        Assert.Same(settings, NavigationManager.current);
        // Mid-transition both pages are active, the main page's particles are stopped and the
        // panel lies between -100 and 0. After 0.6 s the old page is off and the panel rests at
        // zero.
        Assert.True(settings.gameObject.activeSelf && main.gameObject.activeSelf);
        Assert.False(glow.isPlaying);
        Assert.Equal(click, UnityEngine.Object.FindObjectsOfType<AudioSource>().Single().clip);
        var panel = settings.transform.Find("Panel");
        Assert.True(panel.localPosition.y > -100 && panel.localPosition.y < 0);
        Host.Run(0.6f);
        Assert.False(main.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, panel.localPosition);
        Assert.Equal(40, cam.transform.position.x, 3);

        // Back, with no target, returns to the previous page and puts the panel back at its from
        // position. Pressing it again goes to Settings, so back switches between the last two
        // pages.
        Click(back);
        Assert.Same(main, NavigationManager.current);
        Host.Run(0.6f);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(settings.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, -100, 0), panel.localPosition);
        Click(back);
        Assert.Same(settings, NavigationManager.current);
    }

    [Fact]
    public void TaxiPicksUpRidesAndDropsForATimedRewardThenPauses() {
        var done = Clip("done");
        Add<AssetManager>(Obj("Assets"), m => m.audioclips = new[] { new AssetManager.AssetAudio { name = "complete", prefab = new[] { done } } }).gameObject.SetActive(true);
        Screen("taxicomplete");
        var car = Obj("Car");
        car.tag = "Player";
        // Gravity is off so the car body stays where it was placed.
        var body = Add<Rigidbody>(car, r => r.useGravity = false);
        var carCollider = Add<BoxCollider>(car);
        Manager(car);
        var passenger = Host.Prefab("Passenger");
        Add<Animator>(passenger);
        var taxi = Obj("Taxi");
        var stops = Obj("Stops", taxi.transform);
        Obj("A", stops.transform);
        // Stop A is at the origin and stop B is 100 along x. The job sends the waypoint to B, and
        // the arrow, 4 units up, turns to yaw 90 toward it.
        Obj("B", stops.transform, new Vector3(100, 0, 0));
        var waypoint = Obj("Waypoint", taxi.transform);
        var helper = Add<TaxiTaskHelper>(Obj("Zone", waypoint.transform));
        var ui = Obj("TaxiUI", taxi.transform);
        var task = Add<TaxiTask>(taxi, t => {
            t.taxiposes = stops.transform;
            t.waypoint = waypoint.transform;
            t.characters = new[] { passenger };
            t.arrow = Obj("Arrow", taxi.transform).transform;
            t.ui = Add<TaxiUI>(ui, u => { u.stex = Add<Text>(Obj("Wait", ui.transform)); u.etex = Add<Text>(Obj("Ride", ui.transform)); u.money = Add<Text>(Obj("Money", ui.transform)); });
        });
        Start(car, taxi);
        Assert.Equal(new Vector3(100, 0, 0), waypoint.transform.position);
        Assert.Equal(new Vector3(0, 4, 0), task.arrow.position);
        Assert.Equal(90, task.arrow.eulerAngles.y, 1);

        // The first stop after 10 s picks the passenger up, hiding it and freeing the body's
        // constraints. The second stop after 20 more seconds ends the ride with wait 00:12, ride
        // 00:22 and a reward of 96, which is also saved as money.
        Host.Run(10);
        Stop(helper, carCollider);
        Assert.False(task.adam.activeSelf);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        Host.Run(20);
        Stop(helper, carCollider);
        Assert.Equal("00:12", task.ui.stex.text);
        Assert.Equal("00:22", task.ui.etex.text);
        Assert.Equal("96", task.ui.money.text);
        Assert.Equal(96, PlayerPrefs.GetInt("money"));
        Assert.True(Shown("taxicomplete"));
        // Completion pauses with time scale 0. The one remaining sound ignores listener pause, so
        // it still plays.
        Assert.Equal(0, Time.timeScale);
        Assert.True(UnityEngine.Object.FindObjectsOfType<AudioSource>().Single().ignoreListenerPause);
    }

    /// <summary>The car stops in the stop's trigger until the task moves the stop on.</summary>
    static void Stop(TaxiTaskHelper zone, Collider car) {
        // Enters once, then sends a stay each frame until the task moves the zone or pauses the
        // game; either one ends the loop.
        var at = zone.transform.position;
        zone.SendMessage("OnTriggerEnter", car);
        while (zone.transform.position == at && Time.timeScale > 0) {
            zone.SendMessage("OnTriggerStay", car);
            Host.Frame();
        }
    }
}
