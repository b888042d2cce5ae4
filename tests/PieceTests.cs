/*
 * Builds one scene holding many stage pieces: a balloon, a wooden car with its key and save zone,
 * a ship, a cloud, a prop, the sea, a UV setter, a screen, a ghost ball, a mast bumper and a
 * camera looker. It checks each piece's start state, its reaction to hits and triggers, and its
 * state after time passes. graph is set first, and the graphics component then shows ambient
 * occlusion enabled and hard shadows on the main light. W adds a WheelCollider child to a car or
 * ship.
 */
using UnityEngine;
using Xunit;

public class PieceTests
{
    static GameObject Ball(Vector3 at)
    {
        GameObject b = Scenes.Obj("ball", null, typeof(Rigidbody), typeof(SphereCollider));
        b.tag = "Bullets";
        b.transform.position = at;
        return b;
    }

    [Fact]
    public void Stage_pieces_move_pop_splash_follow_and_look_as_set()
    {
        Play.Title();
        Masters.Settings.graph = true;
        GameObject balloon = null, car = null, key = null, ship = null, cloud = null, sea = null, uv = null, screen = null, ghost = null, bump = null;
        WoodCar wood = null;
        Play.Build(() =>
        {
            Scenes.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Scenes.Obj("Light (Main)", null, typeof(Light));
            Scenes.Obj("effects", null, typeof(UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion), typeof(graphics));
            balloon = Scenes.Obj("balloon", null, typeof(balloon));
            balloon.GetComponent<balloon>().poff = Host.Prefab(Scenes.Obj("pop", null, typeof(particle_del)));
            car = Scenes.Obj("car", null, typeof(BoxCollider), typeof(AudioSource), typeof(WoodCar));
            wood = car.GetComponent<WoodCar>();
            (wood.FrontLeft, wood.FrontRight, wood.RearLeft, wood.RearRight) = (W(car), W(car), W(car), W(car));
            Scenes.Obj("wheel", car, typeof(Wheel)).GetComponent<Wheel>().wheelCollider = wood.RearLeft;
            key = Scenes.Obj("key", null, typeof(Rigidbody), typeof(MoveCar));
            key.GetComponent<MoveCar>().cars = car;
            Scenes.Obj("save", null, typeof(BoxCollider), typeof(CarSave)).GetComponent<CarSave>().car = car;
            ship = Scenes.Obj("ship", null, typeof(WoodCar), typeof(Ship_mov));
            WoodCar sw = ship.GetComponent<WoodCar>();
            (sw.FrontLeft, sw.FrontRight, sw.RearLeft, sw.RearRight, sw.isShip) = (W(ship), W(ship), W(ship), W(ship), true);
            ship.GetComponent<Ship_mov>().mast = Scenes.Obj("mast", ship, typeof(Cloth)).GetComponent<Cloth>();
            cloud = Scenes.Obj("cloud", null, typeof(cloud_roll));
            Scenes.Obj("prop", null, typeof(RandomRoll));
            sea = Scenes.Obj("sea", null, typeof(Renderer), typeof(sea));
            uv = Scenes.Obj("uv", null, typeof(Renderer), typeof(UV_Set));
            (uv.GetComponent<UV_Set>().ScaleSize, uv.GetComponent<UV_Set>().Offsets, uv.GetComponent<UV_Set>().isNormal) = (4, new Vector2(1, 2), true);
            screen = Scenes.Obj("screen", null, typeof(Renderer), typeof(BoxCollider), typeof(screens));
            ghost = Scenes.Obj("ghost", null, typeof(SphereCollider), typeof(ghostBall));
            bump = Scenes.Obj("bumper", null, typeof(AudioSource), typeof(mastBump));
            Scenes.Obj("looker", null, typeof(Look_cam));
        });
        Assert.Equal(new Vector2(0.25f, 0.5f), uv.GetComponent<Renderer>().material.GetTextureOffset("_BumpMap"));
        Assert.True(GameObject.Find("effects").GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>().enabled);
        Assert.Equal(LightShadows.Hard, Play.Get<Light>("Light (Main)").shadows);
        // At start the screen is hidden with its collider off and the prop's y rotation is a
        // multiple of 90. The car is braked at 20000 with its box collider off.
        Assert.False(screen.GetComponent<Renderer>().enabled || screen.GetComponent<Collider>().enabled);
        Assert.Equal(0, System.MathF.Round(GameObject.Find("prop").transform.eulerAngles.y) % 90);
        Assert.Equal(20000f, wood.RearLeft.brakeTorque);
        Assert.False(car.GetComponent<BoxCollider>().enabled);

        // The key touching the car releases the brake and drives the rear wheel with torque 20.
        Play.Hit(key, car, Vector3.zero);
        Assert.Equal((0f, 20f), (wood.RearLeft.brakeTorque, wood.RearLeft.motorTorque));
        GameObject ball = Ball(new Vector3(0, 3, 0));
        ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        bump.transform.position = new Vector3(0, 4, 0);
        // The bumper trigger turns the ball's z speed of 10 into 1 − 250 × 0.02 = −4 and its y
        // speed into 0.02.
        bump.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.Equal(1f - 250 * 0.02f, ball.GetComponent<Rigidbody>().velocity.z, 2);
        Assert.Equal(0.02f, ball.GetComponent<Rigidbody>().velocity.y, 3);
        Host.Step();
        // One frame later the ghost ball sits on the ball's position.
        Assert.Equal(ball.transform.position, ghost.transform.position);
        Host.Run(1.5f);
        // After 1.5 s the balloon has risen 2.5 / 3 × 1.5 ≈ 1.25, the cloud has rolled 1.5° about
        // z, and the sea's texture offset has moved up.
        Assert.Equal(2.5 / 3 * 1.5, balloon.transform.localPosition.y, 0.05);
        Assert.Equal(1.5f, cloud.transform.eulerAngles.z, 1);
        Assert.True(sea.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y > 0);
        // The ball touching the sea is removed and leaves a splash clone. Two hits pop the balloon
        // and leave a pop clone, which is gone 19 s later.
        Play.Hit(sea, ball, Vector3.zero);
        Play.Hit(balloon, ball, new Vector3(0, 5, 0));
        Play.Hit(balloon, ball, new Vector3(0, 6, 0));
        Host.Step();
        Assert.False(ball);
        Assert.False(balloon);
        Assert.NotNull(GameObject.Find("splash(Clone)"));
        Assert.NotNull(GameObject.Find("pop(Clone)"));
        // After 3 s the ghost's collider is off and the car is back to its braked state: brake
        // 20000, key not kinematic, box collider enabled.
        Host.Run(3);
        Assert.False(ghost.GetComponent<Collider>().enabled);
        Assert.Equal(20000f, wood.RearLeft.brakeTorque);
        Assert.False(key.GetComponent<Rigidbody>().isKinematic);
        Assert.True(car.GetComponent<BoxCollider>().enabled);
        Host.Run(16);
        Assert.Null(GameObject.Find("pop(Clone)"));
        // By then the ship's mast cloth is pushed at (0, 0, 30) and its rear wheel is driven at
        // 50.
        Assert.Equal(new Vector3(0, 0, 30), ship.GetComponent<Ship_mov>().mast.externalAcceleration);
        Assert.Equal(50f, ship.GetComponent<WoodCar>().RearLeft.motorTorque);
    }

    /// <summary>
    /// Each call adds a separate WheelCollider child, so a car gets four distinct wheels.
    /// </summary>
    static WheelCollider W(GameObject car) => Scenes.Obj("wheel collider", car, typeof(WheelCollider)).GetComponent<WheelCollider>();
}
