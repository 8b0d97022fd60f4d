// Stand-in for the Unity engine API (not the engine): Transform, the parent/child hierarchy and local placement.
// No rendering: positions are plain values. Changing the parent keeps the local values (callers set them after).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // World position from the parents' positions and scales (rotation is ignored).
        public Vector3 position
        {
            get
            {
                Vector3 p = localPosition;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                {
                    Vector3 s = t.localScale, o = t.localPosition;
                    p = new Vector3(o.x + p.x * s.x, o.y + p.y * s.y, o.z + p.z * s.z);
                }
                return p;
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 o = parentTransform.position, s = parentTransform.lossyScale;
                localPosition = new Vector3(Div(value.x - o.x, s.x), Div(value.y - o.y, s.y), Div(value.z - o.z, s.z));
            }
        }

        Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own children.");
                    return;
                }
            }
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.owner.isAsset) MarkAsset(this);
            }
            Engine.RefreshTree(owner);
        }

        // Children put under a prefab become part of the prefab.
        static void MarkAsset(Transform t)
        {
            t.owner.isAsset = true;
            foreach (Transform c in t.children) MarkAsset(c);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Path of child names separated by '/'; inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
