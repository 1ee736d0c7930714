/*
 * Tests the flying machines: planes, a helicopter, a glider, a hot-air balloon and enemy bombers.
 * Wing animations switch flight on and off through messages and the setwings GUI call, and Thrusts
 * detects flight by holding full throttle and watching the speed along z. Bodies are heavy and
 * have gravity off unless asked, so only the machine's own forces change their velocity.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : GameTest {
    /// <summary>
    /// With the stub's default drag of 0 and gravity off, a body that the machine leaves alone
    /// keeps its velocity exactly.
    /// </summary>
    static Rigidbody Body(GameObject g, bool gravity = false) {
        return Add<Rigidbody>(g, r => { r.mass = 1000; r.useGravity = gravity; });
    }

    /// <summary>Whether full throttle pushes the body forward over half a second.</summary>
    static bool Thrusts(Rigidbody body) {
        // The world z speed must rise by more than 1 in 0.5 s, so the body is taken to face +z;
        // the throttle is reset to 0 so later steps start from idle.
        CrossInput.SetAxis("Throttle", 1);
        float v = body.velocity.z;
        Host.Run(0.5f);
        CrossInput.SetAxis("Throttle", 0);
        return body.velocity.z > v + 1;
    }

    [Fact]
    public void WingAnimationEventsSwitchFlight() {
        var plane = Obj("Plane");
        var body = Body(plane);
        Add<Aircraft>(plane);
        var wing = Obj("Wing", plane.transform);
        Add<AnimWing>(wing);
        var heli = Obj("Heli");
        Add<Rigidbody>(heli);
        var rotor = Add<Heli>(heli);
        var blade = Obj("Blade", heli.transform);
        Add<AnimWing>(blade);
        var glider = Obj("Glider");
        var gliderBody = Body(glider);
        var control = Add<FlylayControl>(glider, f => f.enabled = false);
        var flap = Obj("Flap", glider.transform);
        Add<AnimWing>(flap);
        Start(plane, heli, glider);

        Assert.False(Thrusts(body));
        // SetWings reaches only the AnimWing on the wing's own object, which has to pass the open
        // (1) or closed (0) state up to the plane's Aircraft; on the blade the event is
        // resetkanat, which sets the rotor's flyit.
        wing.SendMessage("SetWings", 1);
        Assert.True(Thrusts(body));
        wing.SendMessage("SetWings", 0);
        Assert.False(Thrusts(body));

        blade.SendMessage("resetkanat", 1);
        Assert.True(rotor.flyit);
        blade.SendMessage("resetkanat", 0);
        Assert.False(rotor.flyit);

        // The glider's FlylayControl starts disabled; opening the flap enables it and gives
        // thrust, closing disables it again.
        Assert.False(Thrusts(gliderBody));
        flap.SendMessage("SetWings", 1);
        Assert.True(control.enabled && Thrusts(gliderBody));
        flap.SendMessage("SetWings", 0);
        Assert.False(control.enabled || Thrusts(gliderBody));
    }

    [Fact]
    public void SetwingsOpensAndClosesTheWingsAndSwitchesTheAircraft() {
        var plane = Obj("Plane");
        var body = Body(plane);
        Add<Aircraft>(plane);
        var kanat = Add<KanatController>(plane);
        var wing = Obj("Wing", plane.transform);
        var anim = Add<Animation>(wing, a => a.clip = new AnimationClip("open", 1));
        var animator = Add<Animator>(wing);
        Start(plane);

        // setwings true sets the Animator's open flag, plays the legacy clip forward and switches
        // the aircraft on.
        GameGUI.Call("setwings", true);
        Assert.True(animator.GetBool("open"));
        Assert.Equal(1, anim["open"].speed);
        Assert.True(anim.IsPlaying("open"));
        Assert.True(Thrusts(body));
        // Thrusts has already used 0.5 s, so 0.6 s more passes the end of the 1 s clip.
        Host.Run(0.6f);
        Assert.False(anim.isPlaying);
        kanat.CloseWings(null);
        Host.Run(0.5f);
        Assert.True(anim.isPlaying);
        GameGUI.Call("setwings", true);
        Host.Run(0.6f);

        // Closing plays the clip backward from its end, speed -1 with normalizedTime 1, and the
        // aircraft no longer thrusts.
        GameGUI.Call("setwings", false);
        Assert.False(animator.GetBool("open"));
        Assert.Equal(-1, anim["open"].speed);
        Assert.Equal(1, anim["open"].normalizedTime);
        Assert.False(Thrusts(body));
    }

    [Fact]
    public void ThreeWingClipsOpenAndCloseInTwoStages() {
        var plane = Obj("Plane");
        Add<KanatController>(plane, k => k.legacy = true);
        var clips = new[] { 1f, 0.5f, 0.5f }.Select((length, i) =>
            Add<Animation>(Obj("Wing" + i, plane.transform), a => a.clip = new AnimationClip("c" + i, length))).ToArray();
        Start(plane);

        // Opening plays the 1 s first clip alone; after 1.02 s the two 0.5 s clips play together.
        GameGUI.Call("setwings", true);
        Assert.True(clips[0].isPlaying);
        Assert.False(clips[1].isPlaying);
        Host.Run(1.02f);
        Assert.True(clips[1].isPlaying && clips[2].isPlaying);
        Host.Run(0.6f);

        // Closing runs the stages in reverse: the short clips first at speed -1, then after 0.54
        // s, just past their 0.5 s, the first clip backward.
        GameGUI.Call("setwings", false);
        Assert.True(clips[1].isPlaying && clips[2].isPlaying);
        Assert.Equal(-1, clips[1]["c1"].speed);
        Assert.False(clips[0].isPlaying);
        Host.Run(0.54f);
        Assert.True(clips[0].isPlaying);
        Assert.Equal(-1, clips[0]["c0"].speed);
    }

    [Fact]
    public void AnAircraftFliesOnlyWhileItIsOn() {
        var plane = Obj("Plane");
        var body = Body(plane);
        var aircraft = Add<Aircraft>(plane);
        Start(plane);
        aircraft.EnableAircraft();
        CrossInput.SetAxis("Throttle", 1);
        Host.Run(2);
        // After 2 s of full throttle the forward speed passes 30 and, with gravity off, the upward
        // speed passes 1, so the plane makes lift.
        Assert.True(body.velocity.z > 30);
        Assert.True(body.velocity.y > 1);

        CrossInput.SetAxis("Pitch", 1);
        Host.Run(0.1f);
        Assert.True(Vector3.Dot(body.angularVelocity, plane.transform.right) > 0);

        // Throttle and pitch are still set, yet with the aircraft off the velocity does not change
        // over 0.5 s.
        aircraft.DisableAirCraft();
        var v = body.velocity;
        Host.Run(0.5f);
        Assert.Equal(v, body.velocity);
    }

    [Fact]
    public void BalloonHeatsVentsAndRisesWithTheWindOfItsHeight() {
        var wind = Obj("Wind");
        Add<WindLevel>(wind, w => w.levels = new[] { new Vector3(2, 0, 0), new Vector3(0, 0, 5) });
        var g = Obj("Balloon");
        var body = Body(g, true);
        Obj("com", g.transform, new Vector3(0, -1, 0));
        var fire = Obj("Fire", g.transform);
        var particles = Add<ParticleSystem>(fire);
        var flame = Obj("Flame", fire.transform);
        var balloon = Add<Balloon>(g, b => {
            b.firepar = fire.transform;
            b.heat = 110;
            b.heating = new AnimationCurve(new Keyframe(0, 4), new Keyframe(1, 4));
        });
        Start(wind, g);

        GameGUI.Call("thrust", true);
        Assert.True(particles.isPlaying && flame.activeSelf);
        Host.Run(2);
        Assert.True(balloon.heat > 110);
        // The GUI values are the whole-number heat followed by C, and the whole-number height.
        Assert.Equal((int)balloon.heat + "C", GameGUI.Get("heat"));
        Assert.True(body.velocity.y > 0);
        Assert.True(body.velocity.x > 0);
        Assert.Equal(((int)g.transform.position.y).ToString(), GameGUI.Get("altitude"));

        GameGUI.Call("thrust", false);
        Assert.False(particles.isPlaying || flame.activeSelf);
        // With the burner off the balloon loses 0.05 degrees in one second, and the second with
        // air vented loses 5 more, 5.05 below this value in all.
        float heat = balloon.heat;
        Host.Run(1);
        Assert.Equal(heat - 0.05f, balloon.heat, 2);
        GameGUI.Call("air", true);
        Host.Run(1);
        Assert.Equal(heat - 5.05f, balloon.heat, 2);
    }

    [Fact]
    public void EnemyPlanesFlyTheRouteDropBombsAndAreKeptUpByTheGenerator() {
        var route = Obj("Route");
        var waypoints = Add<Waypoints>(route, w => w.waypoints = new[] { new Vector3(0, 100, 300), new Vector3(2000, 100, 300), new Vector3(0, 100, 3000) });
        var plane = Host.Prefab("Plane");
        Add<BotPlane>(plane, b => { b.waypoints = waypoints; b.bomb = Host.Prefab("Bomb"); });
        // The generator at height 100 spawns 2 planes at Start; enemycount is a static count of
        // the living ones.
        var generator = Obj("Generator", null, new Vector3(0, 100, 0));
        Add<EnemyGenerator>(generator, e => { e.plane = plane; e.maxcount = 2; e.radius = 1; });
        Start(route, generator);
        var planes = Object.FindObjectsOfType<BotPlane>();
        Assert.Equal(2, planes.Length);
        Assert.Equal(2, EnemyGenerator.enemycount);

        // After 1 s the first plane heads along +z toward (0,100,300); by 8 s it has turned toward
        // (2000,100,300) and two bombs are out, the first already below 95 after leaving height
        // 100.
        Host.Run(1);
        Assert.True(planes[0].transform.position.z > 30 && Mathf.Abs(planes[0].transform.position.x) < 5);
        Host.Run(7);
        Assert.True(planes[0].transform.position.x > 5);
        var bombs = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Bomb(Clone)").ToArray();
        Assert.Equal(2, bombs.Length);
        Assert.True(bombs[0].position.y < 95);

        // Destroying a plane lowers the count after one frame, and the generator brings the number
        // back to 2 on the next.
        Object.Destroy(planes[0].gameObject);
        Host.Frame();
        Assert.Equal(1, EnemyGenerator.enemycount);
        Host.Frame();
        Assert.Equal(2, Object.FindObjectsOfType<BotPlane>().Length);
    }
}
