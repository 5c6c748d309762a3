// Plain stand-in for Unity's coroutine types; Moteur runs them each frame.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float secondes;
        public WaitForSeconds(float seconds) { secondes = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour proprietaire;
        internal string nom;
        internal bool finie;
        internal object attente;
        internal double reveil;
        internal int frameAvance;
        internal Coroutine enfant;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
