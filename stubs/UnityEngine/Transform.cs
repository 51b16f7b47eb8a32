// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine); only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] float m_LocalAngle;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        /// <summary>
        /// The parent's rotation and scale are ignored and only its position is added, unlike
        /// Unity, where the local position is first rotated and scaled by the parent.
        /// </summary>
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        // Rotation is about z only: an angle in degrees, the parent's added.
        float angle => m_Parent == null ? m_LocalAngle : m_Parent.angle + m_LocalAngle;
        public Quaternion rotation => Quaternion.AboutZ(angle);
        public Vector3 eulerAngles
        {
            get { var a = angle % 360f; return new Vector3(0, 0, a < 0 ? a + 360f : a); }
            set => m_LocalAngle = m_Parent == null ? value.z : value.z - m_Parent.angle;
        }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        // Both in the object's own axes, as the engine does by default.
        public void Rotate(Vector3 eulers) => m_LocalAngle += eulers.z;
        public void Translate(Vector3 v)
        {
            double r = angle * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            position += new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        internal Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public void SetAsFirstSibling()
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(0, this);
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent || m_GameObject.m_Destroyed) return;
            if (p != null && p.IsChildOf(this)) return;
            var go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position; float wa = angle;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) { p.m_Children.Add(this); EngineHost.SetOwner(go, p.m_GameObject.m_Owner); }
            else EngineHost.MoveToRootEnd(go);
            // Only position and angle are kept, and the local scale stays as it was, unlike Unity,
            // which also adjusts the local scale to keep the world scale.
            if (worldPositionStays) { position = wp; m_LocalAngle += wa - angle; }
            bool isActive = go.activeInHierarchy;
            if (wasActive && !isActive) EngineHost.Deactivate(go);
            else if (!wasActive && isActive) EngineHost.Activate(go);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        // Centred pivot; the size is the size delta (no stretching anchors).
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }
}
