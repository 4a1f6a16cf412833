// Stand-ins for the game engine's Component, Behaviour and MonoBehaviour: the scripts' base classes,
// with the lifecycle messages and coroutines run by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject mGameObject;

        internal void Attach(GameObject owner)
        {
            mGameObject = owner;
        }

        public GameObject gameObject => mGameObject;

        public Transform transform => mGameObject.transform;

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>() => mGameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => mGameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => mGameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        private bool mbEnabled = true;

        public virtual bool enabled
        {
            get { return mbEnabled; }
            set
            {
                if (mbEnabled == value)
                {
                    return;
                }
                mbEnabled = value;
                if (this is MonoBehaviour b && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        b.Enable();
                    }
                    else
                    {
                        b.Disable();
                    }
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> mRoutines = new Stack<IEnumerator>();
        internal MonoBehaviour mOwner;
        internal object mWait;
        internal int mResumeFrame;
        internal float mResumeTime;
        internal bool mbDone;
    }

    public class MonoBehaviour : Behaviour
    {
        private bool mbAwake;
        private bool mbRunning;
        internal bool mbStarted;
        internal List<Coroutine> mCoroutines = new List<Coroutine>();

        internal void ResetEngineState()
        {
            mbAwake = mbRunning = mbStarted = false;
            mCoroutines = new List<Coroutine>();
        }

        internal bool IsLive => mbAwake && !mbDestroyed && enabled && gameObject.activeInHierarchy;

        internal void Enable()
        {
            if (!mbAwake)
            {
                mbAwake = true;
                Engine.Register(this);
                Call("Awake");
            }
            if (enabled && !mbRunning && !mbDestroyed && gameObject.activeInHierarchy)
            {
                mbRunning = true;
                Call("OnEnable");
            }
        }

        internal void Disable(bool deactivating = false)
        {
            if (mbRunning)
            {
                mbRunning = false;
                Call("OnDisable");
            }
            if (deactivating)
            {
                StopAllCoroutines();
            }
        }

        internal void RunDestroy()
        {
            StopAllCoroutines();
            if (mbAwake)
            {
                Call("OnDestroy");
            }
            Engine.Unregister(this);
        }

        internal object Call(string method)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        return m.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike Unity, which logs an error and starts nothing when the object is inactive, this
        /// stub starts and runs the routine on any behaviour, active or not.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { mOwner = this };
            co.mRoutines.Push(routine);
            mCoroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in mCoroutines)
            {
                co.mbDone = true;
            }
            mCoroutines.Clear();
        }
    }
}
