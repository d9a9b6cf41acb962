// Plain stand-in for Unity's Transform: local position, rotation and scale composed through the
// parents (full TRS), the child list, Find by "a/b/c" path, and reparenting that keeps the world
// pose as Unity's `parent =` does. No matrices are cached; every world value is computed on read.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Whether Transform.Translate works in world or local axes.</summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    /// <summary>Position, rotation and scale of a GameObject, and its place in the hierarchy.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField]
        private Vector3 localPositionValue = Vector3.zero;
        [SerializeField]
        private Quaternion localRotationValue = Quaternion.identity;
        [SerializeField]
        private Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue); }
            set { localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue; }
            set { localRotationValue = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>World scale as the product of the local scales (rotation ignored, as Unity's approximation).</summary>
        internal Vector3 lossyScale
        {
            get { return parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
            return parentRef == null ? local : parentRef.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentRef == null ? p : parentRef.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotationValue) * (q - localPositionValue);
            return new Vector3(SafeDiv(v.x, localScaleValue.x), SafeDiv(v.y, localScaleValue.y), SafeDiv(v.z, localScaleValue.z));
        }

        private static float SafeDiv(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>Setting the parent keeps the world position, rotation and (approximately) scale.</summary>
        public Transform parent
        {
            get { return parentRef; }
            set { SetParentKeepWorld(value); }
        }

        internal void SetParentKeepWorld(Transform value)
        {
            if ((object)value == parentRef || isDestroyed)
            {
                return;
            }
            for (Transform t = value; t != null; t = t.parentRef)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            GameObject go = gameObjectRef;
            bool before = go.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (parentRef != null)
            {
                parentRef.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(go);
            }
            parentRef = value;
            if (value != null)
            {
                value.children.Add(this);
                if (go.isAsset != value.gameObjectRef.isAsset)
                {
                    SetAsset(this, value.gameObjectRef.isAsset);
                }
            }
            else if (!go.isAsset)
            {
                EngineLoop.roots.Add(go);
            }
            position = worldPos;
            rotation = worldRot;
            Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
            localScaleValue = new Vector3(SafeDiv(worldScale.x, parentScale.x), SafeDiv(worldScale.y, parentScale.y), SafeDiv(worldScale.z, parentScale.z));
            bool after = go.activeInHierarchy;
            if (before != after)
            {
                Lifecycle.SetHierarchyActive(go, after);
            }
        }

        private static void SetAsset(Transform t, bool asset)
        {
            t.gameObjectRef.isAsset = asset;
            foreach (Transform child in t.children)
            {
                SetAsset(child, asset);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>Finds a descendant by a "a/b/c" path, each step among direct children (inactive ones too).</summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                t = t.FindDirect(part, false);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        internal Transform FindDirect(string childName, bool activeOnly)
        {
            foreach (Transform child in children)
            {
                if (child.name == childName && !child.isDestroyed && (!activeOnly || child.gameObjectRef.activeFlag))
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// root is internal in this stub, and lossyScale is internal too, while Unity's Transform
        /// exposes both as public.
        /// </summary>
        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRef != null)
                {
                    t = t.parentRef;
                }
                return t;
            }
        }

        /// <summary>Enumerates the children by index, live, as Unity's enumerator does.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        /// <summary>Rotates by Euler angles in local space (z, then x, then y).</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotationValue = localRotationValue * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>Rotates about a world axis through a world point, moving and turning the object.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = (q * rotation).Normalized();
        }
    }
}
