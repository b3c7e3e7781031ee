// Stand-in for the engine's components and services that the scripts touch (AudioSource, Light,
// Camera, Collider and Physics, MeshRenderer, Canvas, PlayerPrefs, Screen, Application, Debug):
// nothing is drawn or heard; sounds are recorded, PlayerPrefs kept in a plain text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>The names of the clips played, in order, for the host to show.</summary>
        public static List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1, pitch = 1;

        public void Play() => played.Add(clip?.name);
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => played.Add(oneShot?.name);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>Orthographic: orthographicSize world units from the middle of the screen to its top.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 8;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        internal float pixelsPerUnit => pixelHeight / (2 * orthographicSize);

        public Ray ScreenPointToRay(Vector3 point)
        {
            Quaternion r = transform.rotation;
            Vector3 offset = r * Vector3.right * (point.x - pixelWidth / 2f) + r * Vector3.up * (point.y - pixelHeight / 2f);
            return new Ray(transform.position + offset / pixelsPerUnit, r * Vector3.forward);
        }
    }

    /// <summary>A box of the given size about the object's position; every collider is a trigger.</summary>
    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;

        Vector3 Min => transform.position - size / 2;
        Vector3 Max => transform.position + size / 2;

        internal bool Overlaps(Collider o)
        {
            Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }

        // Slab test: the distance along the ray to the box, or null when the ray misses it.
        internal float? Hit(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            Vector3 min = Min, max = Max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ray.direction[i]) < 1e-6f)
                {
                    if (ray.origin[i] < min[i] || ray.origin[i] > max[i]) return null;
                    continue;
                }
                float t1 = (min[i] - ray.origin[i]) / ray.direction[i], t2 = (max[i] - ray.origin[i]) / ray.direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest collider that the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = Object.FindObjectsOfType<Collider>().Where(c => c.enabled)
                .Select(c => new RaycastHit { collider = c, distance = c.Hit(ray) ?? -1 })
                .Where(h => h.distance >= 0).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }
    }

    /// <summary>Kept as key=value lines in the file at path: PLAYERPREFS in the environment, else playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l[..l.LastIndexOf('=')], l => int.Parse(l[(l.LastIndexOf('=') + 1)..]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(path);
        }
    }

    public static class Screen
    {
        public static int width = 540, height = 960;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        // There is no browser: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("[browser] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }
}
