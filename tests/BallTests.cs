/*
 * Drives the whole game through the Play and Host helpers to check each ball type. Shot goes back
 * to the title, stores the ball and cannon numbers in Masters.Settings, loads stage 1, sets the
 * barrel's local z angle, fires for 0.1 s and returns the object tagged Bullets. Push sends such a
 * ball into block0 with a zero relative velocity and returns the speed the block then has. Each
 * check after that builds a fresh stage through Shot, so no state carries over between the parts
 * of the test.
 */
using UnityEngine;
using Xunit;

public class BallTests
{
    static GameObject Shot(int ball, int cannon = 1, float barrel = 330)
    {
        Play.Title();
        Masters.Settings.SetBullet = ball;
        Masters.Settings.SetCannon = cannon;
        Play.Stage(1);
        GameObject.Find("barrel").transform.localRotation = Quaternion.Euler(0, 0, barrel);
        Play.Fire(0.1f);
        return GameObject.FindWithTag("Bullets");
    }

    static float Push(int ball)
    {
        GameObject b = Shot(ball), block = GameObject.Find("block0");
        Play.Hit(b, block, Vector3.zero);
        return block.GetComponent<Rigidbody>().velocity.magnitude;
    }

    [Fact]
    public void Each_ball_has_its_rule_cannon_6_gains_power_when_low_and_some_balls_cost_a_shot()
    {
        Assert.Equal(100f, Push(3), 2);
        Assert.Equal(300f, Push(4), 2);

        GameObject pebble = Shot(5);
        Assert.Equal("× 1", Play.Shots);
        Vector3 at = pebble.transform.position;
        // The pebble is kinematic 1.6 s after the shot but has still moved, and it is no longer
        // kinematic 0.4 s later.
        Host.Run(1.6f);
        Assert.True(pebble.GetComponent<Rigidbody>().isKinematic);
        Assert.NotEqual(at, pebble.transform.position);
        Host.Run(0.4f);
        Assert.False(pebble.GetComponent<Rigidbody>().isKinematic);

        GameObject plasma = Shot(6);
        Light light = plasma.transform.FindChild("po_light").GetComponent<Light>();
        Assert.Equal(LightType.Point, light.type);
        float vy = plasma.GetComponent<Rigidbody>().velocity.y;
        plasma.transform.position -= Vector3.up;
        Host.Step();
        // After the plasma ball is moved one unit down, a single Host.Step raises its vertical
        // velocity by exactly 0.03, compared to four decimals.
        Assert.Equal(vy + 0.03f, plasma.GetComponent<Rigidbody>().velocity.y, 4);

        GameObject bomb = Shot(7), block0 = GameObject.Find("block0");
        Assert.Equal("× 2", Play.Shots);
        bomb.transform.position = block0.transform.position + new Vector3(0, 0.6f, 0);
        Play.Hit(bomb, block0, Vector3.zero);
        Assert.Equal(block0.GetComponent<Rigidbody>(), bomb.GetComponent<FixedJoint>().connectedBody);
        Host.Run(3.1f);
        Assert.False(block0);
        Assert.False(bomb);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("clack").Length);
        Assert.NotNull(GameObject.Find("Bullet_Explosion(Clone)"));

        // Both shots use ball 1 on cannon 6 and differ only in barrel angle, 330 against 20, which
        // changes the speed from 20 to 25.
        Assert.Equal(20f, Shot(1, 6).GetComponent<Rigidbody>().velocity.magnitude, 0);
        Assert.Equal(25f, Shot(1, 6, 20).GetComponent<Rigidbody>().velocity.magnitude, 0);
    }
}
