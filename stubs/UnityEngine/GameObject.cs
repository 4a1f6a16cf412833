// Stand-in for the game engine's GameObject: a named object holding components, active or not in its
// hierarchy, with Awake/OnEnable/OnDisable/OnDestroy run as the engine runs them and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        private bool mbActiveSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            mComponents.Add(t);
        }

        public Transform transform => (Transform)mComponents[0];

        public bool activeSelf => mbActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.mbActiveSelf)
                    {
                        return false;
                    }
                }
                return !mbDestroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (value == mbActiveSelf)
            {
                return;
            }
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            if (!value && parentActive)
            {
                RunDown(b => b.Disable(true));
            }
            mbActiveSelf = value;
            if (value && parentActive)
            {
                RunDown(b => b.Enable());
            }
        }

        // Runs the action on the behaviours of this object and the active children below it.
        internal void RunDown(Action<MonoBehaviour> action)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    action(b);
                }
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                if (child.gameObject.mbActiveSelf)
                {
                    child.gameObject.RunDown(action);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.Attach(this);
            mComponents.Add(component);
            if (component is MonoBehaviour b && activeInHierarchy)
            {
                b.Enable();
            }
            return component;
        }

        /// <summary>
        /// Unity refuses to destroy a Transform; this removes any component it is given, and taking
        /// out the Transform would leave mComponents[0], which the transform property reads,
        /// holding another component.
        /// </summary>
        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (activeInHierarchy)
                {
                    b.Disable();
                }
                b.RunDestroy();
            }
            mComponents.Remove(c);
            c.mbDestroyed = true;
        }

        internal void DestroyGameObject()
        {
            if (activeInHierarchy)
            {
                RunDown(b => b.Disable(true));
            }
            transform.SetParentQuiet(null);
            DestroyTree();
        }

        // Destroys this object and everything below it, after they have been disabled.
        private void DestroyTree()
        {
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in mComponents)
            {
                if (c is MonoBehaviour b)
                {
                    b.RunDestroy();
                }
                c.mbDestroyed = true;
            }
            mbDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(result, includeInactive);
            return result.ToArray();
        }

        private void Collect<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in mComponents)
            {
                if (c is T found)
                {
                    result.Add(found);
                }
            }
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Collect(result, includeInactive);
            }
        }

        /// <summary>Calls the named method on every behaviour of this object, as the engine does; an object
        /// not active in its hierarchy hears nothing.</summary>
        public void SendMessage(string methodName)
        {
            // Unity's SendMessage logs an error when no behaviour has the method; in this stub a
            // missing receiver is silently ignored.
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in mComponents.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    if (b.Call(methodName) is System.Collections.IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
        }

        internal GameObject CloneHierarchy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name);
            copy.mbActiveSelf = mbActiveSelf;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyPlacement(transform);
            copy.transform.SetParentQuiet(parent);
            foreach (Component c in mComponents)
            {
                if (c is Transform)
                {
                    continue;
                }
                var cc = (Component)c.ShallowCopy();
                cc.Attach(copy);
                if (cc is MonoBehaviour b)
                {
                    b.ResetEngineState();
                }
                copy.mComponents.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.Children)
            {
                child.gameObject.CloneHierarchy(copy.transform, map);
            }
            return copy;
        }

        // Runs Awake/OnEnable on a fresh copy once all its references point inside it.
        internal void ActivateCopy()
        {
            if (activeInHierarchy)
            {
                RunDown(b => b.Enable());
            }
        }
    }
}
