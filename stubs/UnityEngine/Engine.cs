// Stand-in for the game engine's player loop and clock: the host's part calls Engine.Step to run one
// frame (Start, Update, coroutines, animators, end of frame) and Engine.Reset to begin a fresh scene.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
        private static readonly List<Animator> mAnimators = new List<Animator>();
        private static bool mbInFrame;

        internal static void Register(MonoBehaviour b) => mBehaviours.Add(b);

        internal static void Unregister(MonoBehaviour b) => mBehaviours.Remove(b);

        internal static void Play(Animator animator)
        {
            if (!mAnimators.Contains(animator))
            {
                mAnimators.Add(animator);
            }
        }

        /// <summary>Forgets every behaviour and clears time, input and saved preferences.</summary>
        public static void Reset()
        {
            mBehaviours.Clear();
            mAnimators.Clear();
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.DeleteAll();
        }

        internal static List<MonoBehaviour> Live() => mBehaviours.FindAll(b => b.IsLive);

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            mbInFrame = true;
            var live = Live();
            foreach (MonoBehaviour b in live)
            {
                if (!b.mbStarted && b.IsLive)
                {
                    b.mbStarted = true;
                    if (b.Call("Start") is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            // Only Start and Update are called here; Unity's player loop also calls FixedUpdate
            // and LateUpdate on every live behaviour, and this loop never does.
            foreach (MonoBehaviour b in live)
            {
                if (b.mbStarted && b.IsLive)
                {
                    b.Call("Update");
                }
            }
            ResumeAll(false);
            foreach (Animator animator in mAnimators.ToArray())
            {
                if (!animator.Advance(deltaTime))
                {
                    mAnimators.Remove(animator);
                }
            }
            mbInFrame = false;
            ResumeAll(true);
            Input.EndFrame();
        }

        private static void ResumeAll(bool endOfFrame)
        {
            var all = new List<Coroutine>();
            foreach (MonoBehaviour b in mBehaviours.ToArray())
            {
                all.AddRange(b.mCoroutines);
            }
            foreach (Coroutine co in all)
            {
                if (!co.mbDone && Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.mWait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame && Time.frameCount >= co.mResumeFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= co.mResumeTime;
                case Coroutine inner:
                    return !endOfFrame && inner.mbDone;
                default:
                    return !endOfFrame && Time.frameCount >= co.mResumeFrame;
            }
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        internal static void Advance(Coroutine co)
        {
            while (co.mRoutines.Count > 0)
            {
                IEnumerator top = co.mRoutines.Peek();
                if (!top.MoveNext())
                {
                    co.mRoutines.Pop();
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    co.mRoutines.Push(nested);
                    continue;
                }
                co.mWait = wait;
                co.mResumeFrame = Time.frameCount + (wait is WaitForEndOfFrame && mbInFrame ? 0 : 1);
                if (wait is WaitForSeconds seconds)
                {
                    co.mResumeTime = Time.time + seconds.mSeconds;
                }
                return;
            }
            co.mbDone = true;
            co.mOwner.mCoroutines.Remove(co);
        }
    }

    public static class Application
    {
        /// <summary>Ends the program: every live behaviour hears OnApplicationQuit, as the engine sends it.</summary>
        public static void Quit()
        {
            // A Unity player shuts down after sending OnApplicationQuit; in this stub Quit only
            // sends the message and returns, so the program and its frames keep going.
            foreach (MonoBehaviour b in Engine.Live())
            {
                b.Call("OnApplicationQuit");
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Unity's realtimeSinceStartup is wall-clock time; in this stub it is the game clock,
        /// which moves only when Engine.Step runs.
        /// </summary>
        public static float realtimeSinceStartup => time;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
