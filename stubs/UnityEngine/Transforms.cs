// Stand-in for Unity's Transform and RectTransform: the hierarchy in sibling order and the screen
// geometry the game's tap and marker arithmetic needs. Screen space has its origin at the bottom
// left; a position is the parent's position plus localPosition times the parent's scale. There is no
// rotation, and SetParent keeps the local values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent)
        {
            if (_parent != null) _parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.asset) Engine.roots.Add(gameObject);
        }

        internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
        }

        public Vector3 InverseTransformPoint(Vector3 position) { return Divide(position - this.position, lossyScale); }

        private static Vector3 Divide(Vector3 v, Vector3 scale)
        {
            return new Vector3(scale.x == 0 ? 0 : v.x / scale.x, scale.y == 0 ? 0 : v.y / scale.y, scale.z == 0 ? 0 : v.z / scale.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        // Anchors are taken as centred, so the rectangle is sizeDelta around the pivot.
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal void CopyFrom(RectTransform original)
        {
            localPosition = original.localPosition;
            localScale = original.localScale;
            sizeDelta = original.sizeDelta;
            anchorMin = original.anchorMin;
            anchorMax = original.anchorMax;
            pivot = original.pivot;
        }
    }
}
