/*
 * Checks rewards picked up during a stage from Treasure chests, bonus flags and ScoreBonus
 * triggers. Chest and flag rewards are only kept after a clear. Chest builds a chest granting ball
 * 4, with random mode set by its argument, and Flag builds a flag for bonus stage 3. The rewards
 * show up in Masters.Settings.Bullets[4] and area_A.flag[63] only once the stage ends in a clear.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests
{
    static GameObject Ball()
    {
        GameObject b = Scenes.Obj("ball", null, typeof(Rigidbody), typeof(SphereCollider));
        b.tag = "Bullets";
        return b;
    }

    static Treasure Chest(bool random)
    {
        GameObject c = Scenes.Obj("chest", null, typeof(Animator), typeof(AudioSource), typeof(Treasure));
        Scenes.Obj("bullet", c, typeof(Renderer));
        Scenes.Obj("item", c, typeof(SpriteRenderer));
        Treasure t = c.GetComponent<Treasure>();
        (t.Bullet_No, t.RandtreaJ, t.itemSpan, t.open) = (4, random, 100, Scenes.Clip("open"));
        return t;
    }

    static bonusFlag Flag()
    {
        bonusFlag f = Scenes.Obj("flag", null, typeof(Renderer), typeof(BoxCollider), typeof(AudioSource), typeof(bonusFlag)).GetComponent<bonusFlag>();
        f.BStage_No = 3;
        return f;
    }

    [Fact]
    public void A_chest_the_flag_and_a_bonus_reward_and_keep_it_after_a_clear()
    {
        Play.Title();
        Play.Stage(1);
        Treasure chest = Chest(false);
        bonusFlag flag = Flag();
        ScoreBonus bonus = Scenes.Obj("bonus").AddComponent<ScoreBonus>();
        Host.Step();
        GameObject ball = Ball();
        Play.Hit(chest.gameObject, ball, Vector3.zero);
        Assert.Equal("isOpen", chest.GetComponent<Animator>().lastTrigger);
        flag.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // The flag hides itself and disables its collider on the first ball.
        Assert.False(flag.GetComponent<Renderer>().enabled || flag.GetComponent<Collider>().enabled);
        bonus.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        bonus.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // The chest, the flag and the two bonus triggers together bring the score to 10000 + 5300
        // = 15300.
        Assert.Equal(10000 + 5300, Masters.isScore);
        // After 0.6 s the get item image and a star particle appear, but Bullets[4] and flag[63]
        // are still 0.
        Host.Run(0.6f);
        Assert.True(Play.Get<Image>("get item").enabled);
        Assert.NotNull(GameObject.Find("star_particle2(Clone)"));
        Assert.Equal(0, Masters.Settings.Bullets[4] + Masters.area_A.flag[63]);

        // After a knockout and 2.2 s, the clear commits both rewards, so each becomes 1.
        Play.KnockOut();
        Host.Run(2.2f);
        Assert.Equal((1, 1), (Masters.Settings.Bullets[4], Masters.area_A.flag[63]));
    }

    [Fact]
    public void A_chest_opens_once_and_rewards_are_lost_without_a_clear()
    {
        Play.Title();
        Play.Stage(1);
        Treasure chest = Chest(true);
        bonusFlag flag = Flag();
        Host.Step();
        Play.Hit(chest.gameObject, Ball(), Vector3.zero);
        Play.Hit(chest.gameObject, Ball(), Vector3.zero);
        // The second hit plays no second open sound, so the chest opens only once.
        Assert.Single(chest.GetComponent<AudioSource>().played);
        flag.SendMessage("OnTriggerEnter", Ball().GetComponent<Collider>());
        // With a foul and a return to the map, neither the ball nor the flag is kept.
        Masters.isFaul = true;
        Assert.True(Play.ToMap());
        Assert.Equal(0, Masters.Settings.Bullets[4] + Masters.area_A.flag[63]);

        Play.Title();
        Play.Stage(1);
        chest = Chest(true);
        Host.Step();
        Play.Hit(chest.gameObject, Ball(), Vector3.zero);
        // With random set, a cleared chest still grants ball 4, and ItemGet_No becomes 10.
        Play.KnockOut();
        Host.Run(2.2f);
        Assert.Equal((1, 10), (Masters.Settings.Bullets[4], Masters.ItemGet_No));
    }
}
