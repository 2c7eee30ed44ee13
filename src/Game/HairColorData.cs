/*
 * Keeps one lazily created instance holding a fixed table of 21 hair recoloring entries, and
 * copies an entry's hue, saturation and light settings onto a hair material's shader properties.
 * The constructor fills the table once, in order, so list position i holds the entry whose index
 * is i + 1. GetPaintData relies on that order and looks entries up by position. The role-entity
 * SetHairMaterial searches by the index field instead. Both SetHairMaterial overloads write the
 * same hue color and six floats, and neither reads replaceHue. ParticleColors is a separate public
 * array of 21 hex color strings.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
namespace Game
{
    /// <summary>
    /// 头发颜色体系数据
    /// </summary>
    public class HairColorData
    {

		/// <summary>
		/// Filled only by InitPaintData, in ascending index order, so that GetPaintData can turn an
		/// index into a position by subtracting one.
		/// </summary>
		private List<HairPaintingData> paintingDatas;
        /// <summary>单例</summary>
        public static HairColorData Instance
		{
			get{
				// Created on first access; the private constructor then builds the table exactly
				// once for the life of the instance.
				if(_this == null)
				{
					_this = new HairColorData();
				}
				return _this;
			}
		}
		private static HairColorData _this = null;

		/// <summary>
		/// Six-digit hex RGB strings without a leading hash, 21 in all; the last one carries the
		/// existing black comment.
		/// </summary>
		public string[] ParticleColors = {

			"973D00","CD2A06","8A5500","816131",
			"5B7F13","166E1B","0CD606","06D1B7",
			"065F76","0250BC","081ACF","4603CF",
			"501BF4","C90DE7","790759","BF1038",
			"DD072E","d9d636","cac9de","491800","000000",//黑
		};

		/// <summary>
		/// Private, so Instance is the only way to obtain the table.
		/// </summary>
		private HairColorData()
		{
			InitPaintData();
		}

		private void InitPaintData()
		{
			// Entries that never set lightFix keep whatever HairPaintingData gives that field by
			// default.
			paintingDatas = new List<HairPaintingData>();

			HairPaintingData data;

 			// Entry 1 is the only one with replaceHue false. The renderer overload of
 			// SetHairMaterial returns early for index 1, matching the existing reset comment.
 			data = new HairPaintingData();
			data.replaceHue = false;
			data.hue = 0;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 1;
			paintingDatas.Add(data);

			
			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 11;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 2;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 26;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 3;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 36;
			// Only entries 4, 19, 20 and 21 set lightFix; the rest share the same saturationFix of
			// (0, 1, 0.1).
			data.saturationFix = new Vector3(1.1f, 1, -0.2f);
			data.lightFix = new Vector3(0.4f, 0.9f, -0.05f);
			data.index = 4;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 80;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 5;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 98;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 6;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 118;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 7;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 172;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 8;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 192;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 9;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 214;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 10;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 234;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 11;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 259;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 12;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 271;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 13;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 291;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 14;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 316;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 15;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 333;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 16;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 348;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 17;
			paintingDatas.Add(data);

			// Hues are not sorted by index: entry 18 uses 58, which falls between entries 4 and 5.
			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 58;
			data.saturationFix = new Vector3(0, 1, 0.1f);
			data.index = 18;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 241;
			data.saturationFix = new Vector3(1.1f, 0.06f, 0.01f);
			data.lightFix = new Vector3(0.9f, 0.9f, 0.1f);
			data.index = 19;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 20;
			data.saturationFix = new Vector3(1.1f, 1.0f, 0.01f);
			data.lightFix = new Vector3(0.1f, 0.5f, 0.0f);
			data.index = 20;
			paintingDatas.Add(data);

			data = new HairPaintingData();
			data.replaceHue = true;
			data.hue = 21;
			data.saturationFix = new Vector3(1.1f, 0.01f, 0.01f);
			data.lightFix = new Vector3(0.01f, 0.5f, -0.26f);
			data.index = 21;
			paintingDatas.Add(data);


		}

		/// <summary>
		/// Index is one-based. For example, texture_index 5 gives position 4, the entry with hue
		/// 80; 0 or 22 fall outside 0..20 and return null.
		/// </summary>
		public HairPaintingData GetPaintData(int texture_index)
		{
			int pSelected = texture_index - 1;
			if(pSelected < 0 || pSelected >= paintingDatas.Count)
			{
				return null;
			}
			return paintingDatas[pSelected];
		}

		/// <summary>
		/// Uses only the first hair item and its first renderer; Unity's Renderer.material hands
		/// back that renderer's own material instance, so other renderers sharing the asset are not
		/// recolored.
		/// </summary>
		public void SetHairMaterial(CocoRoleEntity pRoleEntiry, int pIndex)
		{
			List<CocoDressItemModelSet> hairs = pRoleEntiry.Dress.GetDressItemsByCategory("hair");
			if(hairs == null || hairs.Count == 0)
			{
				return;
			}
			CocoDressItemModelSet hair = hairs[0];

			SkinnedMeshRenderer render = hair.ItemRenderers[0];
			Material mat = render.material;

			// Matches on the index field rather than list position, and returns null when no entry
			// carries pIndex.
			HairPaintingData pData = paintingDatas.Find
			(delegate(HairPaintingData data1) 
				{
					return data1.index == pIndex;
				}
			);
			if(pData == null)
			{
				return;
			}

			// Hue is stored in degrees and divided by 359 to fit HSVToRGB's 0..1 range. For
			// example, hue 80 gives about 0.223, which at full saturation and value is roughly RGB
			// (0.66, 1, 0).
			Color hueColor = Color.HSVToRGB(pData.hue/359f, 1, 1);
			hueColor.a = 1;
			mat.SetColor("_Hue", hueColor);
			// saturationFix x, y, z map to min, ratio and add; lightFix x, y, z below map to max,
			// ratio and add.
			mat.SetFloat("_SaturMin", pData.saturationFix.x);
			mat.SetFloat("_SaturRatio", pData.saturationFix.y);
			mat.SetFloat("_SaturAdd", pData.saturationFix.z);
			mat.SetFloat("_LightMax", pData.lightFix.x);
			mat.SetFloat("_LightRatio", pData.lightFix.y);
			mat.SetFloat("_LightAdd", pData.lightFix.z);
		}


		/// <summary>
		/// Takes the renderer and entry directly, for example an entry from GetPaintData, instead
		/// of searching a role's dress items.
		/// </summary>
		public void SetHairMaterial(SkinnedMeshRenderer meshrenderer, HairPaintingData data)
		{
			Material mat = meshrenderer.material;
			
			if(data == null)
			{
				return;
			}
			// Index 1 leaves the material's current values untouched here, whereas the role
			// overload writes entry 1's values like any other entry.
			if(data.index == 1)//重置
			{
				return;
			}
			Color hueColor = Color.HSVToRGB(data.hue / 359f, 1, 1);
			hueColor.a = 1;
			mat.SetColor("_Hue", hueColor);
			mat.SetFloat("_SaturMin", data.saturationFix.x);
			mat.SetFloat("_SaturRatio", data.saturationFix.y);
			mat.SetFloat("_SaturAdd", data.saturationFix.z);
			mat.SetFloat("_LightMax", data.lightFix.x);
			mat.SetFloat("_LightRatio", data.lightFix.y);
			mat.SetFloat("_LightAdd", data.lightFix.z);
		}
    }
}
