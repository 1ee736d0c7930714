/*
 * Exercises the vehicles frame by frame: a wheeled flying car, missile locking and firing, a
 * helicopter and heli car, and nitro. Input goes through CrossInput axes and GameGUI calls. The
 * tests check wheel torques and angles, body velocities, hit points and drawn textures. Wheels and
 * Body build four-wheel cars of mass 1000.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest {
    static SimpleLand.Wheel[] Wheels(GameObject car) {
        // Wheel colliders sit at the corners, x ±1 and z ±1.5, 0.4 below the body, and only the
        // two with positive z steer. The wheel transforms start at the origin so the test can see
        // them moved onto their colliders.
        return new[] { (1, 1.5f), (-1, 1.5f), (1, -1.5f), (-1, -1.5f) }.Select(p => new SimpleLand.Wheel {
            collider = Add<WheelCollider>(Obj("Collider", car.transform, new Vector3(p.Item1, -0.4f, p.Item2))),
            transform = Obj("Wheel", car.transform).transform,
            Steer = p.Item2 > 0
        }).ToArray();
    }

    static Rigidbody Body(GameObject g, bool gravity = true) {
        return Add<Rigidbody>(g, r => { r.mass = 1000; r.useGravity = gravity; });
    }

    [Fact]
    public void FlyingCarDrivesBrakesFliesOnSetwingsAndShakesTheCameraAtSpeed() {
        var cam = Obj("Camera");
        var shake = Add<CameraShake>(cam);
        var car = Obj("Car");
        var body = Body(car);
        var flyingCar = Add<FlyingCar>(car, c => { c.Torque = 200; c.wheels = Wheels(car); });
        Start(cam, car);

        // Full forward and right input should give every wheel the 200 torque and the front left
        // wheel a 30 degree steer. It should also move that wheel's transform to its collider
        // position.
        CrossInput.SetAxis("Vertical", 1);
        CrossInput.SetAxis("Horizontal", 1);
        Host.Frame();
        Assert.All(flyingCar.wheels, w => Assert.Equal(200, w.collider.motorTorque));
        Assert.Equal(30, flyingCar.wheels[0].collider.steerAngle);
        Assert.Equal(new Vector3(1, -0.4f, 1.5f), flyingCar.wheels[0].transform.localPosition);
        // With no forward input, every wheel brakes with 50 times the torque: 200 × 50 = 10000.
        CrossInput.SetAxis("Vertical", 0);
        CrossInput.SetAxis("Horizontal", 0);
        Host.Frame();
        Assert.All(flyingCar.wheels, w => Assert.Equal(200 * 50, w.collider.brakeTorque));

        // With wings on, six seconds of forward input should climb above 5 and tilt the wheel
        // transforms to 45 degrees about z.
        GameGUI.Call("setwings", true);
        CrossInput.SetAxis("Vertical", 1);
        Host.Run(6);
        Assert.True(car.transform.position.y > 5);
        Assert.Equal(45, flyingCar.wheels[0].transform.localEulerAngles.z, 0);

        // A forward velocity of 20, held for a second, should push the reported speed past 50 and
        // start the camera shake.
        body.velocity = new Vector3(0, 0, 20);
        Host.Run(1);
        Assert.True(flyingCar.speed > 50);
        Assert.True(shake.shake > 0);
    }

    [Fact]
    public void MissilesLockABotFireInTurnAndHitTheirTarget() {
        // Layer 8 is named Bot so the enemy 100 units ahead can be found as a lock target.
        Host.layers[8] = "Bot";
        var enemy = Obj("Enemy", null, new Vector3(0, 0, 100));
        enemy.layer = 8;
        Add<BoxCollider>(enemy, b => b.size = Vector3.one * 4);
        var hp = Add<Hitable>(enemy, h => h.HP = 250);
        var plane = Obj("Plane");
        var fuze = Add<FuzeController>(plane, f => f.lockedTexture = new Texture2D(64, 64));
        // The two missiles hang at x ±1. At start both lock the enemy, and the locked texture is
        // drawn once.
        var missiles = new[] { 1, -1 }.Select(x => Add<Weapon>(Obj("Missile", plane.transform, new Vector3(x, -1, 0)))).ToArray();
        var cam = Obj("Main Camera", null, new Vector3(0, 0, -10));
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Start(enemy, plane, cam);

        Assert.All(missiles, m => Assert.Equal(enemy, m.target));
        Assert.Equal(fuze.lockedTexture, Host.drawn.Single().texture);
        // Each firefuze launches one missile by detaching it. The first hits within a second, is
        // destroyed and takes 100 of the 250 hit points; the second leaves 50.
        GameGUI.Call("firefuze");
        Assert.Null(missiles[0].transform.parent);
        Assert.Equal(plane.transform, missiles[1].transform.parent);
        Host.Run(1);
        Assert.True(missiles[0] == null);
        Assert.Equal(150, hp.HP);
        GameGUI.Call("firefuze");
        Host.Run(1);
        Assert.Equal(50, hp.HP);
        GameGUI.Call("firefuze");

        // The lock is dropped once the target is behind.
        enemy.transform.position = new Vector3(0, 0, -100);
        // One frame is enough for the lock and its drawn texture to clear.
        Host.Frame();
        Assert.Empty(Host.drawn);
    }

    [Fact]
    public void FuzeControllerRebuildsItsListOnceAMissileIsGone() {
        var plane = Obj("Plane");
        Add<FuzeController>(plane);
        // The first of three missiles is destroyed before any firing, so the next launch must pick
        // missiles[1] while missiles[2] stays attached.
        var missiles = Enumerable.Range(0, 3).Select(i => Add<Weapon>(Obj("Missile" + i, plane.transform))).ToArray();
        Start(plane);
        Object.Destroy(missiles[0].gameObject);
        Host.Frame();
        GameGUI.Call("firefuze");
        Assert.Null(missiles[1].transform.parent);
        Assert.Equal(plane.transform, missiles[2].transform.parent);
        Host.Run(1);
        // With no target the launched missile flies straight along z, covering 150 in the first
        // second, and is gone after five more seconds.
        Assert.Equal(Vector3.forward * 150, missiles[1].transform.position);
        Host.Run(5);
        Assert.True(missiles[1] == null);
    }

    [Fact]
    public void HelicopterAndHeliCarLiftSteerAndDriveTheirWheels() {
        var heli = Obj("Heli");
        var body = Body(heli);
        // The heli car below uses one transform as its propeller, rear prop and visual.
        var rotor = Add<Heli>(heli, h => {
            h.propeller = Obj("Propeller", heli.transform).transform;
            h.probvisual = Obj("Visual", heli.transform).transform;
        });
        var helicar = Obj("HeliCar", null, new Vector3(50, 0, 0));
        var carBody = Body(helicar);
        var car = Add<HeliCar>(helicar, h => {
            h.Torque = 100;
            h.wheels = Wheels(helicar);
            h.propeller = h.probback = h.probvisual = Obj("Propeller", helicar.transform).transform;
        });
        Start(heli, helicar);

        // With flight on, Vertical plus Throttle lifts both bodies, and the heli car's wheels get
        // its 100 torque.
        rotor.SetFly(true);
        car.SetFly(true);
        CrossInput.SetAxis("Vertical", 1);
        CrossInput.SetAxis("Throttle", 1);
        Host.Run(4);
        Assert.True(body.velocity.y > 0);
        Assert.True(carBody.velocity.y > 0);
        Assert.All(car.wheels, w => Assert.Equal(100, w.collider.motorTorque));

        // Right input yaws the helicopter.
        CrossInput.SetAxis("Horizontal", 1);
        Host.Run(0.5f);
        Assert.True(body.angularVelocity.y > 0);

        // Throttle at 0 makes the heli car brake at 50 times torque, even though Vertical is still
        // 1.
        CrossInput.SetAxis("Throttle", 0);
        Host.Frame();
        Assert.All(car.wheels, w => Assert.Equal(100 * 50, w.collider.brakeTorque));
    }

    [Fact]
    public void NitroPushesTheCarAndShowsItsFlames() {
        var car = Obj("Car");
        // Gravity is off, so velocity changes come from the nitro alone.
        var body = Body(car, false);
        var nitro = Obj("Nitro", car.transform);
        var flame = Obj("Flame", nitro.transform);
        var particles = Add<ParticleSystem>(flame);
        var fire = Obj("Fire", flame.transform);
        Add<Nitro>(nitro);
        Start(car);
        Assert.False(fire.activeSelf);

        // Turning nitro on plays the flame particles and shows Fire, and one second brings z
        // velocity to 15. Turning it off keeps that speed and hides Fire.
        GameGUI.Call("nitro", true);
        Assert.True(particles.isPlaying && fire.activeSelf);
        Host.Run(1);
        Assert.Equal(15, body.velocity.z, 1);
        GameGUI.Call("nitro", false);
        Host.Run(1);
        Assert.Equal(15, body.velocity.z, 1);
        Assert.False(fire.activeSelf);
    }
}
