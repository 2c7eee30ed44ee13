/*
 * Turns drags over a role's head into makeup on that role's materials. Init builds a
 * category-to-executor map from the catalogue. SetCategoryData and SetItemData then pick the
 * active executor and hand it the chosen item. Each paint signal raycasts the screen point against
 * the head collider and passes the hit's texture coordinate to that executor. The paint-end signal
 * closes the executor's stroke and fires the end effect only if some point of the drag hit the
 * face. Init may run again: it empties the map first and re-applies the remembered category and
 * item to the new executors.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// Puts makeup on a role's face. Init makes one executor per category of the catalogue (paint
    /// kits shared per material property); the current category and item choose which one a tap
    /// (PaintDirectly) or a drag (the paint signals, hit-tested on the head's collider) uses, and
    /// the clear signal takes a category off.
    /// </summary>
    public class CocoMakeupControl : GameView
    {
        [Inject]
        public ICocoMakeupData makeupData { get; set; }
        [Inject]
        public CocoMakeupPaintSignal paintSignal { get; set; }
        [Inject]
        public CocoMakeupPaintEndSignal paintEndSignal { get; set; }
        [Inject]
        public CocoMakeupClearSignal clearSignal { get; set; }

        protected CocoMakeupCategoryData m_CurrCategoryData;
        protected CocoMakeupItemData m_CurrItemData;
        protected CocoMakeupExecutor m_CurrControlExecutor;

        private readonly Dictionary<CocoMakeupCategory, CocoMakeupExecutor> m_Executors = new Dictionary<CocoMakeupCategory, CocoMakeupExecutor>();
        private Collider m_FaceCollider;
        private bool m_Painted;

        protected override void AddListeners()
        {
            base.AddListeners();
            paintSignal.AddListener(OnPaint);
            paintEndSignal.AddListener(OnPaintEnd);
            clearSignal.AddListener(OnClear);
        }

        protected override void RemoveListeners()
        {
            paintSignal.RemoveListener(OnPaint);
            paintEndSignal.RemoveListener(OnPaintEnd);
            clearSignal.RemoveListener(OnClear);
            base.RemoveListeners();
        }

        public void Init(CocoRoleBody body)
        {
            Clear();
            GameObject head = body.GetRenderer(CocoRoleRendererID.Head).gameObject;
            // Keeps the head's own collider if it has one; otherwise a MeshCollider is added so
            // the raycast in OnPaint has something to hit.
            m_FaceCollider = head.GetComponent<Collider>() ?? head.AddComponent<MeshCollider>();
            // Kits are keyed by layer, so PaintTexture categories on the same layer share one
            // canvas: two categories both on the head layer get a single kit, and strokes of
            // either build up on it.
            var kits = new Dictionary<CocoMakeupPaintLayer, CocoMakeupPaintKit>();
            foreach (CocoMakeupCategoryData data in makeupData.GetCategoryList())
            {
                CocoMakeupPaintLayer layer = data.PaintData.paintLayer;
                // Renderer.material gives this renderer its own material instance, so the makeup
                // changes only this role.
                Material material = body.GetRenderer(GetRendererID(layer)).material;
                string property = makeupData.GetMaterialProperty(layer);
                // ChangeTexture categories swap the whole texture on the property and need no
                // canvas or kit.
                if (data.PaintData.paintType == CocoMakeupPaintType.ChangeTexture)
                {
                    m_Executors[data.Category] = new CocoMakeupTextureExecutor(material, property);
                    continue;
                }
                CocoMakeupPaintKit kit;
                if (!kits.TryGetValue(layer, out kit))
                {
                    // A layer with no texture yet starts as a clear canvas.
                    kit = material.GetTexture(property) is Texture2D ? new CocoMakeupPaintKit(material, property)
                        : new CocoMakeupPaintKit(material, property, 256, 256, Color.clear);
                    kits.Add(layer, kit);
                }
                // The executor gets a name built from the material and the property, for example
                // "Head._MakeupTex" for a material named Head, plus the category's enum value as
                // an int.
                m_Executors[data.Category] = new CocoMakeupBrushExecutor(kit, material.name + "." + property, (int)data.Category, data.PaintData);
            }
            // After a re-Init the old executors are gone, so the remembered selection is applied
            // again to bind the new ones.
            if (m_CurrCategoryData != null)
                SetCategoryData(m_CurrCategoryData);
            if (m_CurrItemData != null)
                SetItemData(m_CurrItemData);
        }

        /// <summary>Lets go of the executors and kits; what is on the face stays.</summary>
        public void Clear()
        {
            // Ends any stroke in progress before its executor is dropped.
            if (m_CurrControlExecutor != null)
                m_CurrControlExecutor.PaintEnd();
            m_Executors.Clear();
            m_CurrControlExecutor = null;
            m_Painted = false;
        }

        public void SetCategoryData(CocoMakeupCategoryData data)
        {
            m_CurrCategoryData = data;
            // TryGetValue sets the current executor to null for a category with no executor, and
            // OnPaint then ignores drags.
            m_Executors.TryGetValue(data.Category, out m_CurrControlExecutor);
        }

        public void SetItemData(CocoMakeupItemData data)
        {
            // An item from another category switches the category first, so SetItem reaches the
            // executor that owns the item.
            if (m_CurrCategoryData == null || m_CurrCategoryData.Category != data.Category)
                SetCategoryData(makeupData.GetCategoryData(data.Category));
            m_CurrItemData = data;
            if (m_CurrControlExecutor != null)
                m_CurrControlExecutor.SetItem(data);
        }

        private void OnPaint(Vector2 screenPos)
        {
            // Drags made before both a category and an item are chosen do nothing.
            if (m_CurrControlExecutor == null || m_CurrItemData == null)
                return;
            RaycastHit hit = CCCollider.GetColliderHit(m_FaceCollider, screenPos);
            if (hit.collider == null)
            {
                // Moving off the face ends the executor's stroke but leaves m_Painted as it was,
                // so the end effect still plays when the drag ends.
                m_CurrControlExecutor.PaintEnd();
                return;
            }
            m_CurrControlExecutor.Paint(hit.textureCoord);
            m_Painted = true;
            PlayPaintEffect();
        }

        private void OnPaintEnd(CocoMakeupCategory category)
        {
            if (m_CurrControlExecutor != null)
                m_CurrControlExecutor.PaintEnd();
            // m_Painted limits the end effect to one play per drag that touched the face; drags
            // that never hit play nothing.
            if (!m_Painted)
                return;
            m_Painted = false;
            PlayPaintEndEffect();
        }

        public virtual void PlayPaintEffect()
        {
        }

        /// <summary>
        /// By default only the end of a drag plays an effect, through PlayFaceEffect; subclasses
        /// override these hooks.
        /// </summary>
        public virtual void PlayPaintEndEffect()
        {
            PlayFaceEffect();
        }

        protected virtual void PlayFaceEffect()
        {
        }

        /// <summary>
        /// Clears the named category's executor even when it is not the current one; unknown
        /// categories are ignored.
        /// </summary>
        protected virtual void OnClear(CocoMakeupCategory category)
        {
            CocoMakeupExecutor executor;
            if (m_Executors.TryGetValue(category, out executor))
                executor.Clear();
        }

        /// <summary>
        /// Only the three eye parts have their own renderers; every other layer paints the head.
        /// </summary>
        private static CocoRoleRendererID GetRendererID(CocoMakeupPaintLayer layer)
        {
            switch (layer)
            {
                case CocoMakeupPaintLayer.EyeLash: return CocoRoleRendererID.Eyelash;
                case CocoMakeupPaintLayer.EyeBrow: return CocoRoleRendererID.EyeBrow;
                case CocoMakeupPaintLayer.Eye: return CocoRoleRendererID.EyeBall;
                default: return CocoRoleRendererID.Head;
            }
        }
    }
}
