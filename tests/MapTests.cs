/*
 * Checks the area A map scene and the ball-selection panel. A map icon stageN counts as shown when
 * both its renderer and collider are enabled. Which icons show follows area_A.StageProgress and
 * flag, the icon's texture offset follows its medals, and a newly unlocked icon appears after a
 * short delay with a Bullet_bomb clone. Tapping an icon sets Stage_Number, enables guard and
 * passes through BlackOut into the stage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    static bool Shown(string name) => Play.Get<Renderer>(name).enabled && Play.Get<Collider>(name).enabled;

    [Fact]
    public void Map_shows_icons_by_progress_and_medals_and_a_tap_opens_the_stage()
    {
        Play.Title();
        Masters.area_A.StageProgress = 1;
        Masters.area_A.flag[0] = 1;
        Masters.area_A.medal[0] = 2;
        Host.Load("map_A");
        Host.Step();
        Assert.True(Shown("stage0"));
        // With flag set and medal 2, the icon's x offset is 0.0625 × 4 = 0.25 and the medal count
        // shows 2.
        Assert.Equal(0.0625f * 4, Play.Get<Renderer>("stage0").material.GetTextureOffset("_MainTex").x);
        Assert.Equal("2", Play.Get<TextMesh>("medal count").text);
        // stage1 is within StageProgress 1 but starts hidden. After 0.5 s it shows, along with a
        // Bullet_bomb clone.
        Assert.False(Shown("stage1"));
        Host.Run(0.5f);
        Assert.True(Shown("stage1"));
        Assert.NotNull(GameObject.Find("Bullet_bomb(Clone)"));

        // The tap sets Stage_Number 1 and enables guard. The next frame loads BlackOut, and 1.52 s
        // later the stage's GameController with GameContl exists.
        Host.Tap(GameObject.Find("stage1"));
        Assert.Equal(1, Masters.Stage_Number);
        Assert.True(Play.Get<Collider>("guard").enabled);
        Host.Step();
        Assert.Equal("BlackOut", Scenes.Last);
        Host.Run(1.52f);
        Assert.NotNull(GameObject.Find("GameController").GetComponent<GameContl>());
    }

    [Fact]
    public void Map_icon_past_the_progress_stays_hidden_and_a_new_one_is_revealed_once()
    {
        Play.Title();
        Host.Load("map_A");
        // With default progress nothing past stage0 shows, and the visit records flag[0] = 1 while
        // flag[1] stays 0. A second load shows stage0 at once and spawns no Bullet_bomb, so the
        // reveal happens only once.
        Host.Run(1);
        Assert.False(Shown("stage1"));
        Assert.Equal(new[] { 1, 0 }, new[] { Masters.area_A.flag[0], Masters.area_A.flag[1] });
        Host.Load("map_A");
        Host.Step();
        Assert.True(Shown("stage0"));
        Assert.Null(GameObject.Find("Bullet_bomb(Clone)"));
    }

    [Fact]
    public void Ball_panel_reveals_a_new_ball_and_a_tap_picks_it()
    {
        Play.Title();
        // Ball 2 starts with value 1 in Bullets. After 2 s with the panel open it is 2, and
        // tapping it makes it 3.
        Masters.Settings.Bullets[2] = 1;
        GameObject note = null, ballIcon = null;
        Play.Build(() =>
        {
            Scenes.Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            note = Scenes.Obj("Call_Ballets", null, typeof(note_contl));
            note.GetComponent<note_contl>().icon_count = 4;
            note.GetComponent<note_contl>().guard = Scenes.Obj("guard", null, typeof(BoxCollider));
            ballIcon = Scenes.Obj("ball", null, typeof(Renderer), typeof(BoxCollider), typeof(AudioSource), typeof(setCannon));
            ballIcon.GetComponent<setCannon>().ball = true;
            ballIcon.GetComponent<setCannon>().Call_Ballets = note;
            Scenes.Obj("Icon", ballIcon, typeof(Renderer));
            GameObject tex = Scenes.Obj("explanation", null, typeof(TextMesh));
            for (int b = 1; b <= 2; b++)
            {
                GameObject g = Scenes.Obj("Get_Bulle" + b, note, typeof(Renderer), typeof(BoxCollider), typeof(AudioSource), typeof(Get_bullets));
                Scenes.Obj("Icon", g, typeof(Renderer));
                Get_bullets gb = g.GetComponent<Get_bullets>();
                (gb.Bullet_No, gb.SendObj, gb.tex) = (b, ballIcon, tex);
            }
            Scenes.Obj("close", null, typeof(Renderer), typeof(BoxCollider), typeof(AudioSource), typeof(close)).GetComponent<close>().closes = note;
        });
        // The explanation starts as <b>10</b> then 1. Both Get_Bulle buttons are disabled and
        // guard is on while the panel moves to local x −3.2 over 2 s.
        Assert.Equal("<b>10</b>\n1\n", Play.Get<TextMesh>("explanation").text);
        Assert.False(Play.Get<Collider>("Get_Bulle1").enabled);
        Assert.False(Play.Get<Collider>("Get_Bulle2").enabled);
        Assert.True(Play.Get<Collider>("guard").enabled);
        Host.Run(2);
        Assert.Equal(-3.2f, note.transform.localPosition.x, 3);
        Assert.Equal(2, Masters.Settings.Bullets[2]);
        Assert.True(Play.Get<Collider>("Get_Bulle2").enabled);

        // Tapping Get_Bulle2 sets SetBullet 2 and disables its own button while re-enabling ball
        // 1's. It also rewrites the explanation and moves the ball icon's texture to x 0.125.
        Host.Tap(GameObject.Find("Get_Bulle2"));
        Assert.Equal((2, 3), (Masters.Settings.SetBullet, Masters.Settings.Bullets[2]));
        Assert.True(Play.Get<Collider>("Get_Bulle1").enabled);
        Assert.False(Play.Get<Collider>("Get_Bulle2").enabled);
        Assert.Equal("<b>12</b>\n2\n", Play.Get<TextMesh>("explanation").text);
        Assert.Equal(0.125f, ballIcon.transform.FindChild("Icon").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);

        // close moves the panel back to positive x and drops guard within 1.1 s. Tapping the ball
        // icon then enables guard again.
        Host.Tap(GameObject.Find("close"));
        Host.Run(1.1f);
        Assert.False(Play.Get<Collider>("guard").enabled);
        Assert.True(note.transform.localPosition.x > 0);
        Host.Tap(ballIcon);
        Assert.True(Play.Get<Collider>("guard").enabled);
    }
}
