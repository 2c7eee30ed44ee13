using System;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using Game;

/// <summary>
/// Writes role looks into a role: the skin colour into the skin materials, face, eye, nose and
/// mouth sizes into blend shapes (one of six at 100, from the start indexes GameMorphController
/// uses), eyeball and eyebrow textures, the country flag on the top. With save set, a value also
/// goes into the player's saved record.
/// </summary>
public class ShapingRoleData
{
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    public static readonly Color[] SkinColors =
    {
        new Color(1f, 0.88f, 0.79f), new Color(0.98f, 0.82f, 0.7f), new Color(0.93f, 0.75f, 0.62f), new Color(0.86f, 0.66f, 0.52f),
        new Color(0.76f, 0.56f, 0.42f), new Color(0.64f, 0.45f, 0.32f), new Color(0.5f, 0.34f, 0.24f), new Color(0.38f, 0.25f, 0.18f)
    };

    static readonly CocoRoleRendererID[] s_SkinParts = { CocoRoleRendererID.Head, CocoRoleRendererID.Body, CocoRoleRendererID.Arm, CocoRoleRendererID.Leg };

    public void SetRoleData(CocoRoleEntity role, GameRoleID roleId)
    {
        SetRoleData(role, gameGlobalData.roleInfos(roleId));
    }

    public void SetRoleData(CocoRoleEntity role, GameRoleDB db)
    {
        SetSkinColor(role, db.skincolor, false);
        SetFaceSize(role, db.facesize, false);
        SetEyeSize(role, db.eyesize, false);
        SetNoseSize(role, db.nosesie, false);
        SetMouthSize(role, db.mouthsize, false);
        SetEyeBall(role, db.eyeball, false);
        SetEyeBrow(role, db.eyebrow, false);
    }

    /// <summary>Colours the body's skin parts and the hand item.</summary>
    public void SetSkinColor(CocoRoleEntity role, int index, bool save)
    {
        foreach (CocoRoleRendererID part in s_SkinParts)
            SetPartSkinColor(role.Body.GetRenderer(part), index);
        CocoDressItemModelSet hand = role.Dress.GetDressItem("hand");
        if (hand != null)
            hand.ItemRenderers.ForEach(r => SetPartSkinColor(r, index));
        Save(save, db => db.skincolor = index);
    }

    public void SetPartSkinColor(SkinnedMeshRenderer renderer, int index)
    {
        renderer.material.color = SkinColors[index];
    }

    public void SetFaceSize(CocoRoleEntity role, int index, bool save)
    {
        SetMorph(role, CocoRoleRendererID.Head, 6, index);
        Save(save, db => db.facesize = index);
    }

    public void SetEyeSize(CocoRoleEntity role, int index, bool save)
    {
        SetMorph(role, CocoRoleRendererID.Head, 18, index);
        SetMorph(role, CocoRoleRendererID.EyeBall, 0, index);
        SetMorph(role, CocoRoleRendererID.Eyelash, 0, index);
        Save(save, db => db.eyesize = index);
    }

    public void SetNoseSize(CocoRoleEntity role, int index, bool save)
    {
        SetMorph(role, CocoRoleRendererID.Head, 12, index);
        Save(save, db => db.nosesie = index);
    }

    public void SetMouthSize(CocoRoleEntity role, int index, bool save)
    {
        SetMorph(role, CocoRoleRendererID.Head, 0, index);
        Save(save, db => db.mouthsize = index);
    }

    public void SetEyeBall(CocoRoleEntity role, int index, bool save = true)
    {
        SetTexture(role, CocoRoleRendererID.EyeBall, string.Format("texture/eye/eye_{0:d3}", index + 1));
        Save(save, db => db.eyeball = index);
    }

    public void SetEyeBrow(CocoRoleEntity role, int index, bool save = true)
    {
        SetTexture(role, CocoRoleRendererID.EyeBrow, string.Format("texture/eyebrow/eyebrow_{0:d3}", index + 1));
        Save(save, db => db.eyebrow = index);
    }

    /// <summary>Puts the flag icon on the flag materials (1 and up) of the worn tops.</summary>
    public void SetCountryFlag(CocoRoleEntity role, string iconPath)
    {
        Texture flag = iconPath != null ? Resources.Load<Texture>(iconPath) : null;
        List<CocoDressItemModelSet> tops = role.Dress.GetDressItemsByCategory("top");
        if (tops == null)
            return;
        foreach (CocoDressItemModelSet top in tops)
        {
            Material[] materials = top.ItemRenderers[0].materials;
            for (int i = 1; i < materials.Length; i++)
                materials[i].SetTexture("_MainTex", flag);
        }
    }

    /// <summary>
    /// Puts on a recorded makeup (item index by category name, from the makeup catalogue): the
    /// item's texture on the eyebrow, eye or eyelash, or on the head's paint layer.
    /// </summary>
    public void SetAllMakeupData(CocoRoleEntity role, Dictionary<string, int> makeup)
    {
        GameMakeupFaceData catalogue = new GameMakeupFaceData();
        foreach (KeyValuePair<string, int> item in makeup)
        {
            CocoMakeupCategory category = (CocoMakeupCategory)Enum.Parse(typeof(CocoMakeupCategory), item.Key);
            CocoMakeupPaintLayer layer = catalogue.GetCategoryData(category).PaintData.paintLayer;
            CocoRoleRendererID part = layer == CocoMakeupPaintLayer.EyeBrow ? CocoRoleRendererID.EyeBrow : layer == CocoMakeupPaintLayer.Eye ? CocoRoleRendererID.EyeBall
                : layer == CocoMakeupPaintLayer.EyeLash ? CocoRoleRendererID.Eyelash : CocoRoleRendererID.Head;
            role.Body.GetRenderer(part).material.SetTexture(catalogue.GetMaterialProperty(layer), Resources.Load<Texture>(catalogue.GetItemList(category)[item.Value].m_TexturePath));
        }
    }

    /// <summary>Takes the flag icon off the worn tops.</summary>
    public void HideFlag(CocoRoleEntity role)
    {
        SetCountryFlag(role, null);
    }

    /// <summary>The current role's saved index for a shaping category.</summary>
    public int GetTextureIndex(ShapingCategory category)
    {
        GameRoleDB db = gameGlobalData.curRoleInfos;
        switch (category)
        {
            case ShapingCategory.Skin: return db.skincolor;
            case ShapingCategory.Face: return db.facesize;
            case ShapingCategory.Eye: return db.eyesize;
            case ShapingCategory.Nose: return db.nosesie;
            case ShapingCategory.Mouth: return db.mouthsize;
            case ShapingCategory.Eyebrow: return db.eyebrow;
            default: return db.eyeball;
        }
    }

    public bool ContainsData(ShapingItemData data)
    {
        return GetTextureIndex(data.Category) == data.m_Index;
    }

    /// <summary>Nothing to keep here: the Set* call that follows, with save on, records the index.</summary>
    public void SetData(ShapingItemData data)
    {
    }

    static void SetMorph(CocoRoleEntity role, CocoRoleRendererID part, int startIndex, int index)
    {
        SkinnedMeshRenderer renderer = role.Body.GetRenderer(part);
        for (int i = 0; i < 6; i++)
            renderer.SetBlendShapeWeight(startIndex + i, i == index ? 100f : 0f);
    }

    static void SetTexture(CocoRoleEntity role, CocoRoleRendererID part, string path)
    {
        role.Body.GetRenderer(part).material.mainTexture = Resources.Load<Texture>(path);
    }

    void Save(bool save, Action<GameRoleDB> change)
    {
        if (save)
        {
            change(gameGlobalData.curRoleInfos);
            gameGlobalData.SaveRoleInfos();
        }
    }
}
