// Plain stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), driven by Moteur.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _nom = "";
        internal bool detruit;

        public virtual string name { get { return _nom; } set { _nom = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.detruit; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNul = ReferenceEquals(a, null) || a.detruit;
            bool bNul = ReferenceEquals(b, null) || b.detruit;
            if (aNul || bNul) return aNul && bNul;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && detruit); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
        internal Object CopieSimple() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Moteur.Cloner(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Moteur.Cloner(original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Moteur.Detruire(obj, t); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> composants = new List<Component>();
        internal bool estPrefab;
        internal bool actifSoi = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string nom)
        {
            name = nom;
            AjouterComposant(typeof(Transform));
            Moteur.objets.Add(this);
        }

        public Transform transform { get { return (Transform)composants[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return actifSoi; } }

        public bool activeInHierarchy
        {
            get { return actifSoi && !detruit && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool DansScene { get { return !detruit && !transform.racine.gameObject.estPrefab; } }

        public void SetActive(bool valeur)
        {
            if (actifSoi == valeur) return;
            bool avant = activeInHierarchy;
            actifSoi = valeur;
            if (!DansScene || avant == activeInHierarchy) return;
            if (valeur) Moteur.Activer(this);
            else Moteur.Desactiver(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AjouterComposant(type);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            if (Moteur.enFrame) Moteur.Eveiller(c);
            return c;
        }

        internal Component AjouterComposant(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            composants.Add(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in composants) if (type.IsInstanceOfType(c) && !c.detruit) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform enfant in transform.enfants)
            {
                t = enfant.gameObject.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string nom)
        {
            // Compares the whole argument with the name, so "Parent/Child" only matches an object
            // named exactly that, while Unity's GameObject.Find walks the hierarchy when the name
            // contains '/'.
            foreach (GameObject g in Moteur.objets) if (g.DansScene && g.activeInHierarchy && g.name == nom) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string t)
        {
            // A tag no object carries, defined or not, gives null in this stub, while Unity throws
            // for a tag that is not defined.
            foreach (GameObject g in Moteur.objets) if (g.DansScene && g.activeInHierarchy && g.tag == t) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool eveille;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _active = true;
        internal bool activeAppelee;

        public bool enabled
        {
            get { return _active; }
            set
            {
                if (_active == value) return;
                _active = value;
                if (!eveille || !go.DansScene || !go.activeInHierarchy) return;
                if (value) Moteur.AppelerOnEnable(this);
                else Moteur.AppelerOnDisable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool demarre;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Moteur.LancerCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methode) { return StartCoroutine(methode, null); }

        public Coroutine StartCoroutine(string methode, object argument)
        {
            MethodInfo m = Moteur.Methode(GetType(), methode);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            return Moteur.LancerCoroutine(this, (IEnumerator)Moteur.Appeler(m, this, args), methode);
        }

        public void StopCoroutine(string methode)
        {
            foreach (Coroutine c in coroutines) if (c.nom == methode) c.finie = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.finie = true;
        }

        /// <summary>
        /// Does nothing in this stub; Unity's CancelInvoke cancels every Invoke pending on this
        /// MonoBehaviour.
        /// </summary>
        public void CancelInvoke() { }
    }
}
