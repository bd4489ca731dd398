// Plain stand-in for the Unity engine (UnityEngine): Transform (parent, children, local and world placement) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_Position, m_Scale = Vector3.one;
        internal Quaternion m_Rotation = Quaternion.identity;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_Scale = p == null ? scale : new Vector3(Div(scale.x, p.lossyScale.x), Div(scale.y, p.lossyScale.y), Div(scale.z, p.lossyScale.z));
            }
            Engine.RefreshActive(m_GameObject);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 localPosition { get { return m_Position; } set { m_Position = value; } }
        public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }
        public Vector3 position
        {
            get { return m_Parent == null ? m_Position : m_Parent.TransformPoint(m_Position); }
            set { m_Position = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_Rotation : m_Parent.rotation * m_Rotation; }
            set { m_Rotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_Position + m_Rotation * Vector3.Scale(m_Scale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(m_Rotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_Position);
            return new Vector3(Div(v.x, m_Scale.x), Div(v.y, m_Scale.y), Div(v.z, m_Scale.z));
        }
        public void Rotate(Vector3 eulers) { m_Rotation = m_Rotation * Quaternion.Euler(eulers); }

        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_Children.Find(c => Alive(c) && c.m_GameObject.m_Name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// A root gives 0 here, and SetSiblingIndex leaves a root in place, unlike Unity, which
        /// orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal virtual void CopyFrom(Transform t) { m_Position = t.m_Position; m_Rotation = t.m_Rotation; m_Scale = t.m_Scale; }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Maps straight onto localPosition x and y and ignores anchors and pivot. In Unity it is
        /// measured from the anchor reference point, so the two agree only when the anchors sit at
        /// the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_Position.x, m_Position.y); }
            set { m_Position = new Vector3(value.x, value.y, m_Position.z); }
        }
        /// <summary>
        /// Size is sizeDelta alone. Unity adds the parent's size times (anchorMax - anchorMin), so
        /// stretched anchors give a different rect there.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // Writes the size straight into sizeDelta. Unity first subtracts the anchor-stretched
            // share of the parent's size, so the results differ when the anchors are apart.
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool h = edge == Edge.Left || edge == Edge.Right, far = edge == Edge.Right || edge == Edge.Top;
            int i = h ? 0 : 1;
            float p = h ? pivot.x : pivot.y;
            float pos = far ? -inset - size * (1 - p) : inset + size * p;
            Vector2 amin = anchorMin, amax = anchorMax, sd = sizeDelta, ap = anchoredPosition;
            if (i == 0) { amin.x = amax.x = far ? 1 : 0; sd.x = size; ap.x = pos; }
            else { amin.y = amax.y = far ? 1 : 0; sd.y = size; ap.y = pos; }
            anchorMin = amin; anchorMax = amax; sizeDelta = sd; anchoredPosition = ap;
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            var r = t as RectTransform;
            if (r == null) return;
            anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
        }
    }
}
