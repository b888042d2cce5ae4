// Plays the engine's part for the tests, as the example does: a fresh save folder, the example's
// assets and scenes, frames stepped, keys held and contacts delivered.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static Stage_title banner;

    /// <summary>A first start: a new save folder and the title scene woken, in English.</summary>
    public static void Title()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cannon-test-" + Guid.NewGuid().ToString("N"));
        Scenes.Setup();
        Host.Load("title");
        Masters.Languages = 1;
        Masters.isFaul = Masters.StageClear = Masters.Menu = Masters.stop_fire = false;
        Masters.isScore = 0;
    }

    /// <summary>Loads a stage as the map does and waits out its title.</summary>
    public static GameObject Stage(int n)
    {
        Masters.Stage_Number = n;
        Host.Load("stage" + n);
        banner = GameObject.Find("Call_title").GetComponent<Stage_title>();
        Until(() => !GameObject.Find("Call_title"));
        return GameObject.Find("GameController");
    }

    /// <summary>Builds a scene of the test's own objects, woken together as a loaded scene is.</summary>
    public static void Build(Action build)
    {
        Action<string> scenes = Host.BuildScene;
        Host.BuildScene = _ => build();
        SceneManager.LoadScene("test", LoadSceneMode.Additive);
        Host.Step();
        Host.BuildScene = scenes;
    }

    public static bool Until(Func<bool> done, float seconds = 30)
    {
        for (int f = 0; f < seconds / Time.deltaTime && !done(); f++) Host.Step();
        return done();
    }

    public static bool ToMap() => Until(() => Scenes.Last == "map_A");

    public static void Fire(float seconds)
    {
        Input.SetKey(KeyCode.Space, true);
        Host.Run(seconds);
        Input.SetKey(KeyCode.Space, false);
    }

    public static void Hit(GameObject target, GameObject other, Vector3 v) => target.SendMessage("OnCollisionEnter", new Collision(other, v));

    /// <summary>A "deads" contact knocks out the stage's enemy.</summary>
    public static void KnockOut()
    {
        GameObject d = Scenes.Obj("deads");
        d.tag = "deads";
        Hit(GameObject.Find("enemy"), d, Vector3.zero);
    }

    /// <summary>With the view turned, calls the hand: it turns with the camera's yaw, sweeps to local x 17 and is gone after its 2 s.</summary>
    public static void HandSweeps(Action call)
    {
        GameObject.Find("CameraRig").transform.eulerAngles = new Vector3(0, 30, 0);
        Host.Run(3);
        call();
        Host.Step(2);
        Assert.Equal("GodHand", Scenes.Last);
        Transform hand = GameObject.Find("hand").transform;
        Assert.Equal(30, hand.parent.eulerAngles.y, 0);
        Host.Run(2);
        Assert.Equal(17, hand.localPosition.x, 1);
        Host.Run(0.2f);
        Assert.False(GameObject.Find("hand"));
    }

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static string Shots => Get<UnityEngine.UI.Text>("bulletsUI").text;
}
