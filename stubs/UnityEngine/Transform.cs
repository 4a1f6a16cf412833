// Stand-in for the game engine's Transform: parent and ordered children, local and world position
// (through the parents' positions and scales, without rotation), scale and rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform mParent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// World rotation is just the local one here, ignoring parents, unlike Unity, which
        /// composes parent rotations.
        /// </summary>
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public int childCount => Children.Count;

        public Transform GetChild(int index) => Children[index];

        public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 local) => position + Vector3.Scale(lossyScale, local);

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, d = world - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        // Like the engine, a new parent keeps the world position; active state follows the new parent.
        public Transform parent
        {
            get { return mParent; }
            // Only world position is kept here; Unity's parent setter also keeps world rotation
            // and scale, adjusting the local values.
            set
            {
                bool wasActive = gameObject.activeInHierarchy;
                Vector3 world = position;
                SetParentQuiet(value);
                position = world;
                bool isActive = gameObject.activeInHierarchy;
                if (wasActive && !isActive)
                {
                    gameObject.RunDown(b => b.Disable(true));
                }
                else if (!wasActive && isActive)
                {
                    gameObject.RunDown(b => b.Enable());
                }
            }
        }

        internal void SetParentQuiet(Transform newParent)
        {
            mParent?.Children.Remove(this);
            mParent = newParent;
            mParent?.Children.Add(this);
        }

        internal void CopyPlacement(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localRotation = other.localRotation;
        }
    }
}
