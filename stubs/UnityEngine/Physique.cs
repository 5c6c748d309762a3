// Plain stand-in for Unity's physics: box bounds, raycasts, overlaps, trigger and collision messages, velocities.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 DemiTaille { get { return new Vector3(0.5f, 0.5f, 0.5f); } }

        /// <summary>
        /// Every shape is reduced to the world-aligned box around its rotated box, without scale,
        /// and raycasts, overlaps and contacts all use that box, where Unity tests the real capsule
        /// or oriented box.
        /// </summary>
        internal void Limites(out Vector3 min, out Vector3 max)
        {
            Quaternion r = transform.rotation;
            Vector3 c = transform.position + r * center;
            Vector3 e = DemiTaille;
            Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            Vector3 d = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - d;
            max = c + d;
        }

        internal bool Actif { get { return enabled && !detruit && go.DansScene && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 DemiTaille { get { return size * 0.5f; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 DemiTaille { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 DemiTaille { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }

        /// <summary>
        /// Moves the full vector through any collider and always returns None, while Unity's
        /// controller stops or slides at colliders and reports the touched sides.
        /// </summary>
        public CollisionFlags Move(Vector3 mouvement)
        {
            if (enabled) transform.position += mouvement;
            return CollisionFlags.None;
        }

        /// <summary>Moves along the ground only: the stand-in has no floor to fall to.</summary>
        public bool SimpleMove(Vector3 vitesse)
        {
            if (enabled) transform.position += new Vector3(vitesse.x, 0, vitesse.z) * Time.deltaTime;
            // Always true, where Unity returns whether the controller is grounded after the move.
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>Unity's default force mode over one physics step of 0.02 s, for a mass of 1.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * 0.02f;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in; Unity's RaycastHit also gives point, normal and
        /// distance.
        /// </summary>
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders()
        {
            List<Collider> liste = new List<Collider>();
            foreach (Collider c in Moteur.Composants<Collider>()) if (c.enabled) liste.Add(c);
            return liste;
        }

        public static bool Raycast(Vector3 origine, Vector3 direction, out RaycastHit hit, float distanceMax)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            float meilleure = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                c.Limites(out Vector3 min, out Vector3 max);
                if (Dedans(origine, min, max)) continue;
                float t = Intersection(origine, dir, min, max);
                if (t >= 0 && t <= distanceMax && t < meilleure)
                {
                    meilleure = t;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 centre, float rayon)
        {
            List<Collider> liste = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                c.Limites(out Vector3 min, out Vector3 max);
                Vector3 p = new Vector3(Mathf.Clamp(centre.x, min.x, max.x), Mathf.Clamp(centre.y, min.y, max.y), Mathf.Clamp(centre.z, min.z, max.z));
                if (Vector3.Distance(p, centre) <= rayon) liste.Add(c);
            }
            return liste.ToArray();
        }

        private static bool Dedans(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        private static float Intersection(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1f;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }

        private static bool Chevauchent(Collider a, Collider b)
        {
            a.Limites(out Vector3 amin, out Vector3 amax);
            b.Limites(out Vector3 bmin, out Vector3 bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        private static bool MemeCorps(GameObject a, GameObject b)
        {
            for (Transform t = a.transform; t != null; t = t._parent) if (t.gameObject == b) return true;
            for (Transform t = b.transform; t != null; t = t._parent) if (t.gameObject == a) return true;
            return false;
        }

        internal static void Pas(float dt)
        {
            // Only velocity moves a body: no gravity is added here, while Unity accelerates a
            // non-kinematic body that uses gravity by Physics.gravity.
            foreach (Rigidbody rb in Moteur.Composants<Rigidbody>())
                if (!rb.isKinematic) rb.transform.position += rb.velocity * dt;

            List<Collider> liste = Colliders();
            HashSet<(Collider, Collider)> maintenant = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < liste.Count; i++)
                for (int j = i + 1; j < liste.Count; j++)
                {
                    Collider a = liste[i], b = liste[j];
                    if (MemeCorps(a.gameObject, b.gameObject) || !Chevauchent(a, b)) continue;
                    bool declencheur = a.isTrigger || b.isTrigger;
                    if (!declencheur && a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    maintenant.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (declencheur)
                    {
                        Message(a.gameObject, "OnTriggerEnter", b);
                        Message(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Message(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Message(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            foreach ((Collider a, Collider b) in contacts)
            {
                // Only trigger pairs get an exit message, and no Stay message is ever sent; Unity
                // also sends OnCollisionExit and the Stay messages.
                if (maintenant.Contains((a, b)) || !(a.isTrigger || b.isTrigger) || !a.Actif || !b.Actif) continue;
                Message(a.gameObject, "OnTriggerExit", b);
                Message(b.gameObject, "OnTriggerExit", a);
            }
            contacts.Clear();
            // A collider switched off during the step keeps no contact: switched on again, it enters again.
            foreach ((Collider a, Collider b) in maintenant) if (a.Actif && b.Actif) contacts.Add((a, b));
        }

        private static void Message(GameObject g, string nom, object argument)
        {
            if (g.detruit || !g.activeInHierarchy) return;
            foreach (Component c in g.composants.ToArray())
                if (c is MonoBehaviour mb && mb.eveille && !mb.detruit) Moteur.Envoyer(mb, nom, argument);
        }
    }
}
