// A stand-in for the Unity engine, written from what the game's scripts call: vectors, time, input,
// physics, animation and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        // Equal when closer than 1e-5.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var gap = target - current;
            var d = gap.magnitude;
            return d <= maxDistanceDelta || d == 0 ? target : current + gap * (maxDistanceDelta / d);
        }
    }

    public static class Time
    {
        // The frame's time times timeScale, set by the host each frame.
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    // Holds the axis values and the held buttons and keys that the host sets; Down and Up are true only
    // in the frame where the state changed.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly HashSet<string> before = new HashSet<string>();

        /// <summary>
        /// Gives 0 for an axis that was never set, where Unity throws for an axis that is not set
        /// up. It also returns the value unsmoothed, which Unity does only in GetAxisRaw.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && before.Contains(buttonName);
        /// <summary>
        /// Reads the key as the button of the same name, whereas Unity reads the keyboard key apart
        /// from the Input Manager's buttons.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    // A box around its object.
    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no size; box sizes belong to BoxCollider.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
        internal virtual Vector3 box => size;
    }

    public class CharacterController : Collider
    {
        public float height = 2;
        internal override Vector3 box => new Vector3(size.x, height, size.z);

        /// <summary>
        /// Moves by the full motion with no collision or sliding, unlike Unity's controller.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public static class Physics
    {
        // True when the ray meets an active collider's box within maxDistance; a box that holds the
        // ray's origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var dir = direction * (1 / direction.magnitude);
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())
                .Any(c => Hits(origin, dir, maxDistance, c.transform.position - c.box * 0.5f, c.transform.position + c.box * 0.5f));
        }

        static bool Hits(Vector3 origin, Vector3 dir, float maxDistance, Vector3 low, Vector3 high)
        {
            float near = 0, far = maxDistance;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= origin[i] >= low[i] && origin[i] <= high[i];
                if (dir[i] == 0)
                {
                    if (origin[i] < low[i] || origin[i] > high[i]) return false;
                    continue;
                }
                float a = (low[i] - origin[i]) / dir[i], b = (high[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return !inside && near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collision
    {
        public readonly Transform transform;
        public Collision(Transform transform) { this.transform = transform; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        /// <summary>
        /// Any name is stored here; Unity warns about and ignores a parameter its controller lacks.
        /// </summary>
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
    }

    public static class Application
    {
        // A folder that the host may set; by default the program's own folder.
        public static string dataPath = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);

        public static void Quit() => Host.quit = true;

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(Array.IndexOf(Host.sceneNames, name));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
