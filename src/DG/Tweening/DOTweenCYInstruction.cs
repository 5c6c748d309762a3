/*
 * Wraps a tween in Unity yield instructions, so a coroutine can pause until that tween reaches a
 * given state. Unity polls keepWaiting once per frame while the coroutine is suspended. Every
 * class here also stops waiting once the tween is no longer active, so a killed tween releases the
 * coroutine.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening.Plugins.Core.PathCore;
using Path = DG.Tweening.Plugins.Core.PathCore.Path;
using Component = UnityEngine.Component;

namespace DG.Tweening
{
    /// <summary>
    /// Common yield instructions
    /// </summary>
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting
            {
                // Waiting ends at completion or at deactivation, whichever comes first.
                get { return this.t.active && !this.t.IsComplete(); }
            }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting
            {
                // For a loop count of zero or more, the product is at most zero only when position
                // is zero or below. playedOnce stops a tween that has not yet started from ending
                // the wait at once.
                get { return this.t.active && !(this.t.playedOnce && this.t.position*(this.t.CompletedLoops() + 1) <= 0); }
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForKill(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting
            {
                get { return this.t.active; }
            }
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                this.t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                // An elapsedLoops of zero or less ends the wait on the first poll.
                get { return this.t.active && this.t.CompletedLoops() < this.elapsedLoops; }
            }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                this.t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                // The compared value is position times completed loops plus one. At position 0.5
                // with one loop done it is 0.5 * 2 = 1, so a target of 1 stops waiting there.
                get { return this.t.active && this.t.position*(this.t.CompletedLoops() + 1) < this.position; }
            }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForStart(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting
            {
                get { return this.t.active && !this.t.playedOnce; }
            }
        }
    }
}
