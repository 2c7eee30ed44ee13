/*
 * Applies a face shaping choice to the current role by setting blend shape weights on its
 * renderers. SetMorphValue maps each shaping category to one or more renderers and the first of
 * six consecutive blend shapes; the Skin category is routed to separate colour methods instead.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;
using Game;

public class GameMorphController : GameView
{
    ShapingCategory curShapingCategory = ShapingCategory.Face;

    [Inject]
    public CocoRoleControl roleControl { get; set; }

    #region 角色形象

    public void SetMorphValue(ShapingCategory pStep, int pIndex)
    {
        switch (pStep)
        {
            case ShapingCategory.Face:
                SetSignalMorphValue(pIndex, 6, CocoRoleRendererID.Head);
                break;
            // An eye choice changes the head shapes from 18 and the eyeball and eyelash shapes
            // from 0 together.
            case ShapingCategory.Eye:
                SetSignalMorphValue(pIndex, 18, CocoRoleRendererID.Head);
                SetSignalMorphValue(pIndex, 0, CocoRoleRendererID.EyeBall);
                SetSignalMorphValue(pIndex, 0, CocoRoleRendererID.Eyelash);
                break;
            case ShapingCategory.Nose:
                SetSignalMorphValue(pIndex, 12, CocoRoleRendererID.Head);
                break;
            case ShapingCategory.Mouth:
                SetSignalMorphValue(pIndex, 0, CocoRoleRendererID.Head);
                break;
            case ShapingCategory.Skin://肤色
                SetSkinColorValue(pIndex, CocoRoleRendererID.Head);
                SetSkinColorValue(pIndex, CocoRoleRendererID.Body);
                SetSkinColorValue(pIndex, CocoRoleRendererID.Arm);
                SetSkinColorValue(pIndex, CocoRoleRendererID.Leg);
                SetSkinColorValue(pIndex, CocoRoleRendererID.Head);
                SetDressColor(pIndex);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets exactly one of the six shapes starting at pStartIndex to 100 and the rest to 0, and
    /// skips a renderer the role lacks. For example, pStartIndex 6 with pIndex 2 sets shape 8 to
    /// 100 and shapes 6, 7, 9, 10 and 11 to 0; a pIndex outside 0–5 zeroes all six.
    /// </summary>
    void SetSignalMorphValue(int pIndex, int pStartIndex, CocoRoleRendererID pType)
    {
        SkinnedMeshRenderer tempRenderer = roleControl.CurRole.Body.GetRenderer(pType);
        if (tempRenderer != null)
        {
            for (int i = 0; i < 6; i++)
            {
                tempRenderer.SetBlendShapeWeight(pStartIndex + i, pIndex == i ? 100 : 0);
            }
        }
    }
     

    void SetSkinColorValue(int pIndex, CocoRoleRendererID pType)
    {
       
    }

    void SetDressColor(int pIndex)
    {
    }
    #endregion
}
