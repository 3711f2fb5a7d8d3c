// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (no renderer): colour and material kept as state.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps colour and material as plain fields, so setting them marks nothing for rebuild, and
    /// materialForRendering skips the material modifiers, such as masks, that Unity applies.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;

        Color m_Color = Color.white;
        Material m_Material;

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    s_DefaultUI = (Material)Activator.CreateInstance(typeof(Material), true);
                    s_DefaultUI.name = "Default UI Material";
                }
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        // With no material set, the default one is used, so this is never null.
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public virtual Material materialForRendering
        {
            get { return material; }
        }

        public RectTransform rectTransform
        {
            get
            {
                return transform as RectTransform;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
