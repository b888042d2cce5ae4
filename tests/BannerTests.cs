/*
 * Sends titleMode, faulMode and clearMode messages to the Call_title banner and checks the texts
 * its Stage_title component shows. The stage scene is loaded and stepped once so Call_title
 * exists. The stage label depends only on the number sent, while the high-score line reads
 * area_A.score for that stage.
 */
using UnityEngine;
using Xunit;

public class BannerTests
{
    [Fact]
    public void Banner_labels_stages_by_number_and_says_each_ending_in_English()
    {
        Play.Title();
        Masters.Stage_Number = 1;
        Host.Load("stage1");
        Host.Step();
        GameObject call = GameObject.Find("Call_title");
        Stage_title st = call.GetComponent<Stage_title>();
        // This is seeded before titleMode(5) so the high-score line has a known value, 1200, to
        // show.
        Masters.area_A.score[5] = 1200;
        foreach (var (n, label) in new[] { (0, "Practice stage"), (5, "Stage 5"), (60, "Stage 60"), (61, "Challenge 1"), (70, "Extra Stage 1"), (81, "Extra Stage 2") })
        {
            call.SendMessage("titleMode", n);
            Assert.Equal(label, st.stage.text);
        }
        call.SendMessage("titleMode", 5);
        Assert.Equal(("HIGH SCORE 1200", "Above the clouds"), (st.hiscore.text, st.title.text));
        foreach (var (mode, text) in new[] { ("isFaul", "Mission failured..."), ("isGiveUp", "Give Up!"), ("isNoCon", "No Contest..."), ("isPractice", "End Practice") })
        {
            call.SendMessage("faulMode", mode);
            Assert.Equal(text, st.title.text);
        }
        call.SendMessage("clearMode", 2);
        Assert.Equal("Clear a stage!!", st.title.text);
        call.SendMessage("clearMode", 3);
        Assert.Equal("Mission Complete!!", st.title.text);
    }
}
