// Stand-in for Unity's UnityEngine.UI.ScrollRect: a viewport over a larger content rect.
// Normalized positions follow Unity's formula over the content and viewport rects (positions summed from the
// content up to the viewport; scale and rotation are not modelled). A drag (from the host's pointer events) moves
// the content along the enabled axes; after it, inertia carries the velocity on, decelerating, in LateUpdate, and
// content larger than the view is kept inside it. Without a content rect the positions are only kept as values.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        // Set by the scene (or EnhancedScroller); not serialized, so no placeholder content stands outside the view.
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }

        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;

        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public float decelerationRate { get => m_DecelerationRate; set => m_DecelerationRate = value; }

        /// <summary>Content speed in units per second (set while dragging, decays afterwards).</summary>
        public Vector2 velocity { get; set; }

        Vector2 storedNormalized = new Vector2(0f, 1f); // used only while there is no content rect
        bool dragging;
        Vector2 pointerStart, contentStart, prevContentPosition;

        public float horizontalNormalizedPosition { get => GetNormalized(false); set => SetNormalized(value, false); }
        public float verticalNormalizedPosition { get => GetNormalized(true); set => SetNormalized(value, true); }

        RectTransform ViewRect => viewport != null ? viewport : transform as RectTransform;

        // Content and view bounds along one axis, in the view's local space: min and size of each.
        bool Bounds(bool vert, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            contentMin = contentSize = viewMin = viewSize = 0f;
            var view = ViewRect;
            if (content == null || view == null) return false;
            float offset = 0f;
            for (Transform t = content; t != null && t != view; t = t.parent)
                offset += vert ? t.localPosition.y : t.localPosition.x;
            Rect c = content.rect, v = view.rect;
            contentMin = offset + (vert ? c.y : c.x);
            contentSize = vert ? c.height : c.width;
            viewMin = vert ? v.y : v.x;
            viewSize = vert ? v.height : v.width;
            return true;
        }

        float GetNormalized(bool vert)
        {
            if (!Bounds(vert, out float contentMin, out float contentSize, out float viewMin, out float viewSize))
                return vert ? storedNormalized.y : storedNormalized.x;
            float hidden = contentSize - viewSize;
            if (hidden <= 0f) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / hidden;
        }

        void SetNormalized(float value, bool vert)
        {
            if (!Bounds(vert, out float contentMin, out float contentSize, out float viewMin, out float viewSize))
            {
                storedNormalized = vert ? new Vector2(storedNormalized.x, value) : new Vector2(value, storedNormalized.y);
                return;
            }
            float delta = viewMin - value * (contentSize - viewSize) - contentMin;
            if (Math.Abs(delta) < 0.01f) return;
            Vector3 p = content.localPosition;
            content.localPosition = vert ? new Vector3(p.x, p.y + delta, p.z) : new Vector3(p.x + delta, p.y, p.z);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            dragging = true;
            velocity = Vector2.zero;
            pointerStart = eventData.position;
            contentStart = content.anchoredPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !IsActive() || content == null) return;
            Vector2 target = contentStart + (eventData.position - pointerStart);
            Vector2 now = content.anchoredPosition;
            content.anchoredPosition = new Vector2(m_Horizontal ? target.x : now.x, m_Vertical ? target.y : now.y);
        }

        public virtual void OnEndDrag(PointerEventData eventData) => dragging = false;

        protected virtual void LateUpdate()
        {
            if (content == null) return;
            float dt = Time.deltaTime;
            Vector2 position = content.anchoredPosition;
            if (dragging)
            {
                if (m_Inertia && dt > 0f)
                {
                    Vector2 v = (position - prevContentPosition) * (1f / dt);
                    float k = Math.Min(1f, dt * 10f);
                    velocity = new Vector2(velocity.x + (v.x - velocity.x) * k, velocity.y + (v.y - velocity.y) * k);
                }
            }
            else if (velocity.x != 0f || velocity.y != 0f)
            {
                if (!m_Inertia) velocity = Vector2.zero;
                else
                {
                    float decay = MathF.Pow(m_DecelerationRate, dt);
                    float vx = m_Horizontal && Math.Abs(velocity.x * decay) >= 1f ? velocity.x * decay : 0f;
                    float vy = m_Vertical && Math.Abs(velocity.y * decay) >= 1f ? velocity.y * decay : 0f;
                    velocity = new Vector2(vx, vy);
                    content.anchoredPosition = position + velocity * dt;
                    KeepInside(false);
                    KeepInside(true);
                }
            }
            prevContentPosition = content.anchoredPosition;
        }

        // Content larger than the view may not leave it: clamps the normalized position to 0..1 and stops that axis.
        void KeepInside(bool vert)
        {
            if (!Bounds(vert, out float contentMin, out float contentSize, out float viewMin, out float viewSize)) return;
            if (contentSize <= viewSize) return;
            float n = GetNormalized(vert);
            if (n >= 0f && n <= 1f) return;
            SetNormalized(Math.Clamp(n, 0f, 1f), vert);
            velocity = vert ? new Vector2(velocity.x, 0f) : new Vector2(0f, velocity.y);
        }
    }
}
