// Stand-in for Unity's UnityEngine.UI auto layout: LayoutElement, LayoutGroup (Horizontal/Vertical),
// ContentSizeFitter and AspectRatioFitter. Plain version of Unity's layout pass, run in LateUpdate while enabled:
// a layout group places its active children one after the other from its top-left corner (padding, spacing),
// each sized along the axis to its LayoutElement.preferredWidth/Height (or its current size); a ContentSizeFitter
// with PreferredSize sizes its rect to its layout group's total; an AspectRatioFitter keeps width/height at
// aspectRatio. No flexible sizes, child alignment or force-expand.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;

        /// <summary>Size a layout group gives this element along x; negative = not set (its current width).</summary>
        public float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }

        /// <summary>
        /// Takes the first enabled LayoutElement with a set value, else the rect's current size;
        /// Unity's LayoutUtility combines every ILayoutElement on the object, Image and Text among
        /// them, and gives zero when none sets a size.
        /// </summary>
        internal static float Preferred(RectTransform rt, bool vertical)
        {
            foreach (var e in rt.GetComponents<LayoutElement>())
            {
                float p = vertical ? e.m_PreferredHeight : e.m_PreferredWidth;
                if (e.enabled && p >= 0f) return p;
            }
            return vertical ? rt.rect.height : rt.rect.width;
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }

        protected List<RectTransform> ActiveChildren()
        {
            var list = new List<RectTransform>();
            var rt = transform;
            for (int i = 0; i < rt.childCount; i++)
                if (rt.GetChild(i) is RectTransform child && child.gameObject.activeSelf) list.Add(child);
            return list;
        }

        /// <summary>Total size the group wants along x or y: padding plus its children as laid out.</summary>
        internal abstract float PreferredSize(bool vertical);

        protected virtual void LateUpdate() => SetLayout();

        protected abstract void SetLayout();

        // Unity's SetChildAlongAxis: child anchored to the left (x) or top (y) edge, at pos from it, of the given size.
        protected static void SetChildAlongAxis(RectTransform child, bool vertical, float pos, float size)
        {
            Vector2 min = child.anchorMin, max = child.anchorMax, ap = child.anchoredPosition;
            if (vertical)
            {
                child.anchorMin = new Vector2(min.x, 1f); child.anchorMax = new Vector2(max.x, 1f);
                child.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
                child.anchoredPosition = new Vector2(ap.x, -pos - size * (1f - child.pivot.y));
            }
            else
            {
                child.anchorMin = new Vector2(0f, min.y); child.anchorMax = new Vector2(0f, max.y);
                child.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size);
                child.anchoredPosition = new Vector2(pos + size * child.pivot.x, ap.y);
            }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }

        protected abstract bool IsVertical { get; }

        internal override float PreferredSize(bool vertical)
        {
            var children = ActiveChildren();
            float total = vertical ? m_Padding.top + m_Padding.bottom : m_Padding.left + m_Padding.right;
            float across = 0f;
            foreach (var child in children)
            {
                if (vertical == IsVertical) total += LayoutElement.Preferred(child, vertical);
                else across = Math.Max(across, LayoutElement.Preferred(child, vertical));
            }
            if (vertical == IsVertical) total += m_Spacing * Math.Max(0, children.Count - 1);
            return total + across;
        }

        /// <summary>
        /// Always resizes each child on both axes; Unity's groups resize children only where
        /// childControlWidth or childControlHeight is on, and otherwise leave their size alone.
        /// </summary>
        protected override void SetLayout()
        {
            bool v = IsVertical;
            float pos = v ? m_Padding.top : m_Padding.left;
            foreach (var child in ActiveChildren())
            {
                float size = LayoutElement.Preferred(child, v);
                SetChildAlongAxis(child, v, pos, size);
                SetChildAlongAxis(child, !v, v ? m_Padding.left : m_Padding.top, LayoutElement.Preferred(child, !v));
                pos += size + m_Spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool IsVertical => false;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool IsVertical => true;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        [SerializeField] FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get => m_HorizontalFit; set => m_HorizontalFit = value; }
        public FitMode verticalFit { get => m_VerticalFit; set => m_VerticalFit = value; }

        /// <summary>
        /// Acts only when a LayoutGroup sits on the same object; Unity's fitter reads the preferred
        /// size from any ILayoutElement there, so a lone Text or Image would size it too.
        /// </summary>
        protected virtual void LateUpdate()
        {
            var rt = transform as RectTransform;
            var group = GetComponent<LayoutGroup>();
            if (rt == null || group == null) return;
            if (m_HorizontalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, group.PreferredSize(false));
            if (m_VerticalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, group.PreferredSize(true));
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        [SerializeField] AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] float m_AspectRatio = 1f;

        public AspectMode aspectMode { get => m_AspectMode; set => m_AspectMode = value; }
        /// <summary>Width divided by height.</summary>
        public float aspectRatio { get => m_AspectRatio; set => m_AspectRatio = value; }

        protected virtual void LateUpdate()
        {
            var rt = transform as RectTransform;
            if (rt == null || m_AspectRatio <= 0f) return;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / m_AspectRatio);
                    break;
                case AspectMode.HeightControlsWidth:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * m_AspectRatio);
                    break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    if (!(rt.parent is RectTransform parent)) return;
                    Rect p = parent.rect;
                    float w = p.width, h = w / m_AspectRatio;
                    if ((h > p.height) == (m_AspectMode == AspectMode.FitInParent)) { h = p.height; w = h * m_AspectRatio; }
                    // Pins the anchors to the parent's centre with an explicit size; Unity
                    // stretches them to the parent's corners and sets sizeDelta, so the rect looks
                    // the same but its anchors differ.
                    rt.anchorMin = new Vector2(0.5f, 0.5f);
                    rt.anchorMax = new Vector2(0.5f, 0.5f);
                    rt.anchoredPosition = Vector2.zero;
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
                    break;
            }
        }
    }
}
