// Stand-in for the Unity engine (UnityEngine): coroutines and the things a coroutine can wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits for this many seconds of game time (scaled by Time.timeScale).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerators run to completion before the outer one resumes).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<(IEnumerator it, int frame)> stack = new Stack<(IEnumerator, int)>();
        internal System.Func<bool> until;
        internal int waitFrame = -1;
        internal bool done;
    }

    /// <summary>A scene switch requested by LoadLevelAsync; done once the player has loaded the scene.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool isDone;
    }
}
