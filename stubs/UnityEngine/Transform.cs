// Plain stand-in for Unity's Transform: position and rotation through the parent chain (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform _parent;
        internal readonly List<Transform> enfants = new List<Transform>();

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        internal Transform racine { get { return _parent == null ? this : _parent.racine; } }
        public int childCount { get { return enfants.Count; } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }

        public void Rotate(Vector3 euler, Space espace)
        {
            if (espace == Space.Self) localRotation = localRotation * Quaternion.Euler(euler);
            else rotation = Quaternion.Euler(euler) * rotation;
        }

        public void LookAt(Vector3 cible) { rotation = Quaternion.LookRotation(cible - position, Vector3.up); }
        public void LookAt(Transform cible) { LookAt(cible.position); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool actifAvant = go.activeInHierarchy && go.DansScene;
            if (_parent != null) _parent.enfants.Remove(this);
            _parent = p;
            if (p != null) p.enfants.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            bool actifApres = go.activeInHierarchy && go.DansScene;
            if (actifApres && !actifAvant) Moteur.Activer(go);
            else if (actifAvant && !actifApres) Moteur.Desactiver(go);
        }

        public Transform GetChild(int index) { return enfants[index]; }

        public Transform Find(string chemin)
        {
            Transform t = this;
            foreach (string nom in chemin.Split('/'))
            {
                Transform trouve = null;
                foreach (Transform e in t.enfants) if (!e.detruit && e.name == nom) { trouve = e; break; }
                if (trouve == null) return null;
                t = trouve;
            }
            return t;
        }
    }
}
