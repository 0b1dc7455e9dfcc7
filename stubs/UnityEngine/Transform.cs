// Part of the engine stand-in: Transform and RectTransform hierarchy and maths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        /// <summary>
        /// Moving, rotating, scaling or reparenting never sets hasChanged in this stub, unlike
        /// Unity, which sets it to true on any such change.
        /// </summary>
        public bool hasChanged { get; set; }

        public virtual Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? m_LocalRotation : parentValue.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? m_LocalScale : Scale(parentValue.lossyScale, m_LocalScale); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var before = EngineLoop.ActiveStates(this);
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
            }
            EngineLoop.ApplyActiveChanges(before);
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A root transform reports sibling index 0 here, and SetSiblingIndex ignores it, unlike
        /// Unity, where root transforms are ordered among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null) return;
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }


        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalRotation * Scale(m_LocalScale, point) + localPosition;
            return parentValue == null ? p : parentValue.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (parentValue == null ? point : parentValue.InverseTransformPoint(point)) - localPosition;
            p = Quaternion.Inverse(m_LocalRotation) * p;
            return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = m_LocalRotation * Scale(m_LocalScale, vector);
            return parentValue == null ? v : parentValue.TransformVector(v);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (parentValue == null ? vector : parentValue.InverseTransformVector(vector));
            return new Vector3(Divide(v.x, m_LocalScale.x), Divide(v.y, m_LocalScale.y), Divide(v.z, m_LocalScale.z));
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return parentValue == null ? local : parentValue.localToWorldMatrix * local;
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0) rotation = Quaternion.LookRotation(direction, worldUp);
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

        Rect ParentRect { get { return parentValue is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

        /// <summary>The point, in the parent's space, that anchoredPosition is measured from.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 a = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return new Vector2(p.x + a.x * p.width, p.y + a.y * p.height);
            }
        }

        bool IsRootCanvas { get { Canvas canvas = GetComponent<Canvas>(); return canvas != null && canvas.isRootCanvas; } }

        /// <summary>A root Canvas is driven to fill the screen, so its children's world units are screen pixels.</summary>
        public override Vector3 localPosition
        {
            get
            {
                if (IsRootCanvas) return new Vector3(Screen.width * m_Pivot.x, Screen.height * m_Pivot.y, m_LocalPosition.z);
                Vector2 p = AnchorReference + m_AnchoredPosition;
                return new Vector3(p.x, p.y, m_LocalPosition.z);
            }
            set
            {
                m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
                m_LocalPosition.z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size;
                if (IsRootCanvas) size = new Vector2(Screen.width, Screen.height);
                else
                {
                    Rect p = ParentRect;
                    size = new Vector2(p.width * (m_AnchorMax.x - m_AnchorMin.x), p.height * (m_AnchorMax.y - m_AnchorMin.y)) + m_SizeDelta;
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect p = ParentRect;
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - p.width * (m_AnchorMax.x - m_AnchorMin.x);
            else m_SizeDelta.y = size - p.height * (m_AnchorMax.y - m_AnchorMin.y);
        }
    }
}
