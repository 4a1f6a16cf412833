// Stand-ins for the game engine's drawing components. Nothing is drawn: each keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> mIds = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!mIds.TryGetValue(name, out int id))
            {
                mIds[name] = id = mIds.Count + 1;
            }
            return id;
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public Material()
        {
        }

        /// <summary>
        /// Copies only the name, texture scale and values set through SetColor or SetFloat; Unity's
        /// copy also carries the shader and its other properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            mainTextureScale = source.mainTextureScale;
            foreach (var pair in source.mValues)
            {
                mValues[pair.Key] = pair.Value;
            }
        }

        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        public void SetColor(string name, Color value) => mValues[name] = value;

        public void SetFloat(string name, float value) => mValues[name] = value;

        internal float GetFloat(string name) => mValues.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> mFloats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value) => mFloats[nameID] = value;

        public void Clear() => mFloats.Clear();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Each read gives back this same Material object; in Unity, the first read clones the
        /// shared material for this renderer.
        /// </summary>
        public Material material { get; set; } = new Material();
        internal MaterialPropertyBlock mProperties;

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            mProperties = new MaterialPropertyBlock();
            foreach (var pair in properties.mFloats)
            {
                mProperties.mFloats[pair.Key] = pair.Value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] mPositions = new Vector3[0];

        public Color startColor { get; set; }
        public Color endColor { get; set; }

        public int positionCount
        {
            get { return mPositions.Length; }
            set { System.Array.Resize(ref mPositions, value); }
        }

        public void SetPosition(int index, Vector3 position) => mPositions[index] = position;

        internal Vector3 GetPosition(int index) => mPositions[index];
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>
        /// Does nothing, since no particles exist here; Unity's Clear removes the particles already
        /// emitted.
        /// </summary>
        public void Clear()
        {
        }
    }

    /// <summary>
    /// Keeps its parameters, and plays the states the scene gives it: a state starts when its parameter is
    /// set on, runs its length at the animator's speed (0 holds it), frame by frame, and then sends its
    /// end event to the object. Deactivating the object resets the state, as the engine does.
    /// </summary>
    public class Animator : Behaviour
    {
        private sealed class State
        {
            public string parameter, endEvent;
            public float length;
        }

        internal readonly List<string> mTriggers = new List<string>();
        internal readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        private readonly List<State> mStates = new List<State>();
        private State mPlaying;
        private float mfTime;

        public float speed { get; set; } = 1f;

        /// <summary>The host's part: a state of the scene's animation controller.</summary>
        public void AddState(string parameter, float length, string endEvent)
        {
            mStates.Add(new State { parameter = parameter, length = length, endEvent = endEvent });
        }

        /// <summary>
        /// Only records the name: unlike Unity, where a trigger can fire a transition, it never
        /// starts a state; only SetBool does.
        /// </summary>
        public void SetTrigger(string name) => mTriggers.Add(name);

        public void SetBool(string name, bool value)
        {
            mValues[name] = value;
            State state = mStates.Find(s => s.parameter == name);
            if (value && state != null && state != mPlaying)
            {
                mPlaying = state;
                mfTime = 0f;
                Engine.Play(this);
            }
        }

        public void SetFloat(string name, float value) => mValues[name] = value;

        internal bool GetBool(string name) => mValues.TryGetValue(name, out object v) && (bool)v;

        // Runs a frame of the playing state; false once it has ended (and no other began) or was reset.
        internal bool Advance(float deltaTime)
        {
            if (!this || !gameObject.activeInHierarchy || mPlaying == null)
            {
                mPlaying = null;
                return false;
            }
            if (enabled)
            {
                mfTime += deltaTime * speed;
            }
            if (mfTime < mPlaying.length)
            {
                return true;
            }
            string endEvent = mPlaying.endEvent;
            mPlaying = null;
            gameObject.SendMessage(endEvent);
            return mPlaying != null;
        }
    }

    /// <summary>An orthographic camera: one world unit is one pixel, the world origin is the screen centre.</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Only the camera's position is used, so its rotation and projection have no effect,
        /// unlike Unity's camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z) + transform.position;
        }
    }
}
