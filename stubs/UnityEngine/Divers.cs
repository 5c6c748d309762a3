// Plain stand-in for Unity's smaller engine classes: they hold what the scripts set, for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// Holds only the keys the scripts use, and its numbers differ from Unity's, where A is 97.
    /// </summary>
    public enum KeyCode { None, A, D, E, F, M, Q, S, X, Z, Alpha1, Alpha2, Escape, Space, Tab }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> tenues = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> enfoncees = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> relachees = new HashSet<KeyCode>();
        internal static readonly HashSet<int> clics = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode k) { return tenues.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return enfoncees.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return relachees.Contains(k); }
        public static bool GetMouseButtonDown(int bouton) { return clics.Contains(bouton); }
        public static float GetAxis(string nom) { return axes.TryGetValue(nom, out float v) ? v : 0f; }

        internal static void FinFrame()
        {
            enfoncees.Clear();
            relachees.Clear();
            clics.Clear();
        }

        internal static void Reinitialiser()
        {
            FinFrame();
            tenues.Clear();
            axes.Clear();
        }
    }

    public static partial class Moteur
    {
        public static void Appuyer(KeyCode k) { if (Input.tenues.Add(k)) Input.enfoncees.Add(k); }
        public static void Relacher(KeyCode k) { if (Input.tenues.Remove(k)) Input.relachees.Add(k); }

        /// <summary>Presses the key for one frame, then lets it go.</summary>
        public static void Taper(KeyCode k, float dt = 0.02f)
        {
            Appuyer(k);
            Frame(dt);
            Relacher(k);
        }

        /// <summary>Clicks a mouse button in the next frame.</summary>
        public static void Cliquer(int bouton) { Input.clics.Add(bouton); }
        public static void Axe(string nom, float valeur) { Input.axes[nom] = valeur; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) { Moteur.journal.Add(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log(message); }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 origine, Vector3 direction, Color couleur) { }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list, where Unity returns the display's supported modes.
        /// </summary>
        public static readonly Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };
        public static bool fullScreen = true;
        public static Resolution resolutionChoisie = resolutions[resolutions.Length - 1];

        public static void SetResolution(int largeur, int hauteur, bool pleinEcran)
        {
            resolutionChoisie = new Resolution { width = largeur, height = hauteur };
            fullScreen = pleinEcran;
        }
    }

    public static class QualitySettings
    {
        internal static readonly string[] noms = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        internal static int niveau = noms.Length - 1;

        public static int GetQualityLevel() { return niveau; }
        /// <summary>
        /// applyExpensiveChanges is ignored and only the index is stored.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { niveau = index; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity;
    }

    public static class JsonUtility
    {
        private static IEnumerable<FieldInfo> Champs(object obj)
        {
            for (Type t = obj.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        public static string ToJson(object obj)
        {
            Dictionary<string, object> valeurs = new Dictionary<string, object>();
            foreach (FieldInfo f in Champs(obj)) valeurs[f.Name] = f.GetValue(obj);
            return JsonSerializer.Serialize(valeurs);
        }

        public static void FromJsonOverwrite(string json, object obj)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                foreach (FieldInfo f in Champs(obj))
                    if (doc.RootElement.TryGetProperty(f.Name, out JsonElement e))
                        f.SetValue(obj, JsonSerializer.Deserialize(e.GetRawText(), f.FieldType));
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string etat;
        public readonly Dictionary<string, int> entiers = new Dictionary<string, int>();

        /// <summary>
        /// Only records the state name; unlike Unity, nothing is animated.
        /// </summary>
        public void Play(string nomEtat) { etat = nomEtat; }
        public void SetInteger(string nom, int valeur) { entiers[nom] = valeur; }
    }

    public class Animation : Behaviour
    {
        public int lectures;
        public bool Play() { lectures++; return true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> sonsJoues = new List<AudioClip>();
        public AudioClip clip;
        public bool isPlaying;
        public float pitch = 1f;
        public float volume = 1f;
        public int lectures;

        /// <summary>
        /// Only records the clip in sonsJoues; Unity creates a temporary object that plays the clip
        /// at that point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip son, Vector3 position) { sonsJoues.Add(son); }
        /// <summary>
        /// isPlaying never goes back to false here, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; lectures++; }
        public void PlayOneShot(AudioClip son) { PlayOneShot(son, 1f); }
        public void PlayOneShot(AudioClip son, float volumeScale) { sonsJoues.Add(son); lectures++; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
        }

        public struct MainModule
        {
            internal ParticleSystem ps;
            public int maxParticles { get { return ps.maxParticules; } set { ps.maxParticules = value; } }
        }

        public int maxParticules = 1000;
        public Particle[] particules = new Particle[0];
        public bool arrete;

        public MainModule main { get { return new MainModule { ps = this }; } }

        public int GetParticles(Particle[] tableau)
        {
            int n = Math.Min(tableau.Length, particules.Length);
            Array.Copy(particules, tableau, n);
            return n;
        }

        public void SetParticles(Particle[] tableau, int nombre)
        {
            particules = new Particle[nombre];
            Array.Copy(tableau, particules, nombre);
        }

        public void Stop() { arrete = true; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public readonly Dictionary<string, Color> couleurs = new Dictionary<string, Color>();
        public void SetColor(string nom, Color couleur) { couleurs[nom] = couleur; }
    }

    public class Renderer : Component
    {
        private Material _materiau;
        public Material material { get { return _materiau ?? (_materiau = new Material()); } set { _materiau = value; } }
    }

    public class SkinnedMeshRenderer : Renderer { }
    public class Light : Behaviour { }
    public class Canvas : Behaviour { }
    public class Sprite : Object { }
    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the scene; unlike Unity, nothing is unloaded or loaded, so the current
        /// objects stay.
        /// </summary>
        public static void LoadScene(string nom) { Moteur.sceneChargee = nom; }
        public static void LoadScene(int index) { Moteur.sceneChargee = index.ToString(); }
    }
}
