/*
 * Executors link a category's items to the face: SetItem loads the item texture from Resources,
 * then PaintDirectly applies it at once, or Paint calls ended by PaintEnd make a stroke, and Clear
 * takes the category off. The texture executor swaps the material property's texture, while the
 * brush executor paints through a CocoMakeupPaintKit, selecting its own layer and brush before
 * each stroke.
 */
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Puts one category's items on the face: by a tap (PaintDirectly) or by painting at texture coordinates.</summary>
    public abstract class CocoMakeupExecutor
    {
        /// <summary>
        /// Null until SetItem runs or when Resources finds no texture at the path; both subclasses
        /// read it when painting.
        /// </summary>
        protected Texture2D m_ItemTexture;

        public virtual void SetItem(CocoMakeupItemData item)
        {
            m_ItemTexture = Resources.Load<Texture2D>(item.m_TexturePath);
        }

        public abstract void PaintDirectly();
        public abstract void Paint(Vector2 uv);
        public virtual void PaintEnd() { }
        public abstract void Clear();
    }

    /// <summary>Applies the item's texture as the layer's texture; Clear puts back the one found at start.</summary>
    public class CocoMakeupTextureExecutor : CocoMakeupExecutor
    {
        private readonly Material m_Material;
        private readonly string m_Property;
        private readonly Texture m_Origin;

        public CocoMakeupTextureExecutor(Material material, string property)
        {
            m_Material = material;
            m_Property = property;
            // Read once, so Clear restores the texture the property had when this executor was
            // built, whatever items were applied since.
            m_Origin = material.GetTexture(property);
        }

        public override void PaintDirectly()
        {
            // Skips a missing item and a texture already on the property, so repeated calls
            // neither set it again nor log again.
            if (m_ItemTexture == null || m_Material.GetTexture(m_Property) == m_ItemTexture)
                return;
            m_Material.SetTexture(m_Property, m_ItemTexture);
            Debug.Log("[makeup] " + m_ItemTexture.name + " set as " + m_Material.name + "." + m_Property);
        }

        public override void Paint(Vector2 uv)
        {
            // The coordinate is ignored: painting anywhere applies the whole texture, as a tap
            // does.
            PaintDirectly();
        }

        public override void Clear()
        {
            m_Material.SetTexture(m_Property, m_Origin);
        }
    }

    /// <summary>
    /// Paints the item's texture (stretched over the canvas) through a brush, on the category's own
    /// layer of a paint kit that categories on one material property share.
    /// </summary>
    public class CocoMakeupBrushExecutor : CocoMakeupExecutor
    {
        private readonly CocoMakeupPaintKit m_Kit;
        private readonly string m_Target;
        private readonly int m_Layer;
        private readonly CocoMakeupPaintData m_Data;
        private bool m_InStroke;

        public CocoMakeupBrushExecutor(CocoMakeupPaintKit kit, string target, int layer, CocoMakeupPaintData data)
        {
            m_Target = target;
            m_Kit = kit;
            m_Layer = layer;
            m_Data = data;
        }

        private void Use(CocoMakeupBrush brush)
        {
            // Every setting a stamp reads is set here, because the kit may have been left on
            // another layer, in erase mode or with a mask; switching layer also ends any stroke,
            // so the first stamp is not joined to an earlier point.
            m_Kit.SetCurrentCanvasLayer(m_Layer);
            m_Kit.IsEraseMode = false;
            m_Kit.CurrentPaintMask = null;
            m_Kit.CurrentBrush = brush;
            m_Kit.CurrentPattern = new CocoMakeupPattern(m_ItemTexture, CocoMakeupPattern.FillMode.CanvasArea);
        }

        /// <summary>The item replaces the category's layer, over the whole canvas.</summary>
        public override void PaintDirectly()
        {
            // A null shape samples as white, so this brush stamped at the centre has full strength
            // over any canvas up to 8192 pixels a side, and the CanvasArea pattern copies the item
            // texture onto the freshly cleared layer.
            Use(new CocoMakeupBrush(null, new Vector2(8192f, 8192f), Color.white));
            m_Kit.ResetCurrentLayer();
            m_Kit.Paint(new Vector2(0.5f, 0.5f));
            m_Kit.PaintEnd();
            Debug.Log("[makeup] " + m_ItemTexture.name + " painted over " + m_Target);
        }

        public override void Paint(Vector2 uv)
        {
            if (!m_InStroke)
            {
                Use(new CocoMakeupBrush(Resources.Load<Texture2D>(m_Data.brushPath), new Vector2(m_Data.brushSize, m_Data.brushSize), Color.white));
                // The brush is built and its texture loaded once per stroke; later Paint calls
                // only add stamps.
                m_InStroke = true;
                Debug.Log("[makeup] " + m_ItemTexture.name + " painted on " + m_Target + " at " + uv);
            }
            m_Kit.Paint(uv);
        }

        public override void PaintEnd()
        {
            m_InStroke = false;
            m_Kit.PaintEnd();
        }

        public override void Clear()
        {
            m_InStroke = false;
            // Selecting the layer first makes ResetCurrentLayer remove this category's layer
            // rather than whichever layer the kit last used.
            m_Kit.SetCurrentCanvasLayer(m_Layer);
            m_Kit.ResetCurrentLayer();
        }
    }
}
