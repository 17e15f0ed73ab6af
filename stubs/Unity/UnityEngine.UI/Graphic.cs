// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: the drawable UI base (colour, material, raycast
// target). Nothing is drawn here; the values are kept for the game and the host's `show`.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] protected bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        static Material s_DefaultMaterial;

        /// <summary>The shared material UI graphics use when none is set (Unity's default UI material).</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material { name = "Default UI Material" };
                return s_DefaultMaterial;
            }
        }

        /// <summary>The graphic's own material, or the default UI material when none is set (as in Unity).</summary>
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

        // Every transform of the engine stand-in is a RectTransform.
        public RectTransform rectTransform => transform as RectTransform;
    }

    // Unity's base of Image, RawImage and Text (masking is not modelled).
    public abstract class MaskableGraphic : Graphic { }
}
