// A stand-in for the Unity engine: the host side, which lays out the scenes, runs the frame loop and
// sends the physics messages. The example and the tests drive the game's scripts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static double now;
        internal static int? nextScene;

        public static int scene;
        public static bool quit;
        // The scene names by build index, for Application.LoadLevel.
        public static string[] sceneNames = new string[0];
        // Lays out the objects of a scene by build index, as the engine would load its scene file.
        public static Action<int> layout = index => { };

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double until;
        }

        // Runs the coroutine up to its next yield; WaitForSeconds waits scaled game time.
        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext() || !c.owner.gameObject.activeInHierarchy) return;
            c.until = now + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
            coroutines.Add(c);
        }

        // One frame: Start before the first Update, then Update, coroutines and LateUpdate of each
        // enabled behaviour on an active object; then destroys, input state and a scene load take effect.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => Live(b) && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours) if (Live(b) && b.started) b.Call("Update");
            foreach (var c in coroutines.ToList()) if (coroutines.Contains(c) && now >= c.until) Step(c);
            foreach (var b in behaviours) if (Live(b) && b.started) b.Call("LateUpdate");

            foreach (var o in destroyed)
                if (o is GameObject g) objects.RemoveAll(x => x.Below(g));
                else if (o is Component c) c.gameObject.components.Remove(c);
            destroyed.Clear();
            coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject) || !c.owner.gameObject.components.Contains(c.owner));
            Input.before.Clear();
            Input.before.UnionWith(Input.held);
            if (nextScene is int index) Load(index);
        }

        static bool Live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        // Runs frames of 1/60 s for that long, or until the game quits.
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame(1 / 60f);
        }

        // Destroys the current scene's objects and lays out the scene of that build index.
        public static void Load(int index)
        {
            objects.Clear();
            coroutines.Clear();
            destroyed.Clear();
            nextScene = null;
            scene = index;
            layout(index);
        }

        // An empty scene 0 with no layout, time running, no input and the cursor free.
        public static void Reset()
        {
            layout = index => { };
            quit = false;
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.None;
            Input.axes.Clear();
            Input.held.Clear();
            Input.before.Clear();
            Load(0);
        }

        // Both bodies get the trigger message with the other's collider, as physics sends it.
        public static void Trigger(GameObject a, GameObject b, string message)
        {
            a.SendMessage(message, b.GetComponent<Collider>());
            b.SendMessage(message, a.GetComponent<Collider>());
        }

        public static void Touch(GameObject a, GameObject b)
        {
            a.SendMessage("OnCollisionEnter", new Collision(b.transform));
            b.SendMessage("OnCollisionEnter", new Collision(a.transform));
        }
    }
}
