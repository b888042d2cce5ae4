/*
 * Drives the title scene through the test host. Play.Title boots it, Host.Step and Host.Run
 * advance frames or seconds, and Host.Load reloads a scene so state is read back from disk. The
 * first test checks that Masters parses its tables, writes defaults and round-trips saved
 * progress, medals and volume. The second works the title UI with simulated mouse clicks. Both
 * tests share Masters' static state, so each starts with Play.Title.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    [Fact]
    public void Masters_loads_the_tables_makes_defaults_saves_and_reads_back()
    {
        Play.Title();
        Assert.True(Masters.fileReadOnce);
        foreach (int s in new[] { 0, 1, 2, 3, 4, 5, 61, 70 })
        {
            Assert.NotEmpty(Masters.Stage_text[s, 0] + Masters.Stage_text[s, 1]);
            int.Parse(Masters.Stage_text[s, 2]);
            foreach (int c in new[] { 3, 5, 6 }) float.Parse(Masters.Stage_text[s, c]);
        }
        // Unlike the rows checked above, row 6 has no value in column 2, and the test pins that it
        // stays null.
        Assert.Null(Masters.Stage_text[6, 2]);
        for (int b = 1; b <= 8; b++) for (int c = 0; c < 5; c++) float.Parse(Masters.Bullets_text[b, c]);
        for (int k = 1; k <= 6; k++) for (int c = 0; c < 4; c++) float.Parse(Masters.Cannons_text[k, c]);
        Assert.Equal(new[] { 1, 1, 2, 2, 0 }, new[] { Masters.Settings.SetBullet, Masters.Settings.SetCannon,
            Masters.Settings.Bullets[1], Masters.Settings.Cannons[1], Masters.area_A.StageProgress });

        Masters.area_A.medal[1] = 2;
        Masters.area_A.medal[70] = 3;
        Masters.area_A.StageProgress = 3;
        Masters.Settings.BGM = -12.5f;
        Masters.allSave();
        // A fresh AreaData clears the in-memory progress, so the values asserted after reloading
        // can only come from the save.
        Masters.area_A = new Masters.AreaData();
        Host.Load("title");
        Assert.Equal(3, Masters.area_A.StageProgress);
        // The total is summed from the saved medals: 2 at index 1 plus 3 at index 70 gives 5.
        Assert.Equal(5, Masters.total_medals);
        Assert.Equal(-12.5f, Masters.Settings.BGM);

        GameObject.Find("master").SendMessage("ResetData");
        Host.Load("title");
        Assert.Equal(0, Masters.area_A.StageProgress);
        Assert.Equal(0, Masters.total_medals);
    }

    /// <summary>
    /// Holds the mouse down for one frame and releases it on the next, so code that polls button
    /// state sees both edges at the same point.
    /// </summary>
    static void Click(float x, float y)
    {
        Input.SetMouse(true, new Vector3(x, y, 0));
        Host.Step();
        Input.SetMouse(false, new Vector3(x, y, 0));
        Host.Step();
    }

    [Fact]
    public void Title_sets_the_volumes_blinks_resets_on_yes_and_starts_the_map()
    {
        Play.Title();
        Masters.Settings.BGM = -8;
        Masters.Settings.SE = -4;
        Masters.allSave();
        Host.Load("title");
        Masters.Languages = 1;
        // Language 1 is set before the first step, so the texts checked below and the hidden JP
        // image reflect it.
        Text a = Scenes.Obj("a", null, typeof(Text)).GetComponent<Text>(), b = Scenes.Obj("b", null, typeof(Text)).GetComponent<Text>();
        openings op = Scenes.Obj("openings").AddComponent<openings>();
        op.messeA = a;
        op.messeB = b;
        Scenes.Obj("tap", null, typeof(Text)).AddComponent<AS_tap>().poss = 1;
        Scenes.Obj("cannon", null, typeof(Animator), typeof(OP_cannon));
        Host.Step();
        var mixer = (AudioMixer)Resources.Load("alls");
        mixer.GetFloat("vol", out float vol);
        mixer.GetFloat("svol", out float svol);
        Assert.Equal((-8f, -4f), (vol, svol));
        Assert.False(Play.Get<Image>("JP image").enabled);
        Assert.StartsWith("1. To take the aim", a.text);
        Assert.Equal("Vertical Swipe to\nChange Cannon angle.", Play.Get<Text>("tap").text);
        Assert.Equal(1f, Play.Get<Animator>("cannon").GetFloat("moves"));
        Text start = Play.Get<Text>("start");
        Assert.False(start.enabled);
        // The start text is off at load, on by 1.3 s and off again by 2.55 s in total.
        Host.Run(1.3f);
        Assert.True(start.enabled);
        Host.Run(1.25f);
        Assert.False(start.enabled);

        Masters.area_A.StageProgress = 4;
        Click(1250, 10);
        // Clicking 590,235 before 790,235 leaves progress at 4. Going straight to 790,235 after
        // the same 1250,10 click resets it to 0 and leaves a save file.
        Click(590, 235);
        Click(790, 235);
        Assert.Equal(4, Masters.area_A.StageProgress);
        Click(1250, 10);
        Click(790, 235);
        Assert.Equal(0, Masters.area_A.StageProgress);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save.json")));

        Host.Tap(GameObject.Find("master"));
        Host.Step();
        Assert.Equal("map", Scenes.Last);
        Host.Load("title");
        // After stats(false), 1.4 s pass without leaving the title scene, and Play.ToMap still
        // returns true.
        Play.Get<TimageFit>("title image").stats(false);
        Host.Run(1.4f);
        Assert.Equal("title", Scenes.Last);
        Assert.True(Play.ToMap());
    }
}
