/*
 * Drives the game's scripts through the Host frame loop in scenes built by hand, checking the menu
 * and save file, player movement, camera and patrol motion, triggers, pausing and the timed
 * cutscenes. The constructor gives each test a fresh save folder and a reset Host. Helpers make
 * collider objects, buttons, a menu with an optional saved level, and a player standing on a
 * ground slab. Most checks send Host.Trigger or Host.Touch and then run Host.Frame or Host.Wait,
 * because destroys and scene loads take effect only at a frame's end and coroutine waits count
 * scaled game time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts wired as a scene would, driven through the stand-in's frame loop.
// The engine's state is static, so these run one at a time, each from a fresh scene.
public class GameTests : IDisposable
{
    const float Frame = 1 / 60f;
    /// <summary>
    /// A new folder for each test instance; xUnit builds one instance per test, and Dispose deletes
    /// the folder with its contents.
    /// </summary>
    readonly string save = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public GameTests()
    {
        Directory.CreateDirectory(save);
        // The save file is read and written under this folder (see Saved), so tests never see each
        // other's saves.
        Application.dataPath = save;
        // Clears the objects, input, timeScale, cursor and quit flag left by an earlier test, then
        // loads an empty scene 0.
        Host.Reset();
    }

    public void Dispose() => Directory.Delete(save, true);

    /// <summary>
    /// The Collider is what Host.Trigger hands to the other side of the message.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.AddComponent<Collider>();
        return o;
    }

    static Button Btn() => new GameObject("button").AddComponent<Button>();

    static void Enter(Component player, GameObject other) => Host.Trigger(player.gameObject, other, "OnTriggerEnter");

    /// <summary>
    /// GetButtonDown is true in the first frame only. The second frame, with the button released,
    /// lets the next Tap count as a new press.
    /// </summary>
    static void Tap(string button)
    {
        Input.held.Add(button);
        Host.Frame(Frame);
        Input.held.Remove(button);
        Host.Frame(Frame);
    }

    string Saved => File.ReadAllText(save + "/level.json");

    SaveGame Menu(int? saved)
    {
        // Written before the SaveGame exists so that its first frame reads it. Null writes nothing
        // and leaves whatever file is there.
        if (saved != null)
            File.WriteAllText(save + "/level.json", "{\"currentLevel\":" + saved + "}");
        var s = new GameObject("SaveGame").AddComponent<SaveGame>();
        (s.menu, s.pokracuj, s.nastavenia) = (new GameObject("menu"), new GameObject("pokracuj"), new GameObject("nastavenia"));
        (s.playB, s.optionsB, s.exitB, s.naspat, s.pokracujB) = (Btn(), Btn(), Btn(), Btn(), Btn());
        Host.Frame(Frame);
        return s;
    }

    static Player MakePlayer()
    {
        // The ground's top is at y 0 over x -50 to 50, so the player at y 1 with height 2 stands
        // on it. sprintEnabled stays false unless a test sets it.
        var ground = Obj("ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.GetComponent<Collider>().size = new Vector3(100, 1, 10);
        var o = new GameObject("player") { tag = "Player" };
        o.transform.position = new Vector3(0, 1, 0);
        var p = o.AddComponent<Player>();
        (p.moveSpeed, p.SprintSpeed, p.gravity, p.jumpSpeed, p.height) = (4, 8, 20, 8, 2);
        o.AddComponent<CharacterController>();
        o.AddComponent<Animator>();
        return p;
    }

    [Fact]
    public void MenuShowsContinueOnlyWithASavedLevel()
    {
        Assert.False(Menu(0).pokracuj.activeSelf);
        Assert.True(Menu(4).pokracuj.activeSelf);

        // With the save file deleted, the menu must still hide continue and write nothing; the
        // console is captured to check this.
        var (output, log) = (Console.Out, new StringWriter());
        File.Delete(save + "/level.json");
        Console.SetOut(log);
        Assert.False(Menu(null).pokracuj.activeSelf);
        Console.SetOut(output);
        Assert.Empty(log.ToString());
    }

    [Fact]
    public void MenuButtons()
    {
        var s = Menu(4);
        Assert.False(s.nastavenia.activeSelf);
        s.optionsB.onClick.Invoke();
        Assert.True(s.nastavenia.activeSelf);
        Assert.False(s.menu.activeSelf);
        s.naspat.onClick.Invoke();
        Assert.True(s.menu.activeSelf);
        Assert.False(s.nastavenia.activeSelf);

        // The load waits for the frame's end, hence the frame before checking the scene.
        s.pokracujB.onClick.Invoke();
        Host.Frame(Frame);
        Assert.Equal(4, Host.scene);

        Menu(4).playB.onClick.Invoke();
        // Play resets the save to 0 at once, before the scene 2 load lands on the next frame.
        Assert.Equal("{\"currentLevel\":0}", Saved);
        Host.Frame(Frame);
        Assert.Equal(2, Host.scene);

        Menu(0).exitB.onClick.Invoke();
        Assert.True(Host.quit);
    }

    [Fact]
    public void LevelExitsSaveAndLoadTheNextSceneAfterFourSeconds()
    {
        foreach (var (tag, next) in new[] { ("lvl2", 3), ("lvl3", 4), ("lvl4", 5) })
        {
            // The previous round's scene load removed every object, so each round starts from a
            // fresh menu.
            Host.Reset();
            Enter(Menu(0), Obj("exit", tag));
            // At 3.9 s neither the scene nor the save has changed; by 4.1 s both hold the next
            // scene, so the save comes with the load and not on entry.
            Host.Wait(3.9f);
            Assert.Equal(0, Host.scene);
            Assert.Equal("{\"currentLevel\":0}", Saved);
            Host.Wait(0.2f);
            Assert.Equal(next, Host.scene);
            Assert.Equal("{\"currentLevel\":" + next + "}", Saved);
        }
    }

    [Fact]
    public void OptionsBackAndCancelToTheMenu()
    {
        // LoadLevel resolves names through this array. Starting in scene 1 makes a return to scene
        // 0 visible.
        Host.sceneNames = new[] { "menu" };
        Host.Load(1);
        var n = new GameObject("nastavenia").AddComponent<nastavenia>();
        (n.naspat, n.menu, n.options) = (Btn(), new GameObject("menu"), new GameObject("options"));
        // Options starts hidden, so the back button's effect shows: options comes back and menu is
        // hidden.
        n.options.SetActive(false);
        Host.Frame(Frame);
        n.naspat.onClick.Invoke();
        Assert.True(n.options.activeSelf);
        Assert.False(n.menu.activeSelf);

        Input.held.Add("Cancel");
        // One frame with Cancel held is enough for scene 0 to be loaded by that frame's end.
        Host.Frame(Frame);
        Assert.Equal(0, Host.scene);
    }

    [Fact]
    public void PlayerWalksTurnsAndSprints()
    {
        var p = MakePlayer();
        p.sprintEnabled = true;
        var anim = p.GetComponent<Animator>();
        Host.Frame(Frame);
        Assert.Equal(0, anim.GetInteger("state"));

        Input.axes["Horizontal"] = 1;
        // At moveSpeed 4 over 0.5 s the player moves 2 to the right, turns to 90 degrees and shows
        // state 1.
        Host.Frame(0.5f);
        Assert.Equal(new Vector3(2, 1, 0), p.transform.position);
        Assert.Equal(90, p.transform.localEulerAngles.y);
        Assert.Equal(1, anim.GetInteger("state"));

        Input.axes["Horizontal"] = -1;
        Input.held.Add("Fire3");
        // These two frames move 4 × 0.5 = 2 left to x 0, then 8 × 0.5 = 4 left to x -4.
        Host.Frame(0.5f);
        Host.Frame(0.5f);
        // The sprint speed takes effect from the next frame on.
        Assert.Equal(new Vector3(-4, 1, 0), p.transform.position);
        Assert.Equal(270, p.transform.localEulerAngles.y);
        Assert.Equal(3, anim.GetInteger("state"));

        p.sprintEnabled = false;
        Input.held.Remove("Fire3");
        Input.axes["Horizontal"] = 0;
        // With no input the player stays put and keeps facing 270.
        Host.Frame(0.5f);
        Assert.Equal(new Vector3(-4, 1, 0), p.transform.position);
        Assert.Equal(270, p.transform.localEulerAngles.y);
    }

    [Fact]
    public void PlayerJumpsLandsAndFallsWithoutGround()
    {
        var p = MakePlayer();
        var anim = p.GetComponent<Animator>();
        Host.Frame(Frame);
        Input.held.Add("Jump");
        Host.Frame(0.1f);
        // 1.8 is the start height 1 plus jumpSpeed 8 × 0.1 s.
        Assert.Equal(1.8f, p.transform.position.y, 3);
        Assert.Equal(2, anim.GetInteger("state"));

        // Jump is only taken on the ground: pressed again at the top, the player still falls.
        Input.held.Remove("Jump");
        Host.Wait(0.4f);
        var top = p.transform.position.y;
        Input.held.Add("Jump");
        Host.Frame(0.1f);
        Assert.True(p.transform.position.y < top);
        Input.held.Remove("Jump");
        Host.Wait(1);
        // After landing, y lies between 0.6 and 1, and the player is grounded and back in state 0.
        Assert.InRange(p.transform.position.y, 0.6f, 1f);
        Assert.True(p.isGrounded);
        Assert.Equal(0, anim.GetInteger("state"));

        // The ground goes at the next frame's end; with nothing under it, the player falls below
        // -5 within a second.
        UnityEngine.Object.Destroy(Host.objects.First(o => o.name == "ground"));
        Host.Wait(1);
        Assert.True(p.transform.position.y < -5);
    }

    [Fact]
    public void CameraCoversThirtyPercentOfTheWayEachFrame()
    {
        var target = new GameObject("player");
        target.transform.position = new Vector3(10, 0, 0);
        var cam = new GameObject("camera").AddComponent<CameraFollow>();
        cam.lookAt = target.transform;
        Host.Frame(Frame);
        // Each frame covers 30% of the remaining way to (10, 1.9, 7.5): the first frame gives 0.3
        // × 10 = 3, 0.3 × 1.9 = 0.57 and 0.3 × 7.5 = 2.25.
        Assert.Equal(new Vector3(3, 0.57f, 2.25f), cam.transform.position);
        Host.Frame(Frame);
        // Then 3 + 0.3 × 7 = 5.1, 0.57 + 0.3 × 1.33 = 0.969 and 2.25 + 0.3 × 5.25 = 3.825.
        Assert.Equal(new Vector3(5.1f, 0.969f, 3.825f), cam.transform.position);
    }

    [Fact]
    public void PatrolLoopsOverItsPoints()
    {
        var p = new GameObject("patrol").AddComponent<Patrol>();
        p.patrolPoints = new[] { 2, 4 }.Select(x => new GameObject("point") { transform = { position = new Vector3(x, 0) } }.transform).ToArray();
        p.moveSpeed = 1;
        Host.Frame(0.5f);
        // 0.5 s at speed 1 past the first point at x 2.
        Assert.Equal(new Vector3(2.5f, 0), p.transform.position);
        Host.Frame(1.5f);
        // 2.5 + 1.5 ends exactly on the point at x 4, where the patrol turns back.
        Assert.Equal(new Vector3(4, 0), p.transform.position);
        Host.Frame(0.5f);
        // 0.5 s back toward the first point.
        Assert.Equal(new Vector3(3.5f, 0), p.transform.position);
    }

    [Fact]
    public void KeyOpensTheDoorOnce()
    {
        var k = Obj("player", "Player").AddComponent<KeyTriggering>();
        var door = Obj("door", "KeyTrigger");
        k.animationObj = door.AddComponent<Animator>();
        Enter(k, door);
        // Without the key, entering the door leaves Triggered at 0.
        Assert.Equal(0, k.animationObj.GetInteger("Triggered"));

        var key = Obj("key", "Key");
        Enter(k, key);
        // The key is destroyed only at the frame's end, hence this frame.
        Host.Frame(Frame);
        Assert.True(k.haveKey);
        Assert.DoesNotContain(key, Host.objects);
        Enter(k, door);
        Assert.Equal(1, k.animationObj.GetInteger("Triggered"));
        // Opening the door uses up the key.
        Assert.False(k.haveKey);
    }

    [Fact]
    public void PlateHintShowsUntilFiveSecondsAfterLeavingAndNotAgain()
    {
        var plate = Obj("plate");
        var hint = plate.AddComponent<PlateTrigger>().gameObject = new GameObject("hint");
        var player = Obj("player", "Player").transform;
        Host.Frame(Frame);
        Assert.False(hint.activeSelf);
        Enter(player, plate);
        Host.Frame(Frame);
        Assert.True(hint.activeSelf);
        Host.Trigger(player.gameObject, plate, "OnTriggerExit");
        // The hint stays until 5 s after leaving: still shown at 4.9 s and gone by 5.1 s.
        Host.Wait(4.9f);
        Assert.True(hint.activeSelf);
        Host.Wait(0.2f);
        Assert.False(hint.activeSelf);
        Enter(player, plate);
        Host.Frame(Frame);
        // A second visit no longer shows it.
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void PauseGameEscapeButtonsAndTab()
    {
        var g = new GameObject("ui").AddComponent<pauseGame>();
        (g.canvas, g.canvas1, g.playB, g.exitB) = (new GameObject("pause").transform, new GameObject("tab"), Btn(), Btn());
        Host.Frame(Frame);
        // The first frame hides the pause canvas and locks the cursor.
        Assert.False(g.canvas.gameObject.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Tap works for Escape because GetKeyDown reads keys from the held set by name.
        Tap("Escape");
        Assert.True(g.canvas.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Input.held.Add("TAB");
        Host.Frame(Frame);
        // While paused, holding TAB leaves the tab object hidden.
        Assert.False(g.canvas1.activeSelf);
        Input.held.Remove("TAB");
        Tap("Escape");
        Assert.False(g.canvas.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Tap("Escape");
        // Pausing again and pressing play resumes time and locks the cursor.
        g.playB.onClick.Invoke();
        Assert.False(g.canvas.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Input.held.Add("TAB");
        Host.Frame(Frame);
        // Unpaused, the tab object shows only while TAB is held.
        Assert.True(g.canvas1.activeSelf);
        Input.held.Remove("TAB");
        Host.Frame(Frame);
        Assert.False(g.canvas1.activeSelf);

        // Scene 4 and frozen time make the exit's effects visible: time runs again, and the menu
        // loads at the frame's end.
        Host.Load(4);
        Time.timeScale = 0;
        g.exitB.onClick.Invoke();
        Host.Frame(Frame);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.scene);
    }

    [Fact]
    public void PauseBFreesTheCursorAndItsButtonsResumeOrLeave()
    {
        Host.Load(4);
        Cursor.lockState = CursorLockMode.Locked;
        var canvas = new GameObject("pause");
        var b = canvas.AddComponent<PauseB>();
        (b.canvas, b.playB, b.exitB) = (canvas.transform, Btn(), Btn());
        Host.Frame(Frame);
        // The first frame frees the cursor.
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Time is frozen before each button so that its reset to 1 shows.
        Time.timeScale = 0;
        b.playB.onClick.Invoke();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(canvas.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Time.timeScale = 0;
        b.exitB.onClick.Invoke();
        Host.Frame(Frame);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.scene);
    }

    static void Cutscene(Player p, GameObject intro, GameObject second, string tag)
    {
        // Timing shared by both intros: the intro shows for 4 s with the player disabled, then an
        // exit with the given tag shows the second object for 4 s.
        Host.Wait(3.9f);
        Assert.True(intro.activeSelf);
        Assert.False(second.activeSelf);
        Assert.False(p.enabled);
        Host.Wait(0.2f);
        Assert.False(intro.activeSelf);
        Assert.True(p.enabled);

        Enter(p, Obj("exit", tag));
        Host.Wait(3.9f);
        Assert.True(second.activeSelf);
        Host.Wait(0.2f);
        Assert.False(second.activeSelf);
    }

    [Fact]
    public void IntroCutscenesHoldControlAndTheExitsShowTheNext()
    {
        var p = MakePlayer();
        var c = p.gameObject.AddComponent<cutscene>();
        (c.sc1, c.sc2, c.player) = (new GameObject("sc1"), new GameObject("sc2"), p.gameObject);
        // Scene 2's cutscene pairs with a lvl2 exit, and scene 3's cutscene1 with a lvl3 exit.
        Cutscene(p, c.sc1, c.sc2, "lvl2");

        // A fresh scene, so the first player and its cutscene no longer react.
        Host.Reset();
        p = MakePlayer();
        var c1 = p.gameObject.AddComponent<cutscene1>();
        (c1.sc3, c1.sc5, c1.player) = (new GameObject("sc3"), new GameObject("sc5"), p.gameObject);
        Cutscene(p, c1.sc3, c1.sc5, "lvl3");
    }

    [Fact]
    public void BigTreeSwitchesToItsCameraForSevenSeconds()
    {
        var p = MakePlayer();
        var tree = Obj("tree");
        var t = tree.AddComponent<bigTreeCutscene>();
        (t.cameraa, t.maincamera, t.player) = (new GameObject("treecamera"), new GameObject("camera"), p.gameObject);
        t.cameraanim = t.cameraa.AddComponent<Animator>();
        Host.Frame(Frame);
        Assert.False(t.cameraa.activeSelf);

        // A wolf-tagged body entering the tree starts nothing.
        Host.Trigger(Obj("wolf", "wolf"), tree, "OnTriggerEnter");
        Assert.False(t.cameraa.activeSelf);
        Assert.True(p.enabled);

        Enter(p, tree);
        // The player's entry switches cameras during the message itself, not on a later frame, and
        // control is held for 7 s.
        Assert.True(t.cameraa.activeSelf);
        Assert.False(t.maincamera.activeSelf);
        Assert.False(p.enabled);
        Assert.Equal(1, t.cameraanim.GetInteger("trigg"));
        Host.Wait(6.9f);
        Assert.False(p.enabled);
        Host.Wait(0.2f);
        Assert.True(t.maincamera.activeSelf);
        Assert.False(t.cameraa.activeSelf);
        Assert.True(p.enabled);
    }

    [Fact]
    public void PassageLoadsSceneThree()
    {
        var player = Obj("player", "Player");
        player.AddComponent<cutscenetrigger>();
        Enter(player.transform, Obj("passage", "lvl2"));
        Host.Frame(Frame);
        // One frame is enough for the passage to load scene 3, with no four-second wait.
        Assert.Equal(3, Host.scene);
    }

    [Fact]
    public void EndShowsObjectThenLoadsTheMenu()
    {
        // Starting in scene 5 makes the return to scene 0 visible.
        Host.Load(5);
        var m = Obj("player", "Player").AddComponent<menu3lvl>();
        m.obj1 = new GameObject("obj1");
        Host.Frame(Frame);
        Assert.False(m.obj1.activeSelf);
        Enter(m, Obj("end", "lvl5"));
        // obj1 shows at once, and the menu follows four seconds later.
        Assert.True(m.obj1.activeSelf);
        Host.Wait(3.9f);
        Assert.Equal(5, Host.scene);
        Host.Wait(0.2f);
        Assert.Equal(0, Host.scene);
    }

    [Fact]
    public void SticksFireWolvesAndDeath()
    {
        // Scene 1 first, so the reload of scene 3 on death shows.
        Host.Load(1);
        var p = MakePlayer();
        var s = p.gameObject.AddComponent<stickCollection>();
        var sticks = Enumerable.Range(0, 7).Select(i => Obj("stick" + i)).ToArray();
        (s.stick0, s.stick1, s.stick2, s.stick3, s.stick4, s.stick5, s.stick6) = (sticks[0], sticks[1], sticks[2], sticks[3], sticks[4], sticks[5], sticks[6]);
        sticks[4].AddComponent<Rigidbody>().isKinematic = true;
        (s.counterText, s.wolfs, s.player) = (new GameObject("counter").AddComponent<Text>(), new GameObject("wolfs"), p.gameObject);
        s.wolfanim = s.wolfs.AddComponent<Animator>();
        // The eight objects the script shows and hides, read by Shown in this order.
        var shown = new[] { "text1", "fireplace", "wall", "skocit", "utekaj", "neriskuj", "sc5", "deathScreen" }.Select(n => new GameObject(n)).ToArray();
        (s.text1, s.fireplace, s.wall, s.skocit, s.utekaj, s.neriskuj, s.sc5, s.deathScreen) = (shown[0], shown[1], shown[2], shown[3], shown[4], shown[5], shown[6], shown[7]);
        bool[] Shown() => shown.Select(o => o.activeSelf).ToArray();
        var fire = Obj("fire", "firetrigger");
        Host.Frame(Frame);

        Enter(p, Obj("drop", "stickdrop"));
        // Entering the stickdrop zone clears stick4's kinematic flag.
        Assert.False(sticks[4].GetComponent<Rigidbody>().isKinematic);
        foreach (var stick in sticks.Take(6)) Enter(p, stick);
        Host.Frame(Frame);
        // Six sticks count at once and are destroyed at the frame's end.
        Assert.Equal("6", s.counterText.text);
        Assert.DoesNotContain(sticks[0], Host.objects);
        Enter(p, fire);
        // With six sticks the fire shows wall, neriskuj and sc5, and nothing else.
        Assert.Equal(new[] { false, false, true, false, false, true, true, false }, Shown());

        Enter(p, sticks[6]);
        Host.Frame(Frame);
        Assert.Equal("7", s.counterText.text);
        Enter(p, fire);
        // With all seven, text1, fireplace, skocit, utekaj and sc5 show, wall and neriskuj hide,
        // and the player is held.
        Assert.Equal(new[] { true, true, false, true, true, false, true, false }, Shown());
        Assert.False(p.enabled);
        // Within 4.1 s sc5 is gone, control is back, and the wolves appear with trigg set to 1.
        Host.Wait(4.1f);
        Assert.False(shown[6].activeSelf);
        Assert.True(p.enabled);
        Assert.True(s.wolfs.activeSelf);
        Assert.Equal(1, s.wolfanim.GetInteger("trigg"));
        Enter(p, fire);
        // Entering the fire again does not replay sc5.
        Assert.False(shown[6].activeSelf);

        Enter(p, Obj("wolf", "wolf"));
        // A wolf shows the death screen, freezes time and frees the cursor; Submit then reloads
        // scene 3 and restarts time.
        Assert.True(shown[7].activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Tap("Submit");
        Assert.Equal(3, Host.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StickBreaksOnlyUnderThePlayer()
    {
        var log = Obj("log");
        log.AddComponent<stickDestroy>();
        Host.Touch(Obj("rock"), log);
        Host.Frame(Frame);
        // A touch from an object not tagged Player leaves the log in place.
        Assert.Contains(log, Host.objects);
        Host.Touch(Obj("player", "Player"), log);
        Host.Frame(Frame);
        // A touch from the player destroys it at the frame's end.
        Assert.DoesNotContain(log, Host.objects);
    }
}
