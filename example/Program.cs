// The engine's part, played in a console: it registers blank placeholder assets, builds in code the
// scenes that the game asks for (with the game's own components, named and wired as the scripts look
// them up), steps frames and plays as a user would, from the title to a cleared stage and back.
// No game logic lives here: every result printed comes from the game's own classes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Name of the most recently built scene. Main polls it to learn when the game has gone back to
    /// map_A, because the map itself sets no flag.
    /// </summary>
    public static string Last;

    /// <summary>Registers the placeholder assets and hands the scene builders to the engine.</summary>
    public static void Setup()
    {
        // Reset clears objects, coroutines, pending loads, the frame count and input, so every
        // asset below lands in an empty world.
        Host.Reset();
        // Title loads this mixer as "alls" and takes element [0] of FindMatchingGroups("BGM") and
        // ("SE"), so those group names must exist or the indexing throws.
        Host.Register("alls", new AudioMixer("alls", "Master", "BGM", "SE"));
        // Register turns each particle object into a prefab, so it is never woken or updated until
        // the game copies it with Instantiate.
        foreach (string p in new[] { "star_particle", "Bullet_Explosion", "Bullet_bomb", "splash" })
            Host.Register(p, Particle(p));
        Host.Register("star_particle2", Particle("star_particle2"));
        Host.Register("Material/superball", new PhysicMaterial { name = "superball" });
        // From now on, every scene load that Host processes calls Build with the scene's name.
        Host.BuildScene = Build;
    }

    /// <summary>
    /// Build runs inside Host's scene loading, which holds back Awake until the builder returns.
    /// Fields set after AddComponent are therefore already in place when each component wakes.
    /// </summary>
    static void Build(string scene)
    {
        Last = scene;
        Console.WriteLine("scene: " + scene);
        // "stage1" gives Substring(5) = "1", which calls Stage(1). "cannon_A" gives "A". A name
        // that matches no branch builds nothing but is still recorded and printed.
        if (scene == "title") Title();
        else if (scene == "map_A") MapA();
        else if (scene.StartsWith("stage")) Stage(int.Parse(scene.Substring(5)));
        else if (scene.StartsWith("cannon_")) Cannon(scene.Substring(7));
        else if (scene == "GodHand") GodHand();
    }

    /// <summary>
    /// Without a parent the object stays at the world origin. With one, setting the parent keeps
    /// the world pose, so local position and rotation are reset afterwards to sit the child exactly
    /// on its parent.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        var g = new GameObject(name, types);
        if (!parent) return g;
        g.transform.parent = parent.transform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        return g;
    }

    public static AudioClip Clip(string name, float length = 0.5f) => new AudioClip { name = name, length = length };

    static GameObject Particle(string name) => Host.Prefab(Obj(name, null, typeof(ParticleSystem), typeof(particle_del)));

    /// <summary>
    /// Passing RectTransform makes the GameObject constructor use a RectTransform as the object's
    /// transform instead of adding it as a second component.
    /// </summary>
    static Text Label(string name, GameObject parent) => Obj(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();

    /// <summary>
    /// The master object carries Masters, whose Awake loads the tables and the save. Its
    /// TitleControll is pointed back at its own object.
    /// </summary>
    public static void Title()
    {
        GameObject master = Obj("master", null, typeof(Masters), typeof(TitleControll));
        master.GetComponent<TitleControll>().master = master;
        var mixer = (AudioMixer)Resources.Load("alls");
        GameObject screen = Obj("title image", null, typeof(RectTransform), typeof(Image), typeof(TimageFit));
        TimageFit fit = screen.GetComponent<TimageFit>();
        fit.opening = Obj("opening", screen);
        fit.start = Label("start", screen);
        fit.bgm = mixer.FindMatchingGroups("BGM")[0];
        fit.se = mixer.FindMatchingGroups("SE")[0];
        fit.JPimage = Obj("JP image", screen, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }

    public static void MapA()
    {
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        GameObject guard = Obj("guard", null, typeof(BoxCollider));
        // The guard's collider starts disabled.
        guard.GetComponent<BoxCollider>().enabled = false;
        // Two icons, stage0 at x = 0 and stage1 at x = 2. Main taps them only once Map_Icon's own
        // code has left both the renderer and the collider on.
        for (int n = 0; n < 2; n++)
        {
            GameObject icon = Obj("stage" + n, null, typeof(Renderer), typeof(BoxCollider), typeof(AudioSource), typeof(Map_Icon));
            icon.transform.position = new Vector3(n * 2, 0, 5);
            icon.GetComponent<Map_Icon>().StageNo = n;
            icon.GetComponent<Map_Icon>().guard = guard;
        }
        GameObject medals = Obj("medals", null, typeof(Renderer), typeof(MedalNombers));
        medals.GetComponent<MedalNombers>().icon = Obj("medal count", medals, typeof(TextMesh));
    }

    public static void Stage(int n)
    {
        // Stage 0 is the practice field and gets Practice_fieldContl. Every other number gets
        // GameContl.
        GameObject gc = Obj("GameController", null, typeof(AudioSource), n == 0 ? typeof(Practice_fieldContl) : typeof(GameContl));
        gc.transform.position = new Vector3(0, 40, 0);
        Obj("Black", null, typeof(RectTransform), typeof(Image), typeof(Fade)).GetComponent<Image>().enabled = false;
        Obj("bulletsUI", null, typeof(RectTransform), typeof(Text), typeof(bulletsUI));
        Obj("see", null, typeof(RectTransform), typeof(Toggle), typeof(sees));
        Label("Scores", null);
        Label("enemCount", null);
        Obj("enem-icon", null, typeof(RectTransform), typeof(Image));
        Obj("get item", null, typeof(RectTransform), typeof(Image), typeof(item_icon));
        foreach (string name in new[] { "Option", "Call_Options" })
        {
            options o = Obj(name, null, typeof(options)).GetComponent<options>();
            o.menu = Obj("menu", o.gameObject, typeof(Canvas)).GetComponent<Canvas>();
            o.option = Obj("option", o.gameObject, typeof(Canvas)).GetComponent<Canvas>();
        }
        GameObject banner = Obj("Call_title", null, typeof(RectTransform), typeof(Stage_title));
        Stage_title st = banner.GetComponent<Stage_title>();
        st.stage = Label("stage", banner);
        st.title = Label("title", banner);
        st.hiscore = Label("hiscore", banner);
        st.isScore = Label("isScore", banner);
        st.medals = Enumerable.Range(0, 3).Select(i => Obj("medal" + i, banner, typeof(RectTransform), typeof(Image)).GetComponent<Image>()).ToArray();
        GameObject subCamera = Obj("Sub_Camera", null, typeof(Camera));
        Obj("SkyDome_pre", null, typeof(AudioSource));
        // The floor is scaled 40 × 1 × 40 with its centre at y = -0.5, so its top face lies at y =
        // 0.
        GameObject floor = Obj("floor", null, typeof(BoxCollider), typeof(AudioSource), typeof(stomp));
        floor.tag = "Floor";
        floor.transform.localScale = new Vector3(40, 1, 40);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        for (int i = 0; i < 4; i++)
        {
            GameObject block = Obj("block" + i, null, typeof(Rigidbody), typeof(BoxCollider), typeof(Renderer), typeof(Block1));
            block.tag = "blocks";
            // i % 2 and i / 2 stack the blocks two by two: (10, 0.5), (11, 0.5), (10, 1.5), (11,
            // 1.5). Their tops reach y = 2, just under the enemy at y = 2.5.
            block.transform.position = new Vector3(10 + i % 2, 0.5f + i / 2, 0);
        }
        GameObject enemy = Obj("enemy", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(Animator), typeof(Enemy));
        enemy.tag = "Enemys";
        enemy.transform.position = new Vector3(10, 2.5f, 0);
        Enemy e = enemy.GetComponent<Enemy>();
        e.myEnemy = enemy;
        e.body_color = Obj("body", enemy, typeof(Renderer));
        e.dead_soul = Particle("soul");
        e.atk_SE = Clip("hit");
        if (n == 0)
        {
            Practice_fieldContl p = gc.GetComponent<Practice_fieldContl>();
            p.onoff = Obj("onoff", null);
            p.Start_sound = Clip("ready", 1.5f);
            // The practice field returns here, so Boss and SubCamTar stay unset and Sub_Camera
            // keeps no parent.
            return;
        }
        GameContl g = gc.GetComponent<GameContl>();
        g.Boss = enemy;
        g.SubCamTar = Obj("SubCamTar", null);
        subCamera.transform.parent = g.SubCamTar.transform;
        // Sub_Camera follows SubCamTar, sitting 3 up and 12 behind it.
        subCamera.transform.localPosition = new Vector3(0, 3, -12);
        g.Start_sound = Clip("ready", 1f);
    }

    public static void Cannon(string n)
    {
        GameObject rig = Obj("CameraRig", null, typeof(CameraController));
        GameObject cannon = Obj("Cannon_" + n, rig, typeof(Animator));
        GameObject overs = Obj("overs", cannon, typeof(BoxCollider));
        overs.layer = LayerMask.NameToLayer("overs");
        GameObject barrel = Obj("barrel", cannon);
        barrel.tag = "Bazzca";
        // The barrel is tilted 330° about z, and the muzzle is placed 1.5 along the barrel's own
        // up axis.
        barrel.transform.localRotation = Quaternion.Euler(0, 0, 330);
        GameObject muzzle = Obj("fire", barrel, typeof(AudioSource), typeof(fire));
        muzzle.transform.localPosition = new Vector3(0, 1.5f, 0);
        // The ball is a prefab, so it only becomes live when fire copies it.
        GameObject ball = Host.Prefab(Obj("Bullet", null, typeof(Rigidbody), typeof(SphereCollider), typeof(Renderer), typeof(AudioSource), typeof(Bullet)));
        ball.GetComponent<Bullet>().poff = Particle("poff");
        fire f = muzzle.GetComponent<fire>();
        f.Bullet = ball;
        f.targetMark = Obj("target mark", muzzle);
        CameraController cc = rig.GetComponent<CameraController>();
        cc.Cannon = cannon;
        cc.bazz = barrel;
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
    }

    // The hand sweeps across the view from one side of its pivot, at the cannon.
    static void GodHand()
    {
        GameObject pivot = Obj("GodHand");
        GameObject hand = Obj("hand", pivot, typeof(BoxCollider), typeof(Rigidbody), typeof(GodHand));
        hand.transform.localPosition = new Vector3(-17, 1, 0);
        hand.transform.localScale = new Vector3(1, 4, 1);
        hand.GetComponent<Rigidbody>().isKinematic = true;
        hand.GetComponent<GodHand>().rotPoint = pivot;
    }
}

public static class Program
{
    /// <summary>
    /// The frame cap is seconds / deltaTime, so 5 s allows at most 250 frames. The loop stops early
    /// once done holds, and done is checked once more for the result.
    /// </summary>
    static bool Until(Func<bool> done, float seconds)
    {
        for (int f = 0; f < seconds / Time.deltaTime && !done(); f++) Host.Step();
        return done();
    }

    // Taps only what the game shows: an object whose renderer and collider are on.
    static bool Shown(string name)
    {
        GameObject g = GameObject.Find(name);
        // Both GetComponent calls assume the object has a Renderer and a Collider. An object
        // missing either would throw here rather than return false.
        return g && g.GetComponent<Renderer>().enabled && g.GetComponent<Collider>().enabled;
    }

    /// <summary>
    /// Space stays held for every frame of the run. Run(5) is 250 frames and Run(0.1f) is 5.
    /// </summary>
    static void Fire(float seconds)
    {
        Input.SetKey(KeyCode.Space, true);
        Host.Run(seconds);
        Input.SetKey(KeyCode.Space, false);
    }

    public static int Main()
    {
        // A fresh temporary folder each run means Masters finds no save.json and starts from its
        // defaults. allSave creates the folder when it first writes.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cannon-" + Guid.NewGuid().ToString("N"));
        Scenes.Setup();
        // Load builds the title at once instead of waiting for the next frame's pending loads.
        Host.Load("title");
        Host.Run(1);
        // No tap is sent on the title, so the run moves on by calling the TimageFit's own stats
        // method.
        GameObject.Find("title image").GetComponent<TimageFit>().stats(false);
        Until(() => Shown("stage0"), 5);
        Host.Tap(GameObject.Find("stage0"));
        // The GameController appearing shows the stage scene has been built. The Call_title banner
        // disappearing shows its intro is over, so firing can start.
        Until(() => GameObject.Find("GameController"), 5);
        Until(() => !GameObject.Find("Call_title"), 10);
        Fire(5);
        Console.WriteLine("practice shots left: " + GameObject.Find("bulletsUI").GetComponent<Text>().text);
        Until(() => Scenes.Last == "map_A", 10);

        Until(() => Shown("stage1"), 5);
        Host.Tap(GameObject.Find("stage1"));
        Until(() => GameObject.Find("GameController"), 5);
        Until(() => !GameObject.Find("Call_title"), 10);
        // Five frames with Space held are enough for fire to spawn one ball. FindWithTag takes the
        // first live object tagged Bullets and yields null when none exists.
        Fire(0.1f);
        GameObject ball = GameObject.FindWithTag("Bullets"), enemy = GameObject.Find("enemy");
        Vector3 v = ball.GetComponent<Rigidbody>().velocity;
        Console.WriteLine("ball speed: " + v.magnitude.ToString("F1"));
        // Nothing simulates physics, so the hit is sent by hand to both sides. The enemy receives
        // the ball at its velocity, and the ball receives the enemy at the reversed velocity.
        enemy.SendMessage("OnCollisionEnter", new Collision(ball, v));
        ball.SendMessage("OnCollisionEnter", new Collision(enemy, -v));

        Stage_title banner = null;
        string[] texts = null;
        Until(() =>
        {
            GameObject b = GameObject.Find("Call_title");
            if (b) { banner = b.GetComponent<Stage_title>(); texts = new[] { banner.stage.text, banner.title.text, banner.isScore.text }; }
            return Scenes.Last == "map_A";
        }, 20);
        Console.WriteLine("banner: " + string.Join(" | ", texts ?? new string[0]));
        Console.WriteLine("medals: stage 1 " + Masters.area_A.medal[1] + ", total " + Masters.total_medals);

        // Dropping area_A and waking a new Masters (its Awake runs at once, outside a scene load)
        // rereads save.json. The checks below therefore test what was written to disk, not what
        // was kept in memory.
        Masters.area_A = null;
        new GameObject("master").AddComponent<Masters>();
        Console.WriteLine("save: StageProgress " + Masters.area_A.StageProgress + ", high score " + Masters.area_A.score[1]);
        // A pass needs StageProgress 2, a positive high score and at least one medal for stage 1.
        // It returns exit code 0, and 1 otherwise.
        bool ok = Masters.area_A.StageProgress == 2 && Masters.area_A.score[1] > 0 && Masters.area_A.medal[1] >= 1;
        Console.WriteLine(ok ? "stage 1 cleared and saved" : "stage 1 was not cleared and saved");
        return ok ? 0 : 1;
    }
}
