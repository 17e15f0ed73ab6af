// Stand-in for Unity's UnityEngine.UI.Image and RawImage: a sprite (or texture) shown in the UI, with its fill
// amount and draw type kept as values.
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] protected Sprite m_Sprite;
        [SerializeField] protected Type m_Type = Type.Simple;
        [SerializeField] protected float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }

        /// <summary>Shown part of a Filled image, clamped to 0..1 as in Unity.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Math.Clamp(value, 0f, 1f); }
    }

    public class RawImage : MaskableGraphic
    {
        // Not a serialized field: a scene without one shows no texture (no placeholder).
        public Texture texture { get; set; }
    }
}
