// Stands in for Unity's Transform and RectTransform: the hierarchy; position is plainly parent position + localPosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (p is not null) Engine.Mark(go, p.go.ddol);
            Engine.Refresh(go);
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Rotation and scale are ignored here, unlike Unity, which applies them in both methods.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + p;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        /// <summary>Child by name or "a/b" path, inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var seg in path.Split('/'))
            {
                t = t.children.Find(c => c.name == seg);
                if (t is null) return null;
            }
            return t;
        }

        List<Transform> Siblings => parentT?.children;
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;
        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s is null) return;
            s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>AddComponent&lt;RectTransform&gt; replaces the Transform, keeping hierarchy and values.</summary>
        internal void Swap(Transform n)
        {
            n.go = go; n.parentT = parentT; n.children = children;
            n.localPosition = localPosition; n.localRotation = localRotation; n.localScale = localScale;
            foreach (var c in children) c.parentT = n;
            if (parentT is not null) parentT.children[parentT.children.IndexOf(this)] = n;
            go.comps[0] = n;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
