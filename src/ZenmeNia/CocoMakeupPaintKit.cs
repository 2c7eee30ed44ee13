/*
 * Keeps a software canvas for one material property: a base pixel array, per-layer arrays of the
 * same size and an output Texture2D holding their composite. Paint creates the current layer on
 * first use and stamps the brush along the stroke, then Apply recomposites only the rectangle the
 * stamps touched and sets the output on the material. Reset, ResetCurrentLayer and SetBase drop
 * layers and mark the whole canvas dirty; these and SetCurrentCanvasLayer also end the current
 * stroke, so the next Paint starts a new one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Paints into a texture that it sets on one material property. The canvas is a base (the
    /// property's texture, or a fill colour) under numbered layers, each a transparent sheet made
    /// on first use and drawn over the lower ones. Erasing takes a layer back to transparent.
    /// </summary>
    public class CocoMakeupPaintKit
    {
        private const int c_DefaultSize = 256;

        private Material m_Material;
        private readonly string m_Property;
        private readonly Texture m_OriginTexture;
        private Texture2D m_Output;
        private int m_Width;
        private int m_Height;
        private Color[] m_Base;
        /// <summary>
        /// Composite of base and layers; pixels outside the dirty rectangle keep their last
        /// composite, since the whole array is uploaded on each Apply.
        /// </summary>
        private Color[] m_Pixels;
        /// <summary>
        /// Sorted by layer id, so Apply draws lower ids first and higher ids on top; each array
        /// holds m_Width * m_Height colours.
        /// </summary>
        private readonly SortedDictionary<int, Color[]> m_Layers = new SortedDictionary<int, Color[]>();
        private int m_LayerId;
        private bool m_InStroke;
        private Vector2 m_LastPoint;
        /// <summary>
        /// An inclusive rectangle of pixels to recomposite; a max below its min means there is
        /// nothing to do.
        /// </summary>
        private int m_DirtyMinX, m_DirtyMinY, m_DirtyMaxX = -1, m_DirtyMaxY = -1;

        public CocoMakeupBrush CurrentBrush { get; set; }
        public CocoMakeupMask CurrentPaintMask { get; set; }
        public CocoMakeupPattern CurrentPattern { get; set; }
        public bool IsEraseMode { get; set; }

        public CocoMakeupPaintKit(Material material, string property, int width, int height, Color fillColor)
        {
            m_Material = material;
            m_Property = property;
            m_OriginTexture = material.GetTexture(property);
            Color[] fill = new Color[width * height];
            for (int i = 0; i < fill.Length; i++) fill[i] = fillColor;
            SetBase(width, height, fill);
        }

        public CocoMakeupPaintKit(Material material, string property)
        {
            m_Material = material;
            m_Property = property;
            m_OriginTexture = material.GetTexture(property);
            // A property without a Texture2D, or with an empty one, gets a 256-pixel white base.
            SetBase(m_OriginTexture as Texture2D);
        }

        public CocoMakeupPaintKit(GameObject target) : this(target.GetComponent<Renderer>().material, "_MainTex")
        {
        }

        public void SetCurrentCanvasLayer(int layer)
        {
            m_LayerId = layer;
            // Ending the stroke keeps the next stamp from being joined to a point painted on
            // another layer.
            m_InStroke = false;
        }

        /// <summary>
        /// Stamps the brush at a texture coordinate. Within a stroke (until PaintEnd), stamps are
        /// also put along the way from the last point, no further apart than PointMaxSpacing.
        /// </summary>
        public void Paint(Vector2 uv)
        {
            if (CurrentBrush == null) return;
            Color[] layer;
            if (!m_Layers.TryGetValue(m_LayerId, out layer))
            {
                // A new array is all Color.clear, so a new layer shows nothing until stamped.
                layer = new Color[m_Width * m_Height];
                m_Layers.Add(m_LayerId, layer);
            }
            // Texture coordinates become pixel positions: on a 256-pixel canvas, uv (0.5, 0.25) is
            // (128, 64).
            Vector2 point = new Vector2(uv.x * m_Width, uv.y * m_Height);
            if (!m_InStroke)
            {
                Stamp(layer, point);
            }
            else
            {
                Vector2 delta = point - m_LastPoint;
                Vector2 spacing = CurrentBrush.PointMaxSpacing;
                // Enough steps that neither axis moves further than the spacing, and at least one
                // so a repeated point still stamps; from (0,0) to (10,3) with spacing 2.5, x needs
                // 4 and y 2, so stamps fall at x 2.5, 5, 7.5 and 10. The loop starts at 1 because
                // the last point was already stamped.
                int steps = Mathf.Max(1, Mathf.Max(Steps(delta.x, spacing.x), Steps(delta.y, spacing.y)));
                for (int i = 1; i <= steps; i++) Stamp(layer, m_LastPoint + delta * ((float)i / steps));
            }
            m_InStroke = true;
            m_LastPoint = point;
            Apply();
        }

        public void PaintEnd()
        {
            m_InStroke = false;
        }

        /// <summary>Clears every layer, leaving the base.</summary>
        public void Reset()
        {
            m_Layers.Clear();
            Refresh();
        }

        public void ResetCurrentLayer()
        {
            // The layer is made again, empty, on its next Paint.
            m_Layers.Remove(m_LayerId);
            Refresh();
        }

        /// <summary>Clears every layer and paints from a new base texture, set on the given material.</summary>
        public void ResetTexture(Material material, Texture2D texture)
        {
            m_Material = material;
            m_Layers.Clear();
            m_InStroke = false;
            SetBase(texture);
        }

        /// <summary>Clears every layer and puts the property's original texture back.</summary>
        public void CleanTexture()
        {
            Reset();
            // Reset sets the output texture, so the original is set after it and stays.
            m_Material.SetTexture(m_Property, m_OriginTexture);
        }

        private void SetBase(Texture2D texture)
        {
            if (texture != null && texture.width > 0 && texture.height > 0)
            {
                SetBase(texture.width, texture.height, texture.GetPixels());
                return;
            }
            Color[] white = new Color[c_DefaultSize * c_DefaultSize];
            for (int i = 0; i < white.Length; i++) white[i] = Color.white;
            SetBase(c_DefaultSize, c_DefaultSize, white);
        }

        private void SetBase(int width, int height, Color[] pixels)
        {
            // Layers are sized to the canvas, so a new size drops them and reallocates the output
            // and composite.
            if (m_Output == null || m_Width != width || m_Height != height)
            {
                m_Width = width;
                m_Height = height;
                m_Output = new Texture2D(width, height);
                m_Pixels = new Color[width * height];
                m_Layers.Clear();
            }
            m_Base = pixels;
            Refresh();
        }

        private void Refresh()
        {
            m_InStroke = false;
            m_DirtyMinX = 0;
            m_DirtyMinY = 0;
            m_DirtyMaxX = m_Width - 1;
            m_DirtyMaxY = m_Height - 1;
            Apply();
        }

        private static int Steps(float distance, float spacing)
        {
            // Spacing below one pixel counts as one, so a stroke gets at most one stamp per pixel
            // moved along its longer axis.
            return Mathf.CeilToInt(Mathf.Abs(distance) / Mathf.Max(spacing, 1f));
        }

        /// <summary>
        /// One brush stamp centred at a canvas pixel position. A canvas pixel is covered when its
        /// centre lies in the brush rectangle; its strength is the brush alpha there times the mask.
        /// </summary>
        private void Stamp(Color[] layer, Vector2 center)
        {
            CocoMakeupBrush brush = CurrentBrush;
            Vector2 size = brush.Size;
            if (size.x <= 0f || size.y <= 0f) return;
            float left = center.x - size.x / 2f;
            float bottom = center.y - size.y / 2f;
            // A pixel is covered when left <= x + 0.5 < left + size, which gives these bounds
            // before clamping; a 4-pixel brush centred at 10 has left 8 and covers pixels 8 to 11.
            int x0 = Mathf.Max(0, Mathf.CeilToInt(left - 0.5f));
            int y0 = Mathf.Max(0, Mathf.CeilToInt(bottom - 0.5f));
            int x1 = Mathf.Min(m_Width - 1, Mathf.CeilToInt(left + size.x - 0.5f) - 1);
            int y1 = Mathf.Min(m_Height - 1, Mathf.CeilToInt(bottom + size.y - 0.5f) - 1);
            // Nothing is covered when the stamp lies wholly off the canvas.
            if (x0 > x1 || y0 > y1) return;

            CocoMakeupPattern pattern = CurrentPattern;
            for (int y = y0; y <= y1; y++)
            {
                // v and u place the pixel centre within the brush, 0 to 1; cv and cu place it on
                // the whole canvas, for the mask and CanvasArea patterns.
                float v = (y + 0.5f - bottom) / size.y;
                float cv = (y + 0.5f) / m_Height;
                for (int x = x0; x <= x1; x++)
                {
                    float u = (x + 0.5f - left) / size.x;
                    float cu = (x + 0.5f) / m_Width;
                    float strength = brush.Shape.Sample(u, v).a;
                    if (CurrentPaintMask != null) strength *= CurrentPaintMask.Pixels.Sample(cu, cv).a;
                    if (strength <= 0f) continue;
                    int i = y * m_Width + x;
                    if (IsEraseMode)
                    {
                        Color c = layer[i];
                        // Erasing scales the existing alpha down: strength 0.75 leaves a quarter,
                        // and strength 1 or more clears the pixel.
                        c.a *= 1f - Mathf.Min(strength, 1f);
                        layer[i] = c.a > 0f ? c : Color.clear;
                        continue;
                    }
                    Color src = pattern == null ? brush.Color
                        : pattern.Mode == CocoMakeupPattern.FillMode.BrushArea ? pattern.Pixels.Sample(u, v)
                        : pattern.Pixels.Sample(cu, cv);
                    // The pattern's own alpha scales the stamp, so its transparent parts leave the
                    // layer untouched.
                    layer[i] = Over(src, src.a * strength, layer[i]);
                }
            }
            // The dirty rectangle only grows until Apply empties it, so all stamps made before one
            // Apply are recomposited.
            m_DirtyMinX = Mathf.Min(m_DirtyMinX, x0);
            m_DirtyMinY = Mathf.Min(m_DirtyMinY, y0);
            m_DirtyMaxX = Mathf.Max(m_DirtyMaxX, x1);
            m_DirtyMaxY = Mathf.Max(m_DirtyMaxY, y1);
        }

        /// <summary>Composites the changed rectangle into the output texture and sets it on the material.</summary>
        private void Apply()
        {
            if (m_DirtyMaxX >= m_DirtyMinX && m_DirtyMaxY >= m_DirtyMinY)
            {
                Color[][] layers = new Color[m_Layers.Count][];
                m_Layers.Values.CopyTo(layers, 0);
                for (int y = m_DirtyMinY; y <= m_DirtyMaxY; y++)
                {
                    for (int x = m_DirtyMinX; x <= m_DirtyMaxX; x++)
                    {
                        int i = y * m_Width + x;
                        Color c = m_Base[i];
                        // Each layer is drawn over the running result with its own alpha.
                        for (int l = 0; l < layers.Length; l++) c = Over(layers[l][i], layers[l][i].a, c);
                        m_Pixels[i] = c;
                    }
                }
                m_Output.SetPixels(m_Pixels);
                m_Output.Apply();
            }
            // Emptied with min past max, so the next Stamp's Min and Max start from that stamp's
            // own bounds.
            m_DirtyMinX = m_Width;
            m_DirtyMinY = m_Height;
            m_DirtyMaxX = -1;
            m_DirtyMaxY = -1;
            m_Material.SetTexture(m_Property, m_Output);
        }

        /// <summary>Draws src with the given alpha over dst (straight alpha).</summary>
        private static Color Over(Color src, float alpha, Color dst)
        {
            if (alpha <= 0f) return dst;
            if (alpha >= 1f) return new Color(src.r, src.g, src.b, 1f);
            float a = alpha + dst.a * (1f - alpha);
            float k = dst.a * (1f - alpha);
            // Straight-alpha over; a is positive because alpha is, so the division is defined. Red
            // at 0.5 over opaque white gives alpha 1 and colour (1, 0.5, 0.5).
            return new Color((src.r * alpha + dst.r * k) / a, (src.g * alpha + dst.g * k) / a, (src.b * alpha + dst.b * k) / a, a);
        }
    }

    /// <summary>
    /// A copy of a texture's pixels, sampled by texture coordinate (nearest pixel, clamped). A
    /// missing or empty texture reads as white.
    /// </summary>
    internal class CocoMakeupPixels
    {
        public readonly int Width;
        public readonly int Height;
        private readonly Color[] m_Colors;

        public CocoMakeupPixels(Texture2D texture)
        {
            // A missing or empty texture leaves m_Colors null and both sizes 0.
            if (texture == null || texture.width <= 0 || texture.height <= 0) return;
            Width = texture.width;
            Height = texture.height;
            m_Colors = texture.GetPixels();
        }

        public Color Sample(float u, float v)
        {
            if (m_Colors == null) return Color.white;
            // Nearest pixel: with Width 32, u 0.125 reads column 4; coordinates outside 0 to 1
            // clamp to the edge.
            int x = Mathf.Clamp(Mathf.FloorToInt(u * Width), 0, Width - 1);
            int y = Mathf.Clamp(Mathf.FloorToInt(v * Height), 0, Height - 1);
            return m_Colors[y * Width + x];
        }
    }
}
