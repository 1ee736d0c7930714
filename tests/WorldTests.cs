/*
 * Covers the shared world services: AssetManager lookups and sound playback, animation and wing
 * sounds, camera modes and poses, camera shake, collision damage and paint. Hit fakes a Collision
 * with a given closing speed and contact points. Car builds a two-vertex mesh with 15 health so
 * dents and game over can be checked by number. The AssetManager is started before its static
 * lookups are used.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest {
    static AudioSource Sound(GameObject shot) {
        // Returns the AudioSource on the object that playSound or PlayClip hands back.
        return shot.GetComponent<AudioSource>();
    }

    [Fact]
    public void AssetsAndSoundsAreLookedUpPlayedAndCleanedUp() {
        // Clip b lasts 0.5 seconds, the lifetime the boom sound is checked against.
        AudioClip a = Clip("a"), b = Clip("b", 0.5f);
        var crate = Host.Prefab("Crate");
        var gold = new Material("gold");
        var g = Obj("Assets");
        Add<AssetManager>(g, m => {
            m.assets = new[] { new AssetManager.Asset { name = "crate", prefab = crate } };
            m.materials = new[] { new AssetManager.AssetMaterial { name = "gold", prefab = gold } };
            m.audioclips = new[] {
                new AssetManager.AssetAudio { name = "engine", isContinious = true, prefab = new[] { a, b } },
                new AssetManager.AssetAudio { name = "boom", prefab = new[] { b } } };
        });
        var wing = Obj("Wing", null, new Vector3(0, 5, 0));
        var anim = Add<Animation>(wing, x => x.clip = new AnimationClip("open", 1));
        var animWing = Add<AnimWing>(wing, w => w.clips = new[] { new AnimWing.clip { name = "flap", c = a } });
        var sounds = Add<AnimSound>(wing);
        Start(g, wing);

        // A clone is named with (Clone) and placed at the given position. An unknown name gives
        // null.
        var copy = AssetManager.createAsset("crate", new Vector3(1, 2, 3));
        Assert.Equal("Crate(Clone)", copy.name);
        Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
        Assert.Same(gold, AssetManager.getMaterial("gold"));
        Assert.Null(AssetManager.createAsset("none"));

        // A continuous sound plays its clips in turn.
        var cycle = Enumerable.Range(0, 3).Select(i => Sound(AssetManager.playSound("engine")).clip).ToArray();
        // Three calls give a, b, a, wrapping back to the first clip.
        Assert.Equal(new[] { a, b, a }, cycle);
        // The third argument makes the source ignore listener pause. The object is gone 0.52 s
        // later, just after its 0.5 s clip ends.
        var boom = AssetManager.playSound("boom", Vector3.one, true);
        Assert.True(Sound(boom).isPlaying && Sound(boom).ignoreListenerPause);
        Host.Run(0.52f);
        Assert.True(boom == null);

        // A pitch of -1 plays backward, so playback starts at the last sample, a.samples - 1.
        var back = AssetManager.PlayClip(a, Vector3.zero, -1);
        Assert.Equal(a.samples - 1, Sound(back).timeSamples);

        // AnimSound looks up boom and plays it at the wing's position, and the newest source found
        // is taken to be that sound.
        sounds.playaudio("boom");
        var shot = Object.FindObjectsOfType<AudioSource>().Last();
        Assert.Equal(b, shot.clip);
        Assert.Equal(wing.transform.position, shot.transform.position);

        // Wing sounds: forward ones only while the clip plays forward, backward ones reversed.
        int count = Object.FindObjectsOfType<AudioSource>().Length;
        // At the default forward speed, PlayBackward adds no source and PlayForward adds one.
        animWing.PlayBackward("flap");
        animWing.PlayForward("flap");
        Assert.Equal(count + 1, Object.FindObjectsOfType<AudioSource>().Length);
        // Reversing open to speed -1 flips this. PlayForward adds nothing, PlayBackward adds a
        // source with pitch -1, and PlayAudio adds one more, giving count + 3.
        anim["open"].speed = -1;
        animWing.PlayForward("flap");
        animWing.PlayBackward("flap");
        Assert.Equal(-1, Object.FindObjectsOfType<AudioSource>().Last().pitch);
        animWing.PlayAudio("flap");
        Assert.Equal(count + 3, Object.FindObjectsOfType<AudioSource>().Length);
    }

    [Fact]
    public void AssetEntriesAreKeyedByTheirOwnNames() {
        var g = Obj("");
        Add<AssetManager>(g, m => m.assets = new[] {
            new AssetManager.Asset { name = "barrel", prefab = Host.Prefab("Barrel") },
            new AssetManager.Asset { name = "", prefab = Host.Prefab("Nameless") } });
        Start(g);
        // Only the entry named barrel is expected to resolve.
        Assert.NotNull(AssetManager.createAsset("barrel"));
        Assert.Null(AssetManager.createAsset(""));
    }

    [Fact]
    public void CamerasFollowSwitchAndTakePosesFromChildren() {
        var player = Obj("Player", null, new Vector3(10, 0, 0));
        var poses = Obj("CameraPoses", player.transform);
        // Near sits behind and above the player, and Top sits straight above looking down. The
        // first setting follows smoothly and the second is fixed.
        var near = Obj("Near", poses.transform, new Vector3(0, 2, -5));
        var top = Obj("Top", poses.transform, new Vector3(0, 20, 0));
        top.transform.localEulerAngles = new Vector3(90, 0, 0);
        Add<NewCameraSettings>(player, s => s.settings = new[] {
            new NewCameraSettings.CameraSetting { type = CameraType.SmoothFollow, container = near.transform },
            new NewCameraSettings.CameraSetting { type = CameraType.Fixed, container = top.transform } });
        var cameraSettings = Add<CameraSettings>(player);
        Manager(player);
        var cam = Obj("Camera");
        Add<NewCamera>(cam);
        var offset = Obj("Offset", cam.transform);
        var marker = Obj("Marker");
        Add<AxisFollow>(marker);
        Start(player, cam, marker);

        // The camera starts on the player, and its Offset child takes the first pose's local
        // position. The AxisFollow marker is expected at (10, 450, 0), on the player's x.
        Assert.Equal(player.transform.position, cam.transform.position);
        Assert.Equal(near.transform.localPosition, offset.transform.localPosition);
        Assert.Equal(new Vector3(10, 450, 0), marker.transform.position);

        // cameraswitch moves to the fixed top pose. After the player turns to yaw 90 the camera
        // matches it, and switching again wraps back to near.
        GameGUI.Call("cameraswitch");
        Assert.Equal(top.transform.localPosition, offset.transform.localPosition);
        player.transform.eulerAngles = new Vector3(0, 90, 0);
        Host.Frame();
        Assert.Equal(90, cam.transform.eulerAngles.y, 2);
        GameGUI.Call("cameraswitch");
        Assert.Equal(near.transform.localPosition, offset.transform.localPosition);

        // AutoSet fills FixedPoints from the pose children in their order.
        cameraSettings.AutoSet();
        Assert.Equal(new[] { near.transform, top.transform }, cameraSettings.FixedPoints);
    }

    [Fact]
    public void CameraShakeLeavesTheCameraWhereItStartedAfterEveryShake() {
        var cam = Obj("Camera", null, new Vector3(1, 2, 3));
        Add<CameraShake>(cam);
        Start(cam);
        // Each pass waits out the previous shake and checks the camera is back at (1, 2, 3) before
        // shaking again.
        for (int i = 0; i < 3; i++) {
            Host.Run(1);
            Assert.Equal(new Vector3(1, 2, 3), cam.transform.position);
            CameraShake.Shake(0.5f);
        }
    }

    static Collision Hit(float speed, params (Vector3 point, Vector3 normal)[] contacts) {
        // The relative velocity points along -z with the given speed, which is the amount the
        // damage test takes from health.
        return new Collision {
            relativeVelocity = new Vector3(0, 0, -speed),
            contacts = contacts.Select(c => new ContactPoint { point = c.point, normal = c.normal }).ToArray()
        };
    }

    static CarDamage Car(out MeshFilter mesh) {
        var car = Obj("Car");
        mesh = Add<MeshFilter>(car);
        // The two vertices sit at x 1 and -1, so a contact beside one shows which vertex was
        // dented.
        mesh.mesh.vertices = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
        var damage = Add<CarDamage>(car, d => d.can = 15);
        Start(car);
        return damage;
    }

    [Fact]
    public void CollisionsDentTheCarAndUseUpItsHealthUntilGameOver() {
        Screen("Game", true);
        Screen("GameOver");
        var damage = Car(out var mesh);
        // A contact at x 1.2 facing -x moves vertex 0 in to 0.704 and leaves vertex 1 untouched.
        // Health drops by the speed: 15 - 10 = 5.
        var side = (new Vector3(1.2f, 0, 0), new Vector3(-1, 0, 0));
        damage.SendMessage("OnCollisionEnter", Hit(10, side));
        Assert.Equal(0.704f, mesh.mesh.vertices[0].x, 3);
        Assert.Equal(-1, mesh.mesh.vertices[1].x);
        Assert.Equal(5, damage.can);
        Assert.False(Shown("GameOver"));

        // The second hit takes health to -5, showing GameOver and hiding Game. Repair then
        // restores the original vertices.
        damage.SendMessage("OnCollisionEnter", Hit(10, side));
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("Game"));
        damage.Repair();
        Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) }, mesh.mesh.vertices);
    }

    [Fact]
    public void EachContactDentsItsOwnPoint() {
        var damage = Car(out var mesh);
        damage.can = 100;
        // Mirrored contacts at ±1.2 dent both vertices by the same amount, and health 100 keeps
        // the game from ending.
        damage.SendMessage("OnCollisionEnter", Hit(10, (new Vector3(1.2f, 0, 0), new Vector3(-1, 0, 0)), (new Vector3(-1.2f, 0, 0), new Vector3(1, 0, 0))));
        Assert.Equal(0.704f, mesh.mesh.vertices[0].x, 3);
        Assert.Equal(-0.704f, mesh.mesh.vertices[1].x, 3);
    }

    [Fact]
    public void PaintColoursTheBodyAndPartsAndANewCarStartsInTheSavedColours() {
        Color red = new Color(0.8f, 0.1f, 0.1f), blue = new Color(0, 0, 1);
        var car = Obj("Car");
        var glass = new Material("glass");
        var body = new Material("Body");
        // The renderer holds glass and then Body, and only Body is expected to take the colour.
        Add<MeshRenderer>(car, r => r.materials = new[] { glass, body });
        Add<CarPaint>(car);
        var door = Obj("Door", car.transform);
        var doorMaterial = new Material("door");
        Add<MeshRenderer>(door, r => r.materials = new[] { doorMaterial });
        Add<CarPaint>(door, p => p.ikirenk = true);
        Start(car);

        // carcolor sets the main colour. carcolor2 sets _Color2 only on parts flagged ikirenk, so
        // the body keeps white there. The main colour is saved as comma-separated RGBA under
        // Color.
        GameGUI.Call("carcolor", red);
        GameGUI.Call("carcolor2", blue);
        Assert.Equal(red, body.color);
        Assert.Equal(Color.white, glass.color);
        Assert.Equal(red, doorMaterial.color);
        Assert.Equal(blue, doorMaterial.GetColor("_Color2"));
        Assert.Equal(Color.white, body.GetColor("_Color2"));
        Assert.Equal("0.8,0.1,0.1,1", GameData.GetCarSpec("Color", "-1"));

        // Cars started after painting take the saved colours: the flying car with savecolor gets
        // red and blue, and the heli car gets red.
        Material flyingPaint = new Material("paint"), heliPaint = new Material("paint");
        var flying = Obj("FlyingCar");
        Add<Rigidbody>(flying);
        Add<MeshRenderer>(flying, r => r.materials = new[] { flyingPaint });
        Add<CarPaint>(flying, p => p.ikirenk = true);
        Add<FlyingCar>(flying, c => c.savecolor = true);
        var heli = Obj("HeliCar");
        Add<Rigidbody>(heli);
        Add<MeshRenderer>(heli, r => r.materials = new[] { heliPaint });
        Add<CarPaint>(heli);
        Add<HeliCar>(heli);
        Start(flying, heli);
        Assert.Equal(red, flyingPaint.color);
        Assert.Equal(blue, flyingPaint.GetColor("_Color2"));
        Assert.Equal(red, heliPaint.color);
    }
}
