// Stand-in for UnityEngine.Transform and RectTransform: a parent, children in order, local
// position, rotation and scale; the world position follows the parents' positions and scales.
// A RectTransform's anchoredPosition is its local x and y.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return parent_; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsLastSibling()
        {
            // A root stays where it is in this stub, while Unity moves it to the end of the
            // scene's root order.
            if (parent_ == null)
                return;
            parent_.children.Remove(this);
            parent_.children.Add(this);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// Only world position and scale are kept, and rotation takes no part in positions here;
        /// Unity's worldPositionStays also keeps the world rotation.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parent_ != null)
                parent_.children.Remove(this);
            else
                Engine.RemoveRoot(gameObject);
            parent_ = p;
            if (p != null)
                p.children.Add(this);
            else if (!gameObject.destroyed)
                Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!wasActive && gameObject.activeInHierarchy)
                Engine.AwakeTree(gameObject);
            else if (wasActive && !gameObject.activeInHierarchy)
                Engine.StopInactiveCoroutines();
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        public Vector3 localPosition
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

        public Vector3 lossyScale
        {
            get { return parent_ == null ? m_LocalScale : Vector3.Scale(parent_.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return parent_ == null ? m_LocalPosition : parent_.position + Vector3.Scale(parent_.lossyScale, m_LocalPosition); }
            set
            {
                if (parent_ == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 d = value - parent_.position;
                Vector3 s = parent_.lossyScale;
                m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
