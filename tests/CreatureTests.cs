/*
 * Tests world objects and creatures: distance-shown labels, timed rotation and removal, hit
 * points, fire, breakable props and the player dragon. Scenes are built through the GameTest
 * helpers, advanced with Host.Frame and Host.Run, and checked through Animator parameters, child
 * counts, shown screens and whether destroyed objects compare equal to null.
 */
using UnityEngine;
using Xunit;

public class CreatureTests : GameTest {
    [Fact]
    public void SmallWorldBehavioursShowTurnAndRemoveThings() {
        var player = Obj("Player");
        Manager(player);
        var sign = Obj("Sign", null, new Vector3(100, 0, 0));
        var label = Obj("Label", sign.transform);
        Add<CheckDistance>(sign);
        var flipper = Obj("Flipper");
        Add<Flipper>(flipper, f => { f.fliptime = 1; f.speed = 90; });
        var wheel = Obj("Wheel");
        Add<SimpleRotation>(wheel, r => r.speed = 90);
        var smoke = Obj("Smoke");
        var timer = Obj("Timer");
        Add<DestroyTimer>(timer, d => { d.time = 1; d.todestroy = smoke; });
        Start(player, sign, flipper, wheel, smoke, timer);

        // After 1.1 s the one-second DestroyTimer has removed the smoke, and the sign 100 units
        // from the player shows its label; at 200 units the label is hidden again.
        Host.Run(1.1f);
        Assert.True(label.activeSelf);
        Assert.True(smoke == null);
        player.transform.position = new Vector3(-100, 0, 0);
        Host.Run(1);
        Assert.False(label.activeSelf);
        Host.Run(1);
        // After 3.1 s in all the flipper is expected at 180 degrees of yaw, and the wheel's z
        // angle at 90 degrees per second of Time.time, wrapped into 0 to 360 by Mathf.Repeat.
        Assert.Equal(180, flipper.transform.eulerAngles.y, 1);
        Assert.Equal(Mathf.Repeat(90 * Time.time, 360), wheel.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void HitPointsFlamesAndBreakingObjects() {
        var hitable = Add<Hitable>(Obj("Target"));
        // This implies 100 starting hit points: 60 then 40 kills, and a further 10 leaves HP at 0
        // rather than below.
        hitable.Hit(60);
        Assert.False(hitable.Dead);
        hitable.Hit(40);
        Assert.True(hitable.Dead);
        hitable.Hit(10);
        Assert.Equal(0, hitable.HP);

        // The zombie stands 5 units along z on layer 11 with a box collider; starting the flame at
        // the origin is enough to destroy it.
        var zombie = Obj("Zombie", null, new Vector3(0, 0, 5));
        zombie.layer = 11;
        Add<BoxCollider>(zombie);
        Add<Health>(zombie);
        var flame = Obj("Flame");
        Add<CheckFire>(flame);
        var crate = Obj("Crate");
        var broken = Host.Prefab("Broken");
        var breakable = Add<Destroyable>(crate, d => d.destroyed = broken);
        var barrel = Obj("Barrel", null, new Vector3(0, 0, 50));
        var rolling = Add<Destroyable>(barrel);
        var gate = Obj("Gate");
        var gateHealth = Add<Health>(gate);
        Start(zombie, flame, crate, barrel, gate);
        Assert.True(zombie == null);

        // The crate, moved to (3,0,0), is replaced by a Broken clone at that spot, while the
        // barrel, with no destroyed prefab, gains a Rigidbody and is gone within 6 seconds.
        crate.transform.position = new Vector3(3, 0, 0);
        breakable.Hit(100);
        rolling.Hit(100);
        gateHealth.Die();
        Host.Frame();
        Assert.True(crate == null && gate == null);
        Assert.Equal(new Vector3(3, 0, 0), System.Array.Find(Object.FindObjectsOfType<Transform>(), t => t.name == "Broken(Clone)").position);
        Assert.NotNull(barrel.GetComponent<Rigidbody>());
        Host.Run(6);
        Assert.True(barrel == null);
    }

    /// <summary>
    /// Builds a dragon whose death prefab is a ragdoll with its own Hips body, with one skill,
    /// Blast, that sets Skill to 2 and spawns a Fireball at the mouth after 0.5 s; only the ingame
    /// and Game screens start shown.
    /// </summary>
    static Dragon Dragon(out GameObject ragdoll) {
        ragdoll = Host.Prefab("Ragdoll");
        Add<Rigidbody>(Obj("Hips", ragdoll.transform));
        var d = Obj("Dragon");
        Add<Animator>(d);
        Add<Rigidbody>(d);
        Obj("Hips", d.transform, new Vector3(0, 1, 0));
        var mouth = Obj("Mouth", d.transform);
        var prefab = ragdoll;
        var dragon = Add<Dragon>(d, x => {
            x.Ragdoll = prefab;
            x.flyup = new AnimationCurve(new Keyframe(0, 1));
            x.skills = new[] { new Dragon.Skill { name = "Blast", Attack = 2, delay = 0.5f, time = 3, obj = Host.Prefab("Fireball"), pos = mouth.transform } };
        });
        foreach (var key in new[] { "ingame", "gameover", "GameOver", "Game" }) Screen(key, key == "ingame" || key == "Game");
        Manager(d);
        Start(d);
        return dragon;
    }

    [Fact]
    public void DragonFliesGlidesFiresUsesSkillsAndDiesIntoARagdoll() {
        var dragon = Dragon(out _);
        var anim = dragon.GetComponent<Animator>();
        var body = dragon.GetComponent<Rigidbody>();
        GameGUI.Call("Fly");
        Assert.True(anim.GetBool("Flying"));
        CrossInput.SetButtonDown("FlyUp");
        Host.Run(1);
        CrossInput.SetButtonUp("FlyUp");
        // A flyup curve fixed at 1 and one second of holding FlyUp are expected to give more than
        // 5 upward speed.
        Assert.True(body.velocity.y > 5);
        GameGUI.Call("Glide");
        GameGUI.Call("Fire");
        Assert.True(anim.GetBool("Gliding") && anim.GetBool("Fire"));

        // Just after start Blast does not fire; 3.1 s later it does, and the repeated call adds no
        // second fireball, as Mouth holds one child 0.6 s on.
        GameGUI.Call("Skill_Blast");
        Assert.False(anim.GetBool("Attack"));
        Host.Run(3.1f);
        GameGUI.Call("Skill_Blast");
        GameGUI.Call("Skill_Blast");
        Assert.Equal(2, anim.GetInteger("Skill"));
        Host.Run(0.6f);
        Assert.Equal(1, dragon.transform.Find("Mouth").childCount);

        // From 100 HP, 40 leaves 60 and sets Hit; 60 more kills the dragon, leaving a ragdoll
        // clone as the manager's player and swapping the game screens for the game over ones.
        dragon.Hit(40);
        Assert.Equal(60, dragon.HP);
        Assert.True(anim.GetBool("Hit"));
        dragon.Hit(60);
        Host.Frame();
        Assert.True(dragon == null);
        Assert.Equal("Ragdoll(Clone)", GameManager.GetPlayer().name);
        Assert.True(Shown("gameover") && Shown("GameOver"));
        Assert.False(Shown("ingame") || Shown("Game"));
    }

    [Fact]
    public void AHitDuringTheSkillDelayCancelsTheSpawnAndWaterKills() {
        var dragon = Dragon(out _);
        Host.Run(3);
        GameGUI.Call("Skill_Blast");
        // A hit within the 0.5 s delay stops the fireball from being spawned.
        dragon.Hit(1);
        Host.Run(0.6f);
        Assert.Equal(0, dragon.transform.Find("Mouth").childCount);

        // Water with its surface at height 50, above the dragon, kills it within one frame.
        var water = Obj("Water", null, new Vector3(0, 50, 0));
        Add<WaterLevel>(water);
        Start(water);
        Host.Frame();
        Assert.True(dragon == null);
    }
}
