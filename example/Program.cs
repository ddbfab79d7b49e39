// The start: a console host doing the engine's part. It builds the scenes from the scripts, runs the frames
// and passes typed commands on as button presses, keys and contacts (see README.md for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game as a console program: the loop hands each trimmed input line to Game.Do until
// input ends or Application.Quit raises quitting. Game.Start registers Menu and Stage as builders
// in Engine.buildList and requests the main menu, which the next Engine.Frame builds. Each builder
// runs Common first, then adds its own objects, wires private fields through Set and registers the
// named buttons that Do may press. Do turns a command into a key press, a contact message or a
// button action, then advances fixed frames through Run.
var quit = false;
// Application.Quit raises this event, so the loop stops before reading another line once the game
// has quit.
Application.quitting += () => quit = true;
Game.Start();
string line;
while (!quit && (line = Console.ReadLine()) != null) Game.Do(line.Trim());

public static class Game {
    /// <summary>
    /// Maps a command name to the objects that must show it and its action; Do runs the action only
    /// while at least one of those objects is active.
    /// </summary>
    static readonly Dictionary<string, (GameObject[] on, Action press)> buttons = new Dictionary<string, (GameObject[], Action)>();
    static List<GameObject> panels;
    static Promotion promo;
    /// <summary>
    /// These refer to the last built scene. Once Load or Reset kills such an object, its bool
    /// conversion is false, and the bike checks in Do and Look rely on this.
    /// </summary>
    static GameObject bike, bikeCollider, rider, ground, cam, shadow, cloudEnd;
    static GameObject[] coins;
    static int nextCoin;

    // A clean engine, the build list, and the main menu.
    public static void Start() {
        // Killing every object, kept ones included, marks them destroyed, so a singleton check
        // such as AdManager's !ads finds none and the new scene's copies claim the static slots.
        Engine.Reset();
        Engine.buildList.Clear();
        Engine.buildList.Add((0, "Main Menu", Menu));
        Engine.buildList.Add((2, "Stage 1", Stage));
        Engine.buildList.Add((3, "Stage 2", Stage));
        // This only records the request; the menu is built at the start of the next Engine.Frame,
        // inside Run.
        SceneManager.LoadSceneAsync("Main Menu");
        Run(4);
    }

    // One command, then the game runs on long enough for a fade and a scene switch.
    public static void Do(string command) {
        // Everything after the first space, or null without one: "coin 2" gives "2", "crash Coin
        // 3" gives "Coin 3" and "coin" gives null.
        var arg = command.Contains(' ') ? command.Substring(command.IndexOf(' ') + 1) : null;
        if (command == "look") {
            Look();
            return;
        }
        if (command.StartsWith("wait ")) {
            // The invariant culture makes "0.1" a tenth of a second under any locale; text that is
            // not a number throws.
            Run(float.Parse(arg, CultureInfo.InvariantCulture));
            return;
        }
        if (command == "escape") {
            Engine.Press(KeyCode.Escape);
        } else if (command.StartsWith("coin") && bike) {
            // A bare coin takes the next coin in order; "coin N" is one-based, so "coin 2" is
            // coins[1]. Without a live bike the command falls through to "Not here".
            var i = arg == null ? nextCoin++ : int.Parse(arg) - 1;
            // Touch does nothing when either side is inactive, so a coin that has been switched
            // off is not touched again.
            if (i < coins.Length) Touch(bikeCollider, coins[i]);
        } else if (command.StartsWith("crash") && bike) {
            // This plays a collision for the rider: with the ground by default, or with the first
            // object whose name equals the argument, as in "crash Coin 3". An unknown name passes
            // a null gameObject.
            rider.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = arg == null ? ground : Engine.objects.Find(o => o.name == arg) });
        } else if (buttons.TryGetValue(command, out var b) && b.on.Any(p => p.activeSelf)) {
            b.press();
        } else {
            Console.WriteLine("Not here: " + command);
            return;
        }
        Run(4);
    }

    public static void Run(float seconds) {
        // The frame count is seconds / 0.02, rounded: 0.5 gives 25 frames, 0.1 gives 5 and 4 gives
        // 200.
        for (var i = 0; i < Math.Round(seconds / Time.deltaTime); i++) {
            Engine.Frame();
            // The engine detects no contacts, so in each frame every cloud left of CloudEnd is
            // told that it left CloudEnd's trigger, with that collider as the argument.
            foreach (var cloud in Engine.objects.Where(o => o.GetComponent<Clouds>() && o.transform.position.x < cloudEnd.transform.position.x))
                cloud.SendMessage("OnTriggerExit2D", cloudEnd.GetComponent<Collider2D>());
        }
    }

    static void Look() {
        var scene = SceneManager.GetActiveScene();
        Console.WriteLine($"Scene: {scene.name} ({scene.buildIndex})");
        foreach (var p in panels.Where(p => p.activeSelf))
            Console.WriteLine($"Panel: {p.name} {p.GetComponent<Text>()?.text}");
        Console.WriteLine($"Score: {GlobalValues.inc.getScore()}  Best: {PlayerPrefs.GetString("Highscore", "0")}");
        if (bike) {
            var joint = bike.GetComponent<WheelJoint2D>();
            // The bike carries two AudioSources; the second is the one reported as the engine
            // sound.
            var sound = bike.GetComponents<AudioSource>()[1];
            Console.WriteLine($"x: bike {bike.transform.position.x:0.00}  camera {cam.transform.position.x:0.00}  shadow {shadow.transform.position.x:0.00}");
            Console.WriteLine($"Motor: {joint.motor.motorSpeed:0.00}{(joint.useMotor ? "" : " (off)")}  Engine pitch: {sound.pitch:0.00}{(sound.mute ? " (muted)" : "")}");
        }
    }

    // Both sides of a trigger contact hear of it, while both are there.
    static void Touch(GameObject a, GameObject b) {
        if (!a.activeSelf || !b.activeSelf) return;
        // If either side lacks a Collider2D, the message carries null, and the engine's Send then
        // looks only for a parameterless OnTriggerEnter2D.
        a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
    }

    // Sets a field as the inspector would, private [SerializeField] fields too.
    static void Set(object o, string field, object value) {
        // GetField returns null for a misspelt name, so Set then throws NullReferenceException; a
        // value of the wrong type makes SetValue throw ArgumentException.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
    }

    static GameObject Add(string name, params Type[] components) {
        // The object registers itself in Engine.objects but does not wake here. Engine.Wake runs
        // Awake for every unwoken active behaviour, and it is called both by SetActive(true),
        // which Panel uses, and by Load after the builder returns. A behaviour therefore wakes at
        // the next Panel call or at the end of the build, whichever comes first.
        var go = new GameObject(name);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Panel(string name, string text = null, bool active = true) {
        var go = Add(name);
        if (text != null) go.AddComponent<Text>().text = text;
        go.SetActive(active);
        panels.Add(go);
        return go;
    }

    static void Button(string name, Action press, params GameObject[] on) {
        buttons[name] = (on, press);
    }

    // Every scene: the kept singletons (their copies drop out), the promoted games, the background and the clouds.
    static void Common() {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        buttons.Clear();
        panels = new List<GameObject>();
        Add("GlobalValues", typeof(GlobalValues));
        Add("KlikSounds", typeof(AudioSource), typeof(KlikSounds));
        Set(Add("AdManager", typeof(AdManager)).GetComponent<AdManager>(), "gameId", "0000000");
        promo = Add("Promotion", typeof(Image), typeof(Promotion)).GetComponent<Promotion>();
        promo.img = promo.GetComponent<Image>();
        promo.sprite = new[] { new Sprite { name = "Game 1" }, new Sprite { name = "Game 2" } };
        promo.url = new[] { "https://example.com/game1", "https://example.com/game2" };
        Add("Background", typeof(SpriteRenderer), typeof(BackgroundScroller)).GetComponent<BackgroundScroller>().speed = 0.01f;
        var cloud = Add("Cloud", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Clouds));
        // Taken out of Engine.objects, this Cloud never wakes or runs, and Run's cloud loop never
        // sees it. It is only the object handed to CreateClouds. Object.Instantiate copies its
        // components, so the fields set on it below are what any copy starts with.
        Engine.objects.Remove(cloud);
        Set(cloud.GetComponent<Clouds>(), "Xspeed", -4f);
        cloud.GetComponent<Clouds>().sprite = new[] { new Sprite { name = "Cloud 1" }, new Sprite { name = "Cloud 2" } };
        var spawner = Add("CloudSpawner", typeof(CreateClouds));
        // The tests expect a cloud to move 4 units a second, so one starting near the spawner at x
        // 12 passes CloudEnd at x -12 after about 6 seconds.
        spawner.transform.position = new Vector3(12, 4, 0);
        Set(spawner.GetComponent<CreateClouds>(), "awan", cloud);
        Set(spawner.GetComponent<CreateClouds>(), "time", 1f);
        Set(spawner.GetComponent<CreateClouds>(), "rate", 3f);
        cloudEnd = Add("CloudEnd", typeof(Collider2D));
        cloudEnd.tag = "Destroy";
        cloudEnd.transform.position = new Vector3(-12, 4, 0);
    }

    static void Menu() {
        Common();
        var main = Add("MainMenu", typeof(MainMenu)).GetComponent<MainMenu>();
        var ui = new[] { Panel("Menu", ""), Panel("Loading", null, false) };
        var exit = Panel("Exit", null, false);
        var fade = Panel("Fade");
        Set(main, "highscoretxt", ui[0].GetComponent<Text>());
        Set(main, "ui", ui);
        Set(main, "fade", fade.AddComponent<Animator>());
        Set(main, "objFade", fade);
        Set(main, "exitObj", exit);
        Set(main, "backsound", Add("Music", typeof(AudioSource)).GetComponent<AudioSource>());
        Set(main, "sepeda", Add("BikeSound", typeof(AudioSource)).GetComponent<AudioSource>());
        Set(Add("Wheel", typeof(PutarRoda)).GetComponent<PutarRoda>(), "speed", 5f);
        Button("play", main.Play, ui[0]);
        Button("yes", main.Quit, exit);
        Button("no", () => main.Exit(false), exit);
        Button("promo", promo.DownloadThisGames, ui[0]);
        Button("more", () => main.DownloadPromotGames("https://example.com/more"), ui[0]);
    }

    static void Stage() {
        Common();
        var fade = Panel("Fade");
        // GameManager gets the panels in this order: InGame, GameOver, Finish, Fade, Loading. The
        // buttons below rely on ui[0] being InGame and on ui[1] and ui[2] being the two
        // end-of-round panels.
        var ui = new[] { Panel("InGame", "Score : "), Panel("GameOver"), Panel("Finish", ""), fade, Panel("Loading") };
        ui[0].AddComponent<Score>();
        var manager = Add("GameManager", typeof(AudioSource), typeof(GameManager)).GetComponent<GameManager>();
        Set(manager, "UI", ui);
        Set(manager, "fade", fade.AddComponent<Animator>());
        Set(manager, "backsound", Add("Music", typeof(AudioSource)).GetComponent<AudioSource>());

        // There are two WheelJoint2Ds, each of which moves the body in Engine.Physics, and two
        // AudioSources; Look reads the first joint and the second source.
        bike = Add("Bike", typeof(Rigidbody2D), typeof(WheelJoint2D), typeof(WheelJoint2D), typeof(AudioSource), typeof(AudioSource));
        bike.tag = "Player";
        var center = Add("CenterOfMass");
        center.transform.localPosition = new Vector3(0, -0.3f, 0);
        var mesin = bike.AddComponent<Mesin>();
        Set(mesin, "centerOfMass", center.transform);
        // A negative speed moves forward: Physics shifts x by -jointSpeed × π/180 × 0.5 per
        // second, so -1500 gives about 13.09 units a second, or 0.26 a frame.
        mesin.maxSpeed = -1500;
        bikeCollider = Add("BikeCollider", typeof(Collider2D), typeof(AudioSource), typeof(Coin));
        bikeCollider.tag = "PlayerCollider";
        rider = Add("Rider", typeof(Collider2D), typeof(PlayerDead));
        coins = Enumerable.Range(1, 3).Select(i => Add("Coin " + i, typeof(Collider2D))).ToArray();
        nextCoin = 0;
        foreach (var c in coins) c.tag = "Coin";
        ground = Add("Ground", typeof(Collider2D));
        ground.tag = "Tile";
        var line = Add("FinishLine", typeof(Collider2D), typeof(AudioSource), typeof(FinishContoller));
        Set(line.GetComponent<FinishContoller>(), "finishscore", ui[2].GetComponent<Text>());
        cam = Add("Camera", typeof(Follow));
        cam.GetComponent<Follow>().target = bike.transform;
        shadow = Add("Shadow", typeof(Bayangan));
        var layers = new[] { Add("Hills", typeof(SpriteRenderer), typeof(Parallaxs)), Add("Trees", typeof(SpriteRenderer), typeof(Parallaxs)) }.Select(l => l.GetComponent<Parallaxs>()).ToArray();
        layers[0].speed = 0.002f;
        layers[1].speed = 0.005f;
        var sets = Enumerable.Range(1, 3).Select(i => Add("Obstacles " + i)).ToArray();
        foreach (var s in sets) s.SetActive(false);
        Add("ObstekelManager", typeof(ObstekelManager)).GetComponent<ObstekelManager>().obstekel = sets;

        // Pressing gas is also what calls Go on the two parallax layers, once per press.
        Button("gas down", () => {
            manager.setGas(true);
            foreach (var layer in layers) layer.Go();
        }, ui[0]);
        Button("gas up", () => manager.setGas(false), ui[0]);
        Button("brake down", () => manager.setBreak(true), ui[0]);
        Button("brake up", () => manager.setBreak(false), ui[0]);
        // Finish is offered whenever the bike is active; it touches the finish line and the bike's
        // collider, each with the other.
        Button("finish", () => Touch(line, bikeCollider), bike);
        Button("restart", manager.Restart, ui[1], ui[2]);
        Button("reload", manager.Reload, ui[1], ui[2]);
        Button("menu", manager.BackToMainMenu, ui[1], ui[2]);
        Button("promo", promo.DownloadThisGames, ui[1], ui[2]);
        Button("more", () => manager.DownloadPromotGames("https://example.com/more"), ui[1], ui[2]);
    }
}
