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

        public void Clear()
        {
        }
    }

    public class Animator : Behaviour
    {
        internal readonly List<string> mTriggers = new List<string>();
        internal readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => mTriggers.Add(name);

        public void SetBool(string name, bool value) => mValues[name] = value;

        public void SetFloat(string name, float value) => mValues[name] = value;

        internal bool GetBool(string name) => mValues.TryGetValue(name, out object v) && (bool)v;
    }

    /// <summary>An orthographic camera: one world unit is one pixel, the world origin is the screen centre.</summary>
    public sealed class Camera : Behaviour
    {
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
