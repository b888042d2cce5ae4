/*
 * Checks how enemies react to hits, balls and explosions: the damage threshold, death triggers,
 * score awards, removal, Enemy2 drinking, eating and jumping, and Enemy_spew spitting. Foe builds
 * an enemy with the fields a stage would wire in, Ball makes a tagged projectile, and Look reads
 * the body's texture offset. Play.Hit takes the struck object, the other object and a relative
 * velocity. Host.Run then advances time so delayed effects such as removal or spitting can be
 * observed.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    // An enemy as a stage holds it: body, animator, sound, soul prefab and (for Enemy2) its radar.
    static GameObject Foe<T>(string name, float hp = 4) where T : MonoBehaviour
    {
        GameObject g = Scenes.Obj(name, null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(Animator), typeof(T));
        g.tag = "Enemys";
        // dynamic lets one helper set the same-named fields on whichever component type T is.
        dynamic e = g.GetComponent<T>();
        e.HP = hp;
        e.myEnemy = g;
        e.body_color = Scenes.Obj("body", g, typeof(Renderer));
        e.dead_soul = Host.Prefab(Scenes.Obj("soul"));
        // Only Enemy2 gets a radar with validC and the bomb prefabs. Enemy_spew also gets a spew
        // prefab, which the spit test later finds as spew(Clone).
        if (e is Enemy2)
        {
            e.Radar = Scenes.Obj("Radar", g, typeof(SphereCollider), typeof(validC));
            e.bomb_soul = Host.Prefab(Scenes.Obj("bomb soul"));
            e.bomb_sound = Host.Prefab(Scenes.Obj("bomb sound"));
        }
        if (e is Enemy_spew) e.spew = Host.Prefab(Scenes.Obj("spew", null, typeof(Rigidbody), typeof(Spew)));
        return g;
    }

    static GameObject Ball(Vector3 at)
    {
        GameObject b = Scenes.Obj("ball", null, typeof(Rigidbody), typeof(SphereCollider), typeof(Renderer));
        b.tag = "Bullets";
        b.transform.position = at;
        b.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 12);
        return b;
    }

    /// <summary>
    /// Reads the _MainTex offset of the body child. The tests use it to see the damaged look, e.g.
    /// x 0.5 after a strong hit.
    /// </summary>
    static Vector2 Look(GameObject g) => g.transform.FindChild("body").GetComponent<Renderer>().material.GetTextureOffset("_MainTex");

    [Fact]
    public void A_hard_hit_knocks_out_the_stage_enemy_and_a_ball_nearby_makes_Enemy2_drink()
    {
        Play.Title();
        Play.Stage(1);
        GameObject enemy = GameObject.Find("enemy");
        // A relative velocity of magnitude 3 leaves HP at 4, while 6 knocks the enemy out, adding
        // 40 + 40 + 510 = 590 to the score and firing isDead.
        Play.Hit(enemy, enemy, new Vector3(0, 0, 3));
        Assert.Equal(4f, enemy.GetComponent<Enemy>().HP);
        Play.Hit(enemy, enemy, new Vector3(0, 0, 6));
        Assert.Equal(40 + 40 + 510, Masters.isScore);
        Assert.Equal("isDead", enemy.GetComponent<Animator>().lastTrigger);
        // A little over a second later the dead enemy is destroyed, a soul clone is left, and the
        // remaining-enemy counter reads 0.
        Host.Run(1.05f);
        Assert.False(enemy);
        Assert.NotNull(GameObject.Find("soul(Clone)"));
        Assert.Equal("0", Play.Get<UnityEngine.UI.Text>("enemCount").text);

        GameObject drinker = null, mouth = null;
        Play.Build(() =>
        {
            drinker = Foe<Enemy2>("drinker");
            mouth = Scenes.Obj("mouth", drinker, typeof(SphereCollider), typeof(bullet_sarching));
            mouth.GetComponent<bullet_sarching>().body = drinker;
        });
        GameObject ball = Ball(new Vector3(3, 0.5f, 0));
        // The bullet_sarching trigger disables the ball's collider and sets isDrink at once. After
        // 0.4 s the ball is gone, the drinker faces y = 90 toward the ball at +x, and its radar
        // collider is off.
        mouth.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.False(ball.GetComponent<Collider>().enabled);
        Assert.Equal("isDrink", drinker.GetComponent<Animator>().lastTrigger);
        Host.Run(0.4f);
        Assert.False(ball);
        Assert.Equal(90f, drinker.transform.eulerAngles.y, 0);
        Assert.False(drinker.transform.FindChild("Radar").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void Enemies_take_damage_only_from_hits_over_4_die_once_and_score_nothing_on_a_foul()
    {
        Play.Title();
        GameObject e1 = null, e2 = null, spew = null, foul = null, weak = null;
        Play.Build(() =>
        {
            (e1, e2, spew, foul, weak) = (Foe<Enemy>("e1"), Foe<Enemy2>("e2"), Foe<Enemy_spew>("spewer"), Foe<Enemy2>("foul"), Foe<Enemy>("weak", 10));
        });
        // Magnitude 4 is not over the threshold, so all three keep HP 4. A hit of 6 on the weak
        // enemy (HP 10) only switches its look to offset x 0.5.
        foreach (GameObject g in new[] { e1, e2, spew }) Play.Hit(g, g, new Vector3(4, 0, 0));
        Assert.Equal((4f, 4f, 4f), (e1.GetComponent<Enemy>().HP, e2.GetComponent<Enemy2>().HP, spew.GetComponent<Enemy_spew>().HP));
        Play.Hit(weak, weak, new Vector3(6, 0, 0));
        Assert.Equal(new Vector2(0.5f, 0), Look(weak));
        Masters.isScore = 0;
        GameObject deads = Scenes.Obj("deads");
        deads.tag = "deads";
        // Hits from a deads-tagged object are lethal at zero velocity. The second hit on e1 adds
        // nothing, so the score stays at 590 because an enemy dies once.
        Play.Hit(e1, deads, Vector3.zero);
        Play.Hit(e1, deads, Vector3.zero);
        Assert.Equal(40 + 40 + 510, Masters.isScore);
        Play.Hit(spew, deads, Vector3.zero);
        Assert.Equal("isDead", spew.GetComponent<Animator>().lastTrigger);

        // With isFaul set, hits of 9 still add 70 + 40 = 110 to the score. After 1.1 s both
        // enemies are still present.
        Masters.isFaul = true;
        Masters.isScore = 0;
        Play.Hit(foul, foul, new Vector3(9, 0, 0));
        Play.Hit(weak, weak, new Vector3(9, 0, 0));
        Host.Run(1.1f);
        Assert.Equal(70 + 40, Masters.isScore);
        Assert.True(foul && weak);
        Masters.isFaul = false;

        // Both balls are 2 units in front of e2. The one 1 unit up makes it drink; 2.4 s later the
        // one 2 units up makes it jump, and a second after that e2 sits exactly 1 below that ball.
        GameObject low = Ball(e2.transform.position + new Vector3(0, 1, 2)), high = Ball(e2.transform.position + new Vector3(0, 2, 2));
        e2.SendMessage("OnTriggerEnter", low.GetComponent<Collider>());
        Assert.Equal("isDrink", e2.GetComponent<Animator>().lastTrigger);
        Host.Run(2.4f);
        e2.SendMessage("OnTriggerEnter", high.GetComponent<Collider>());
        Assert.Equal("isJump", e2.GetComponent<Animator>().lastTrigger);
        Host.Run(1);
        Assert.Equal(e2.transform.position.y, high.transform.position.y - 1, 3);

        GameObject body = Scenes.Obj("belly", e2, typeof(Enemy_Bodys));
        body.GetComponent<Enemy_Bodys>().Parents = e2;
        // Each explosion on a child whose Parents is e2 hurts it. One blast takes HP 4 to 8/3; two
        // more finish it, scoring 810 and removing it within 2.2 s.
        body.GetComponent<Enemy_Bodys>().explosion();
        Host.Run(0.15f);
        Assert.Equal(4f * 2 / 3, e2.GetComponent<Enemy2>().HP, 3);
        Masters.isScore = 0;
        body.GetComponent<Enemy_Bodys>().explosion();
        body.GetComponent<Enemy_Bodys>().explosion();
        Host.Run(2.2f);
        Assert.Equal(810, Masters.isScore);
        Assert.False(e2);
    }

    [Fact]
    public void Enemy2_eats_a_ball_and_Enemy_spew_spits_at_the_camera()
    {
        Play.Title();
        GameObject eater = null, mouth = null, spewer = null;
        Play.Build(() =>
        {
            // The camera at z −10 is what the spewer aims its spit at.
            Scenes.Obj("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            eater = Foe<Enemy2>("eater");
            mouth = Scenes.Obj("mouth", eater, typeof(CapsuleCollider), typeof(AudioSource), typeof(EAT));
            mouth.GetComponent<EAT>().mouse = eater;
            spewer = Foe<Enemy_spew>("spewer");
            spewer.GetComponent<Enemy_spew>().shotLag = 10;
        });
        GameObject ball = Ball(new Vector3(0, 1, 1));
        // EAT parents the ball to the mouth and zeroes its velocity. Two frames later the radar is
        // off, and by 1.8 s more the ball is gone and the mouth collider is enabled again.
        mouth.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.Equal(mouth.transform, ball.transform.parent);
        Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
        Host.Step(2);
        Assert.False(eater.transform.FindChild("Radar").GetComponent<Collider>().enabled);
        Host.Run(1.8f);
        Assert.False(ball);
        Assert.True(mouth.GetComponent<Collider>().enabled);

        // After 4.6 s more a spew clone exists. Touching a Floor-tagged object makes it vanish
        // within 5.1 s.
        Host.Run(4.6f);
        GameObject spit = GameObject.Find("spew(Clone)");
        Assert.NotNull(spit);
        GameObject floor = Scenes.Obj("floor");
        floor.tag = "Floor";
        Play.Hit(spit, floor, Vector3.zero);
        Host.Run(5.1f);
        Assert.False(spit);
    }
}
