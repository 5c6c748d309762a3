// Plain stand-in for the Unity host: the scene, engine messages, coroutines, frames, destroys and clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;

namespace UnityEngine
{
    public static partial class Moteur
    {
        internal static List<GameObject> objets = new List<GameObject>();
        internal static bool enFrame;
        internal static double temps;
        internal static int frame;
        private static List<KeyValuePair<Object, double>> aDetruire = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, MethodInfo> methodes = new Dictionary<string, MethodInfo>();

        public static string sceneChargee;
        public static readonly List<string> journal = new List<string>();

        public static void Reinitialiser()
        {
            foreach (GameObject g in objets)
            {
                g.detruit = true;
                foreach (Component c in g.composants) c.detruit = true;
            }
            objets = new List<GameObject>();
            aDetruire = new List<KeyValuePair<Object, double>>();
            temps = 0;
            frame = 0;
            sceneChargee = null;
            journal.Clear();
            Input.Reinitialiser();
            Physics.contacts.Clear();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            RenderSettings.fog = false;
            RenderSettings.fogDensity = 0f;
            QualitySettings.niveau = QualitySettings.noms.Length - 1;
            Screen.resolutionChoisie = Screen.resolutions[Screen.resolutions.Length - 1];
            Screen.fullScreen = true;
            AudioSource.sonsJoues.Clear();
            DG.Tweening.Tween.tous.Clear();
        }

        /// <summary>An asset outside the scene: never found nor run, only instantiated.</summary>
        public static GameObject Prefab(string nom)
        {
            GameObject g = new GameObject(nom);
            g.estPrefab = true;
            return g;
        }

        public static float Temps { get { return (float)temps; } }

        public static void Frame(float dt = 0.02f)
        {
            Time.deltaTime = dt;
            temps += dt;
            frame++;
            enFrame = true;
            try
            {
                foreach (GameObject g in objets.ToArray())
                    if (g.DansScene && g.activeInHierarchy)
                        foreach (Component c in g.composants.ToArray()) Eveiller(c);
                LancerStarts();
                // FixedUpdate runs exactly once per Frame call, with Time.deltaTime set to the
                // frame's dt. Unity instead runs FixedUpdate zero or more times per frame on its
                // fixed timestep, and there Time.deltaTime reads as the fixed step. No LateUpdate
                // is sent after Update either, unlike Unity.
                foreach (MonoBehaviour mb in Comportements()) if (Vivant(mb)) Envoyer(mb, "FixedUpdate", null);
                Physics.Pas(dt);
                foreach (NavMeshAgent a in Composants<NavMeshAgent>()) a.Avancer(dt);
                LancerStarts();
                foreach (MonoBehaviour mb in Comportements()) if (Vivant(mb)) Envoyer(mb, "Update", null);
                AvancerCoroutines();
                DG.Tweening.Tween.AvancerTous(dt);
                TraiterDestructions();
            }
            finally
            {
                enFrame = false;
                Input.FinFrame();
            }
        }

        /// <summary>Steps frames of dt until the given seconds have passed.</summary>
        public static void Attendre(float secondes, float dt = 0.1f)
        {
            for (float t = 0; t < secondes - 1e-4f; t += dt) Frame(dt);
        }

        /// <summary>An animation event, or a scene's UI handler: calls the method on every script of the object that has it.</summary>
        public static void Evenement(GameObject g, string methode, object argument = null)
        {
            bool avant = enFrame;
            enFrame = true;
            try
            {
                foreach (Component c in g.composants.ToArray()) if (c is MonoBehaviour mb) Envoyer(mb, methode, argument);
            }
            finally { enFrame = avant; }
        }

        internal static List<T> Composants<T>() where T : Component
        {
            List<T> liste = new List<T>();
            foreach (GameObject g in objets.ToArray())
                if (g.DansScene && g.activeInHierarchy)
                    foreach (Component c in g.composants) if (c is T t && !c.detruit) liste.Add(t);
            return liste;
        }

        private static List<MonoBehaviour> Comportements()
        {
            List<MonoBehaviour> liste = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in Composants<MonoBehaviour>()) if (mb.eveille && mb.enabled) liste.Add(mb);
            return liste;
        }

        private static bool Vivant(MonoBehaviour mb)
        {
            return mb.demarre && !mb.detruit && mb.enabled && mb.go.DansScene && mb.go.activeInHierarchy;
        }

        private static void LancerStarts()
        {
            bool encore = true;
            while (encore)
            {
                encore = false;
                foreach (MonoBehaviour mb in Comportements())
                {
                    if (mb.demarre || mb.detruit || !mb.enabled || !mb.go.activeInHierarchy) continue;
                    mb.demarre = true;
                    encore = true;
                    Envoyer(mb, "Start", null);
                }
            }
        }

        internal static void Eveiller(Component c)
        {
            if (c.eveille || c.detruit || !c.go.DansScene || !c.go.activeInHierarchy) return;
            c.eveille = true;
            if (c is MonoBehaviour mb) Envoyer(mb, "Awake", null);
            if (c is Behaviour b && b.enabled && !b.activeAppelee && c.go.activeInHierarchy) AppelerOnEnable(b);
        }

        internal static void AppelerOnEnable(Behaviour b)
        {
            b.activeAppelee = true;
            if (b is MonoBehaviour mb) Envoyer(mb, "OnEnable", null);
        }

        internal static void AppelerOnDisable(Behaviour b)
        {
            b.activeAppelee = false;
            if (b is MonoBehaviour mb) Envoyer(mb, "OnDisable", null);
        }

        internal static void Activer(GameObject g)
        {
            if (!g.actifSoi || g.detruit) return;
            foreach (Component c in g.composants.ToArray())
            {
                if (!c.eveille) Eveiller(c);
                else if (c is Behaviour b && b.enabled && !b.activeAppelee) AppelerOnEnable(b);
            }
            foreach (Transform t in g.transform.enfants.ToArray()) Activer(t.gameObject);
        }

        internal static void Desactiver(GameObject g)
        {
            foreach (Component c in g.composants.ToArray())
            {
                if (c is Behaviour b && b.activeAppelee) AppelerOnDisable(b);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform t in g.transform.enfants.ToArray()) if (t.gameObject.actifSoi) Desactiver(t.gameObject);
        }

        internal static MethodInfo Methode(Type type, string nom)
        {
            string cle = type.FullName + ":" + nom;
            MethodInfo m;
            if (methodes.TryGetValue(cle, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (mi.Name == nom && mi.GetParameters().Length <= 1) { m = mi; break; }
            methodes[cle] = m;
            return m;
        }

        internal static object Appeler(MethodInfo m, object cible, object[] args)
        {
            try { return m.Invoke(cible, args); }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Envoyer(MonoBehaviour mb, string nom, object argument)
        {
            MethodInfo m = Methode(mb.GetType(), nom);
            if (m == null) return;
            object resultat = Appeler(m, mb, m.GetParameters().Length == 0 ? null : new[] { argument });
            if (resultat is IEnumerator routine) LancerCoroutine(mb, routine, null);
        }

        internal static Coroutine LancerCoroutine(MonoBehaviour mb, IEnumerator routine, string nom)
        {
            if (!mb.go.activeInHierarchy)
            {
                journal.Add("Coroutine '" + nom + "' couldn't be started because " + mb.name + " is inactive");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, proprietaire = mb, nom = nom };
            mb.coroutines.Add(c);
            Reprendre(c);
            return c;
        }

        private static void Reprendre(Coroutine c)
        {
            c.frameAvance = frame;
            c.enfant = null;
            c.attente = null;
            if (!c.routine.MoveNext()) { c.finie = true; return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds w) c.reveil = temps + w.secondes - 1e-4;
            else if (y is CustomYieldInstruction) { }
            else if (y is IEnumerator e) c.enfant = LancerCoroutine(c.proprietaire, e, null);
            else if (y is Coroutine co) c.enfant = co;
            c.attente = y;
        }

        private static bool Prete(Coroutine c)
        {
            if (c.attente is WaitForSeconds) return temps >= c.reveil;
            if (c.attente is CustomYieldInstruction ci) return !ci.keepWaiting;
            if (c.enfant != null) return c.enfant.finie;
            if (c.attente is IEnumerator || c.attente is Coroutine) return true;
            return frame > c.frameAvance;
        }

        private static void AvancerCoroutines()
        {
            foreach (MonoBehaviour mb in Composants<MonoBehaviour>())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (c.finie || mb.detruit || !mb.go.activeInHierarchy) continue;
                    if (Prete(c)) Reprendre(c);
                }
                mb.coroutines.RemoveAll(c => c.finie);
            }
        }

        internal static void Detruire(Object obj, float delai)
        {
            aDetruire.Add(new KeyValuePair<Object, double>(obj, temps + delai - 1e-4));
        }

        private static void TraiterDestructions()
        {
            bool encore = true;
            while (encore)
            {
                encore = false;
                foreach (KeyValuePair<Object, double> d in aDetruire.ToArray())
                {
                    if (d.Value > temps) continue;
                    aDetruire.Remove(d);
                    encore = true;
                    if (d.Key is GameObject g) DetruireObjet(g);
                    else if (d.Key is Component c) DetruireComposant(c);
                    else d.Key.detruit = true;
                }
            }
        }

        private static void DetruireComposant(Component c)
        {
            if (c.detruit) return;
            if (c is Behaviour b && b.activeAppelee) AppelerOnDisable(b);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.eveille) Envoyer(mb, "OnDestroy", null);
            }
            c.detruit = true;
            c.go.composants.Remove(c);
        }

        private static void DetruireObjet(GameObject g)
        {
            if (g.detruit) return;
            foreach (Transform t in g.transform.enfants.ToArray()) DetruireObjet(t.gameObject);
            foreach (Component c in g.composants.ToArray())
            {
                if (c is Transform) continue;
                DetruireComposant(c);
            }
            if (g.transform._parent != null) g.transform._parent.enfants.Remove(g.transform);
            g.transform.detruit = true;
            g.detruit = true;
            objets.Remove(g);
        }

        internal static Object Cloner(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is GameObject og ? og : (original as Component)?.go;
            if (source == null) return original.CopieSimple();
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = CopierHierarchie(source, null, copies);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position ?? source.transform.position;
            clone.transform.rotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Object, Object> paire in copies)
                if (paire.Key is Component c && !(c is Transform)) CopierChamps(c, (Component)paire.Value, copies);
            if (clone.actifSoi) Activer(clone);
            return copies[original];
        }

        private static GameObject CopierHierarchie(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject g = new GameObject(source.name);
            g.tag = source.tag;
            g.actifSoi = source.actifSoi;
            g.transform._parent = parent;
            if (parent != null) parent.enfants.Add(g.transform);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            copies[source] = g;
            copies[source.transform] = g.transform;
            foreach (Component c in source.composants)
                if (!(c is Transform)) copies[c] = g.AjouterComposant(c.GetType());
            foreach (Transform t in source.transform.enfants) CopierHierarchie(t.gameObject, g.transform, copies);
            return g;
        }

        private static void CopierChamps(Component source, Component cible, Dictionary<Object, Object> copies)
        {
            if (source is Behaviour b) ((Behaviour)cible).enabled = b.enabled;
            Assembly moteur = typeof(Moteur).Assembly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool duMoteur = t.Assembly == moteur;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // For script types outside this assembly, only public fields are copied. A
                    // private [SerializeField] field therefore keeps its default in the clone,
                    // where Unity's Instantiate copies it. Public fields that Unity does not
                    // serialize, such as [NonSerialized] ones, are copied here too. A dictionary
                    // field is not an IList, so Recopier returns the same reference and the clone
                    // shares it with the source; Unity leaves such a field unset in the clone.
                    if (f.IsInitOnly || (!duMoteur && !f.IsPublic)) continue;
                    f.SetValue(cible, Recopier(f.GetValue(source), copies));
                }
            }
        }

        private static object Recopier(object valeur, Dictionary<Object, Object> copies)
        {
            if (valeur is Object o) return copies.TryGetValue(o, out Object c) ? c : o;
            if (valeur is Array tableau)
            {
                Array copie = (Array)tableau.Clone();
                for (int i = 0; i < copie.Length; i++) copie.SetValue(Recopier(copie.GetValue(i), copies), i);
                return copie;
            }
            if (valeur is IList liste && valeur.GetType().IsGenericType)
            {
                IList copie = (IList)Activator.CreateInstance(valeur.GetType());
                foreach (object e in liste) copie.Add(Recopier(e, copies));
                return copie;
            }
            return valeur;
        }
    }
}
