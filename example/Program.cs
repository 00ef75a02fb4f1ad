// Plays the game, doing the engine's part with the stand-in (stubs/UnityEngine). It lays out each scene that
// the scripts' scene numbers and tags point at, and plays it from commands read on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Application.LoadLevel finds scenes by their place in this array, so "menu" resolves to build
// index 0 and any other name to -1, which Lay leaves empty.
Host.sceneNames = new[] { "menu" };
Host.layout = Lay;
// Load(0) clears the object list and calls Lay(0), so the menu is laid out before the first
// command. No frame has run yet, so the scripts' Start methods wait for the first wait command.
Host.Load(0);
string line;
// Stops at the end of input, or once Application.Quit sets Host.quit, even if lines are left.
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words. A blank line gives no words at all, so w[0] throws and
    // the line is reported as cannot do.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (w[0])
        {
            // Host.Wait runs frames of 1/60 s, with the count rounded: wait 0.5 runs 30 frames,
            // and wait 0.001 runs none.
            case "wait": Host.Wait(Num(w[1])); break;
            // The axis keeps this value in every later frame until another axis command changes
            // it.
            case "axis": Input.axes[w[1]] = Num(w[2]); break;
            // GetButtonDown sees the button only in the first frame after press, because the
            // previous held set is copied at each frame's end. Release likewise makes GetButtonUp
            // true for one frame.
            case "press": Input.held.Add(w[1]); break;
            case "release": Input.held.Remove(w[1]); break;
            // Listeners run at once, outside any frame, and a scene load they ask for takes effect
            // at the end of the next frame. An unknown or inactive name, or an object with no
            // Button, ends in a NullReferenceException, which the catch below reports.
            case "click": Find(w[1]).GetComponent<Button>().onClick.Invoke(); break;
            // Both the player and the named object get the message, each with the other's first
            // Collider; the player's is its CharacterController. Without an active Player-tagged
            // object, as in the menu, the call throws and is reported below.
            case "enter": Host.Trigger(GameObject.FindWithTag("Player"), Find(w[1]), "OnTriggerEnter"); break;
            case "leave": Host.Trigger(GameObject.FindWithTag("Player"), Find(w[1]), "OnTriggerExit"); break;
            // Sends OnCollisionEnter to both sides, each with a Collision that holds the other's
            // transform.
            case "touch": Host.Touch(GameObject.FindWithTag("Player"), Find(w[1])); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }
    catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
    {
        // Only these three exception types are reported here while play goes on; any other
        // escaping exception ends the program. Messages called through Behaviour.Call print their
        // own exceptions, but button listeners run directly, so theirs arrive here.
        Console.WriteLine("cannot do: " + line);
    }
}

// Invariant culture makes 0.5 parse the same on every machine. Text that is not a number throws
// FormatException, which the loop reports.
static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

// Gives null when nothing active has that name, and the first match in creation order wins.
// Inactive objects, such as the levels' hidden menu buttons, can't be reached.
static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

static void Show()
{
    // Prints one header line, then one line per active object, e.g. "  player (2, 1, 0) state=1".
    // Objects under an inactive parent are left out.
    Console.WriteLine($"scene {Host.scene}, timeScale {Time.timeScale}, cursor {Cursor.lockState}");
    foreach (var o in Host.objects.Where(o => o.activeInHierarchy))
    {
        // Null when the object has no Animator, and the ?? below then adds nothing. Otherwise each
        // integer parameter is added as " name=value" in the dictionary's enumeration order.
        var ints = o.GetComponent<Animator>()?.integers.Select(i => $" {i.Key}={i.Value}");
        var text = o.GetComponent<Text>()?.text;
        Console.WriteLine($"  {o.name} {o.transform.position}{string.Concat(ints ?? new string[0])}{(text == null ? "" : $" \"{text}\"")}");
    }
}

// The GameObject constructor adds the object to Host.objects, so it is in the scene at once. z is
// always 0, and a null parent leaves it at the root.
static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
{
    var o = new GameObject(name) { tag = tag };
    o.transform.position = new Vector3(x, y);
    o.transform.parent = parent?.transform;
    return o;
}

// A trigger box at the player's height.
static GameObject Zone(string name, float x, string tag = "Untagged", GameObject parent = null)
{
    // y 1 is the player's start height, and the default 1×1×1 Collider spans half a unit on each
    // side of x.
    var o = Make(name, x, 1, tag, parent);
    o.AddComponent<Collider>();
    return o;
}

static Button Btn(string name, GameObject parent) => Make(name, parent: parent).AddComponent<Button>();

// The main menu's objects, under parent, run by a SaveGame on owner.
static SaveGame Menu(GameObject owner, GameObject parent)
{
    // The SaveGame goes on owner, while its buttons and panels sit under parent. In the menu the
    // owner is an object of its own; in levels 2 to 4 it is the player, so the player's trigger
    // messages reach it.
    var s = owner.AddComponent<SaveGame>();
    s.menu = Make("menu", parent: parent);
    s.playB = Btn("playB", s.menu);
    s.optionsB = Btn("optionsB", s.menu);
    s.exitB = Btn("exitB", s.menu);
    s.pokracuj = Make("pokracuj", parent: parent);
    s.pokracujB = Btn("pokracujB", s.pokracuj);
    s.nastavenia = Make("nastavenia", parent: parent);
    s.naspat = Btn("naspat", s.nastavenia);
    return s;
}

// Scene 0 is the menu and 2 to 5 are levels. Index 1 and any other index lay out nothing and leave
// an empty scene.
static void Lay(int index)
{
    if (index == 0)
    {
        // The options panel made by Menu also carries the nastavenia script, which gets the panel
        // itself as options and a child grafika with its own back button, spat.
        var options = Menu(Make("SaveGame"), null).nastavenia;
        var n = options.AddComponent<nastavenia>();
        n.options = options;
        n.nastavit = Btn("nastavit", options);
        n.menu = Make("grafika", parent: options);
        n.naspat = Btn("spat", n.menu);
        return;
    }
    if (index < 2 || index > 5) return;

    // Tagged Player so that the enter, leave and touch commands find it. It starts at y 1, which
    // with height 2 puts its feet on the ground's top.
    var player = Make("player", 0, 1, "Player");
    var p = player.AddComponent<Player>();
    (p.moveSpeed, p.SprintSpeed, p.sprintEnabled, p.gravity, p.jumpSpeed, p.height) = (4, 7, true, 20, 8, 2);
    // This is the player's only Collider, so it is the one handed to the other side in trigger
    // messages.
    player.AddComponent<CharacterController>();
    player.AddComponent<Animator>();
    // Centred at y -0.5 with height 1, the ground's top is at y 0. It reaches from x -500 to 500
    // and from z -5 to 5.
    Make("ground", 0, -0.5f).AddComponent<Collider>().size = new Vector3(1000, 1, 10);
    var camera = Make("camera");
    camera.AddComponent<CameraFollow>().lookAt = player.transform;
    var pause = Make("pause");
    // PauseB and pauseGame share the pause canvas and its play and exit buttons; pauseGame also
    // gets a separate tab object.
    var pb = pause.AddComponent<PauseB>();
    (pb.canvas, pb.playB, pb.exitB) = (pause.transform, Btn("play", pause), Btn("exit", pause));
    var pg = Make("ui").AddComponent<pauseGame>();
    (pg.canvas, pg.canvas1, pg.playB, pg.exitB) = (pause.transform, Make("tab"), pb.playB, pb.exitB);
    // The levels' SaveGame saves at the exits; its menu objects stay hidden.
    var hidden = Make("menuUI");
    hidden.SetActive(false);
    // Scene 5 gets no SaveGame. In scenes 2 to 4 the SaveGame sits on the player, so it receives
    // every trigger the player enters.
    if (index < 5) Menu(player, hidden);

    if (index == 2)
    {
        var c = player.AddComponent<cutscene>();
        (c.sc1, c.sc2, c.player) = (Make("sc1"), Make("sc2"), player);
        // LevelExitsSaveAndLoadTheNextSceneAfterFourSeconds shows a lvl2 exit saving and loading
        // scene 3, so this exit at x 20 leads from scene 2 to scene 3.
        Zone("exit", 20, "lvl2");
    }
    else if (index == 3)
    {
        var c = player.AddComponent<cutscene1>();
        (c.sc3, c.sc5, c.player) = (Make("sc3"), Make("sc5"), player);
        var s = player.AddComponent<stickCollection>();
        // Seven sticks at x 3, 5 … 15 (3 + 2i), so walking right meets them in order before the
        // fire at x 20.
        var st = Enumerable.Range(0, 7).Select(i => Zone("stick" + i, 3 + 2 * i)).ToArray();
        (s.stick0, s.stick1, s.stick2, s.stick3, s.stick4, s.stick5, s.stick6) = (st[0], st[1], st[2], st[3], st[4], st[5], st[6]);
        // stick4, at x 11, starts kinematic; entering the stickdrop zone at x 10 clears that, as
        // SticksFireWolvesAndDeath checks.
        st[4].AddComponent<Rigidbody>().isKinematic = true;
        (s.counterText, s.text1, s.player, s.sc5) = (Make("counter").AddComponent<Text>(), Make("text1"), player, c.sc5);
        Zone("firetrigger", 20, "firetrigger");
        (s.fireplace, s.wall, s.skocit, s.utekaj, s.neriskuj) = (Make("fireplace", 20, 1), Make("wall", 22, 1), Make("skocit"), Make("utekaj"), Make("neriskuj"));
        s.wolfs = Make("wolfs", 30, 1);
        // The wolf zone is a child of wolfs, so it is active only while wolfs is.
        s.wolfanim = Zone("wolf", 30, "wolf", s.wolfs).AddComponent<Animator>();
        Zone("stickdrop", 10, "stickdrop");
        s.deathScreen = Make("deathScreen");
        // The log breaks when the player touches it with a touch command; entering it does not
        // break it.
        Zone("log", 25).AddComponent<stickDestroy>();
        // The lvl3 exit here and the lvl4 exit in scene 4 lead on to scenes 4 and 5.
        Zone("exit", 40, "lvl3");
    }
    else if (index == 4)
    {
        var k = player.AddComponent<KeyTriggering>();
        // The key at x 5 comes before the door at x 10, which KeyOpensTheDoorOnce shows opening
        // only while the key is held.
        Zone("key", 5, "Key");
        k.animationObj = Zone("door", 10, "KeyTrigger").AddComponent<Animator>();
        var patrol = Make("patrol").AddComponent<Patrol>();
        (patrol.patrolPoints, patrol.moveSpeed) = (new[] { Make("p1", 12, 1).transform, Make("p2", 18, 1).transform }, 2);
        Zone("plate", 22).AddComponent<PlateTrigger>().gameObject = Make("hint");
        // maincamera is the following camera, so the tree cutscene can switch it off while its own
        // camera runs.
        var t = Zone("bigtree", 30).AddComponent<bigTreeCutscene>();
        (t.cameraa, t.maincamera, t.player) = (Make("treecamera"), camera, player);
        t.cameraanim = t.cameraa.AddComponent<Animator>();
        Zone("exit", 40, "lvl4");
    }
    else
    {
        // The end zone at x 20 shows obj1 and returns to the menu. The passage at x 10, tagged
        // lvl2, loads scene 3, as PassageLoadsSceneThree checks.
        player.AddComponent<menu3lvl>().obj1 = Make("obj1");
        player.AddComponent<cutscenetrigger>();
        Zone("end", 20, "lvl5");
        Zone("passage", 10, "lvl2");
    }
}
