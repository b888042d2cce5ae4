/*
 * Plays stages end to end, covering firing and the shot counter, the aim mark, the camera drag,
 * clear scoring with medals and high score, progress and save, fouls, the out-of-shots fail timer
 * and practice. BannerTexts steps until the map scene is loaded and keeps the last stage, title
 * and score texts read while Call_title existed. Clear writes the conditions into
 * Stage_text[stage, 9], plays and knocks out the stage, waits for the map and returns that stage's
 * medals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    static string[] BannerTexts()
    {
        string[] texts = null;
        Play.Until(() =>
        {
            // The texts are overwritten every step, so the returned array is the last banner seen
            // before the map loads; it stays null if the banner never appeared.
            if (GameObject.Find("Call_title")) texts = new[] { Play.banner.stage.text, Play.banner.title.text, Play.banner.isScore.text };
            return Scenes.Last == "map_A";
        });
        return texts;
    }

    [Fact]
    public void Space_fires_once_a_second_the_counter_follows_the_open_menu_holds_fire_and_a_drag_aims()
    {
        Play.Title();
        Play.Stage(1);
        Transform muzzle = GameObject.Find("fire").transform, mark = muzzle.GetComponent<fire>().targetMark.transform;
        // The target mark starts 6 units out. A collider 4.5 along the muzzle's up line pulls it
        // in to 2 on the next frame.
        Assert.Equal(6, mark.localPosition.y);
        GameObject inLine = Scenes.Obj("in the line", null, typeof(SphereCollider));
        inLine.transform.position = muzzle.position + muzzle.TransformDirection(Vector3.up) * 4.5f;
        Host.Step();
        Assert.Equal(2, mark.localPosition.y, 3);
        Object.Destroy(inLine);
        Scenes.Obj("fire sound").AddComponent<AS_main>();
        // Turning the see toggle on sets heighting to 4.
        GameObject.Find("see").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        GameObject.Find("see").SendMessage("hi");
        Assert.Equal(4f, Masters.heighting);
        Assert.Equal("× 3", Play.Shots);
        // Holding fire for 1.5 s spends two of the three shots, leaving two balls, one moving
        // faster than 4.
        Play.Fire(1.5f);
        Assert.Equal("× 1", Play.Shots);
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Bullets");
        Assert.Equal(2, balls.Length);
        Assert.True(balls[0].GetComponent<Rigidbody>().velocity.magnitude > 4);
        // With the menu open, Menu is set and another 1.5 s of fire spends nothing.
        Play.Get<options>("Option").unhide();
        Assert.True(Masters.Menu);
        Play.Fire(1.5f);
        Assert.Equal("× 1", Play.Shots);
        Play.Get<options>("Option").hide();
        Host.Run(3);
        // Pressing and releasing at the same spot fires the last shot, and the AS_main fire sound
        // ends up under Cannon_1.
        Input.SetMouse(true, new Vector3(640, 360, 0));
        Host.Step();
        Input.SetMouse(false, new Vector3(640, 360, 0));
        Host.Step();
        Assert.Equal("× 0", Play.Shots);
        Assert.Equal("Cannon_1", GameObject.Find("fire sound").transform.parent.gameObject.name);

        Transform rig = GameObject.Find("CameraRig").transform;
        // Dragging from x 600 to 660 turns the rig to 20°. Jumping to 810 turns it to 59° after
        // two frames.
        foreach (float x in new[] { 600f, 660f }) { Input.SetMouse(true, new Vector3(x, 300, 0)); Host.Step(); }
        Assert.Equal(20, rig.eulerAngles.y, 2);
        Input.SetMouse(true, new Vector3(810, 300, 0));
        Host.Step(2);
        Assert.Equal(59, rig.eulerAngles.y, 2);
    }

    [Fact]
    public void Knocking_out_the_enemy_clears_with_medals_high_score_progress_and_save()
    {
        Play.Title();
        Masters.area_A.StageProgress = 1;
        Play.Stage(1);
        Play.Fire(0.1f);
        GameObject ball = GameObject.FindWithTag("Bullets"), enemy = GameObject.Find("enemy");
        Vector3 v = ball.GetComponent<Rigidbody>().velocity;
        // The ball and enemy each get a hit from the other, with opposite velocities.
        Play.Hit(enemy, ball, v);
        Play.Hit(ball, enemy, -v);
        string[] texts = BannerTexts();
        Assert.Equal(new[] { "Stage 1", "Mission Complete!!", "HIGHSCORE " + Masters.area_A.score[1] }, texts);
        Assert.Equal(3, Masters.area_A.medal[1]);
        Assert.True(Masters.area_A.score[1] > 20000);
        // area_A is cleared before reloading title, so a progress of 2 and 3 total medals must
        // come back from the save.
        Masters.area_A = null;
        Host.Load("title");
        Assert.Equal(2, Masters.area_A.StageProgress);
        Assert.Equal(3, Masters.total_medals);
    }

    static int Clear(int stage, string conditions, System.Action during = null)
    {
        Masters.Stage_text[stage, 9] = conditions;
        Play.Stage(stage);
        during?.Invoke();
        Play.KnockOut();
        BannerTexts();
        return Masters.area_A.medal[stage];
    }

    [Fact]
    public void Clear_counts_medals_by_the_conditions_bonuses_high_score_and_progress()
    {
        Play.Title();
        // With Stage_text[1, 4] = "0" and conditions abcde, a knockout earns 3 medals and a score
        // of 19 × 430 + 10000 + 3 × 5000 + 550 = 33720.
        Masters.Stage_text[1, 4] = "0";
        Masters.area_A.StageProgress = 1;
        Assert.Equal(3, Clear(1, "abcde"));
        Assert.Equal(19 * 430 + 10000 + 3 * 5000 + 550, Masters.area_A.score[1]);
        Assert.Equal(2, Masters.area_A.StageProgress);

        Play.Title();
        // With [1, 3] = "0.5" and [1, 4] = "1000000", firing every shot and cracking each block
        // twice gives 2 medals and 4 × 500 + 550 = 2550. StageProgress ends at 0.
        Masters.Stage_text[1, 3] = "0.5";
        Masters.Stage_text[1, 4] = "1000000";
        Assert.Equal(2, Clear(1, "abcde", () =>
        {
            Play.Fire(2.1f);
            foreach (GameObject b in GameObject.FindGameObjectsWithTag("blocks")) { b.SendMessage("V_clacks"); b.SendMessage("V_clacks"); }
        }));
        Assert.Equal(4 * 500 + 550, Masters.area_A.score[1]);
        Assert.Equal(0, Masters.area_A.StageProgress);

        Play.Title();
        // A weaker clear never replaces a stored 3 medals, score 1000000 or progress 5.
        Masters.area_A.StageProgress = 5;
        Masters.area_A.medal[1] = 3;
        Masters.area_A.score[1] = 1000000;
        Assert.Equal(3, Clear(1, ""));
        Assert.Equal(1000000, Masters.area_A.score[1]);
        Assert.Equal(5, Masters.area_A.StageProgress);

        Play.Title();
        // Stage 70 is Extra Stage 1. It earns no medals, leaves StageProgress at 0 and sets
        // BonusProgress to 1.
        Assert.Equal(0, Clear(70, ""));
        Assert.Equal("Extra Stage 1", Play.banner.stage.text);
        Assert.Equal((0, 1), (Masters.area_A.StageProgress, Masters.area_A.BonusProgress));
    }

    [Fact]
    public void A_foul_fails_the_stage_and_the_clear_check_stops()
    {
        Play.Title();
        Masters.area_A.StageProgress = 1;
        Play.Stage(1);
        GameObject outs = Scenes.Obj("sea", null, typeof(BoxCollider));
        outs.tag = "Outs";
        GameObject block = GameObject.Find("block0");
        block.AddComponent<Faul_checker>();
        // A block with Faul_checker leaving an Outs trigger marks a foul. The later knockout still
        // ends in failure: StageClear is false, progress stays 1 and the saved play count for
        // stage 1 is 1.
        block.SendMessage("OnTriggerExit", outs.GetComponent<Collider>());
        Host.Step();
        Play.KnockOut();
        string[] texts = BannerTexts();
        Assert.Equal("Mission failured...", texts[1]);
        Assert.False(Masters.StageClear);
        Assert.Equal(1, Masters.area_A.StageProgress);
        Host.Load("title");
        Assert.Equal(1, Masters.area_A.play[1]);
    }

    [Fact]
    public void Out_of_shots_fails_after_7_s_still_or_at_11_s_and_a_clear_stops_the_fail_watch()
    {
        // With all shots gone, a still block fails the stage at 7 s. A block given upward velocity
        // keeps the watch going until 11 s. Each pass checks 0.2 s before and 0.1 s after the
        // limit.
        foreach (float limit in new[] { 7f, 11f })
        {
            Play.Title();
            Play.Stage(1);
            if (limit > 7) GameObject.Find("block0").GetComponent<Rigidbody>().velocity = Vector3.up;
            Play.Fire(2.1f);
            Host.Run(limit - 0.2f);
            Assert.False(Masters.isFaul);
            Host.Run(0.3f);
            Assert.True(Masters.isFaul);
        }

        Play.Title();
        Masters.area_A.StageProgress = 1;
        Play.Stage(1);
        Play.KnockOut();
        Host.Run(1.5f);
        // Once a clear has happened 1.5 s earlier, a later isFaul changes nothing: the banner says
        // Mission Complete!! and progress reaches 2.
        Masters.isFaul = true;
        Assert.Equal("Mission Complete!!", BannerTexts()[1]);
        Assert.Equal(2, Masters.area_A.StageProgress);
    }

    [Fact]
    public void Practice_ends_after_its_shots_opens_stage_1_and_saves()
    {
        Play.Title();
        Play.Stage(0);
        // Practice (stage 0) gives 5 shots, and a stop_fire set during the hand sweeps is cleared
        // within 1.9 s.
        Assert.Equal("× 5", Play.Shots);
        Play.HandSweeps(() => Masters.stop_fire = true);
        Host.Run(1.9f);
        Assert.False(Masters.stop_fire);
        // 4.1 s of fire spends all five shots. End Practice shows 2.6 s later, and the title
        // reload finds StageProgress 1 saved.
        Play.Fire(4.1f);
        Assert.Equal("× 0", Play.Shots);
        Host.Run(2.6f);
        Assert.Equal("End Practice", Play.banner.title.text);
        Assert.True(Play.ToMap());
        Masters.area_A = null;
        Host.Load("title");
        Assert.Equal(1, Masters.area_A.StageProgress);
    }
}
