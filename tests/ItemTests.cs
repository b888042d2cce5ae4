/*
 * Exercises in-stage items and the options menu through UseItem buttons for slots 0 to 3,
 * resetMenu texts and options actions. Results are checked via Masters state, clack-tagged objects
 * and the banner title. Stock lives in Masters.Settings.item, indexed by the same number passed to
 * set, and Usable reads the button's interactable flag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests
{
    static UseItem Item(int x)
    {
        UseItem u = Scenes.Obj("item" + x, null, typeof(Button), typeof(AudioSource), typeof(UseItem)).GetComponent<UseItem>();
        u.set(x);
        return u;
    }

    static bool Usable(UseItem u) => u.GetComponent<Button>().interactable;

    [Fact]
    public void Items_crack_stomp_and_call_the_hand_counting_stock_and_giving_up_ends_the_stage()
    {
        Play.Title();
        // Stock is seeded before the stage loads: one of slot 1 (hand), one of slot 3 (stomp) and
        // two of slot 2 (crack).
        Masters.Settings.item[1] = Masters.Settings.item[3] = 1;
        Masters.Settings.item[2] = 2;
        Play.Stage(1);
        UseItem crack = Item(2), stomp = Item(3), hand = Item(1), giveUp = Item(0);
        resetMenu menu = Scenes.Obj("reset menu").AddComponent<resetMenu>();
        (menu.title, menu.comm, menu.items) = (Scenes.Obj("t", null, typeof(Text)).GetComponent<Text>(), Scenes.Obj("c", null, typeof(Text)).GetComponent<Text>(), new[] { crack.gameObject });
        menu.startSet();
        Assert.Equal("Please select an item.", menu.comm.text);

        // Each use takes one from stock. The first crack leaves four clack objects after 1.3 s and
        // the second removes them. With stock 0, set(2) makes the button unusable.
        crack.gogo();
        Assert.Equal(1, Masters.Settings.item[2]);
        Host.Run(1.3f);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("clack").Length);
        crack.gogo();
        Host.Run(1.3f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("clack"));
        crack.set(2);
        Assert.False(Usable(crack));
        // The stomp moves the floor away for about 1.5 s, and it is back at the origin by 2.1 s.
        stomp.gogo();
        Host.Run(1.5f);
        Assert.NotEqual(new Vector3(0, -0.5f, 0), GameObject.Find("floor").transform.position);
        Host.Run(0.6f);
        Assert.Equal(Vector3.zero, GameObject.Find("floor").transform.position);
        Play.HandSweeps(hand.gogo);
        Assert.Equal(0, Masters.Settings.item[1] + Masters.Settings.item[3]);

        Assert.True(Usable(giveUp));
        // itemSet followed by two frames locks the listed crack button. Give-up stays usable and
        // ends the stage with the Give Up! banner.
        menu.itemSet();
        Host.Step(2);
        Assert.False(Usable(crack));
        giveUp.gogo();
        Host.Run(2.6f);
        Assert.Equal("Give Up!", Play.banner.title.text);
        Assert.True(Play.ToMap());
    }

    [Fact]
    public void Options_pause_fire_for_the_hand_crack_blocks_and_replay_items_lock_at_the_end_and_Ex_stages_say_so()
    {
        Play.Title();
        Play.Stage(1);
        options o = Play.Get<options>("Option");
        Assert.True(o.option.enabled);
        o.unhide();
        // While the hand runs, 3.5 s of fire spends no shots and stop_fire is set. One more second
        // of fire then spends one shot.
        o.GOD_HAND();
        Assert.False(Masters.Menu);
        Host.Step();
        Play.Fire(3.5f);
        Assert.Equal("× 3", Play.Shots);
        Assert.True(Masters.stop_fire);
        Play.Fire(1);
        Assert.Equal("× 2", Play.Shots);
        // voice brings up four clack objects by the next frame, and replay clears StageClear.
        o.voice();
        Host.Step();
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("clack").Length);
        Masters.StageClear = true;
        o.replay();
        Assert.False(Masters.StageClear);

        UseItem give = Item(0), none = Item(3);
        Assert.False(Usable(none));
        // After ends("isNoCon") the banner says No Contest.... From then on giveUp locks the
        // give-up button and disables both the option and menu components.
        GameObject.Find("GameController").AddComponent<endStage>().ends("isNoCon");
        Host.Run(2.6f);
        Assert.Equal("No Contest...", Play.banner.title.text);
        o.giveUp();
        Host.Step();
        Assert.False(Usable(give));
        Assert.False(o.option.enabled || o.menu.enabled);

        Play.Title();
        // Stage 61 is a challenge stage by the banner test. resetMenu there reports that items
        // cannot be used.
        Masters.Stage_Number = 61;
        resetMenu menu = Scenes.Obj("reset menu").AddComponent<resetMenu>();
        (menu.title, menu.comm) = (Scenes.Obj("t", null, typeof(Text)).GetComponent<Text>(), Scenes.Obj("c", null, typeof(Text)).GetComponent<Text>());
        menu.startSet();
        Assert.Equal("Can not use an item at this stage.", menu.comm.text);
    }
}
