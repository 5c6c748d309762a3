// Small working replacement for DOTween: the DOMove and DORotate tweens and the tween state the scripts read.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal static readonly List<Tween> tous = new List<Tween>();

        internal float duree;
        internal int boucles = 1;
        internal int bouclesFinies;
        internal float ecoule;
        internal bool demarre;
        internal bool enPause;
        internal bool complet;
        internal UnityEngine.Object cible;
        internal Action capturer;
        internal Action<float> appliquer;

        public bool active { get; internal set; }
        public bool playedOnce { get; internal set; }
        /// <summary>Time in seconds within the current loop.</summary>
        public float position { get { return ecoule; } }

        internal Tween() { active = true; tous.Add(this); }

        internal static void AvancerTous(float dt)
        {
            foreach (Tween t in tous.ToArray()) if (t.active && !t.enPause) t.Avancer(dt);
        }

        private void Avancer(float dt)
        {
            if (!cible) { Tuer(); return; }
            if (!demarre)
            {
                demarre = true;
                playedOnce = true;
                capturer();
            }
            ecoule += dt;
            while (!complet && ecoule >= duree)
            {
                bouclesFinies++;
                if (boucles != -1 && bouclesFinies >= boucles) { complet = true; ecoule = duree; }
                else if (duree > 0f) ecoule -= duree;
                else break;
            }
            // Progress is applied linearly, while DOTween eases with OutQuad by default.
            appliquer(duree > 0f ? ecoule / duree : 1f);
            if (complet) Tuer();
        }

        internal void Tuer()
        {
            active = false;
            tous.Remove(this);
        }

        internal void Rembobiner()
        {
            ecoule = 0f;
            bouclesFinies = 0;
            complet = false;
            enPause = true;
            if (demarre) appliquer(0f);
        }
    }

    public abstract class Tweener : Tween { }

    public static class TweenExtensions
    {
        public static bool IsComplete(this Tween t) { return t.complet; }
        public static int CompletedLoops(this Tween t) { return t.bouclesFinies; }
        public static void Kill(this Tween t, bool complete = false) { if (complete && t.active) t.appliquer(1f); t.Tuer(); }
        public static void Rewind(this Tween t, bool includeDelay = true) { t.Rembobiner(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.boucles = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = new TweenerCore<Vector3, Vector3, VectorOptions> { cible = target, duree = duration };
            Vector3 depart = Vector3.zero;
            t.capturer = () => depart = target.position;
            t.appliquer = k => target.position = Vector3.LerpUnclamped(depart, endValue, k);
            return t;
        }

        /// <summary>
        /// mode is ignored: every rotation slerps to Quaternion.Euler(endValue), while DOTween
        /// follows the other RotateMode values.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = new TweenerCore<Quaternion, Vector3, QuaternionOptions> { cible = target, duree = duration };
            Quaternion depart = Quaternion.identity, arrivee = Quaternion.Euler(endValue);
            t.capturer = () => depart = target.rotation;
            t.appliquer = k => target.rotation = Quaternion.Slerp(depart, arrivee, k);
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path { }
}
