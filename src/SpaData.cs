/*
 * Holds the spa game's shared lookups and state. Extension methods map each SpaCategory to its
 * successor, resource paths and paint layer. SpaAnimationData chooses the character's idle
 * animations. SpaData is a lazily created singleton holding the character and particle controls,
 * the animation definitions, and the UV target lists that the cleanser, nozzle and mask steps
 * consume. SpaItemData records which of a fixed set of points are done. The Init methods build
 * fresh lists, so calling one again restarts that step's progress.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

public static class SpaCategoryExtensions
{
    //获得下一个类型
    public static SpaCategory GetNext(this SpaCategory category)
    {
        // Steps run Cleanser, Mask, Pimple, Nosestrip, Steam, Pouch, Concealer, Perfume. Perfume
        // returns itself as the last step, and any other value gives None.
        switch (category)
        {
            case SpaCategory.Cleanser:
                return SpaCategory.Mask;
            case SpaCategory.Mask:
                return SpaCategory.Pimple;
            case SpaCategory.Pimple:
                return SpaCategory.Nosestrip;
            case SpaCategory.Nosestrip:
                return SpaCategory.Steam;
            case SpaCategory.Steam:
                return SpaCategory.Pouch;
            case SpaCategory.Pouch:
                return SpaCategory.Concealer;
            case SpaCategory.Concealer:
                return SpaCategory.Perfume;
            case SpaCategory.Perfume:
                return SpaCategory.Perfume;
            default:
                return SpaCategory.None;
        }
    }

    //获得花的路径
    public static string GetPlantName(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser:
                return "spa_plant/cleaner";
            case SpaCategory.Mask:
                return "spa_plant/mask";
            case SpaCategory.Pimple:
                return "spa_plant/pimple";
            case SpaCategory.Nosestrip:
                return "spa_plant/nosestrip";
            case SpaCategory.Steam:
                return "spa_plant/steam";
            case SpaCategory.Pouch:
                return "spa_plant/pouch";
            case SpaCategory.Concealer:
                return "spa_plant/concealer";
            case SpaCategory.Perfume:
                return "spa_plant/perfume";
            default:
                return string.Empty;
        }
    }

    //获取图片路径
    public static string GetSpriteName_Normal(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser:
                return "spa_category/spa_cleanser";
            case SpaCategory.Mask:
                return "spa_category/spa_mask";
            case SpaCategory.Pimple:
                return "spa_category/spa_pimple";
            case SpaCategory.Nosestrip:
                return "spa_category/spa_nosestrip";
            case SpaCategory.Steam:
                return "spa_category/spa_steam";
            case SpaCategory.Pouch:
                return "spa_category/spa_pouch";
            case SpaCategory.Concealer:
                return "spa_category/spa_concealer";
            case SpaCategory.Perfume:
                return "spa_category/spa_perfume";
            default:
                // Unknown categories return the text "null", not a null reference.
                return "null";
        }
    }

    public static int GetPaintLayer(this SpaCategory category)
    {
        // Each category's canvas layer is 300 plus its enum value, so distinct enum values give
        // distinct layers.
        return 300 + (int)category;
    }

    public static string GetMaskName(this SpaCategory category)
    {
        // Pimple and Perfume have no mask entry and, like None, get an empty string.
        switch (category)
        {
            case SpaCategory.Cleanser:
                return "Spa/cleanser_002";
            case SpaCategory.Mask:
                return "Spa/mask_004";
            case SpaCategory.Nosestrip:
                return "Spa/noseStrip_001";
            case SpaCategory.Steam:
                return "Spa/steam_001";
            case SpaCategory.Pouch:
                return "Spa/pouch_001";
            case SpaCategory.Concealer:
                return "Spa/concealer";
            default:
                return string.Empty;
        }
    }

}

public class SpaAnimationData : ISceneAnimationData
{
    private int oldIndex = -1;
    public SpaAnimationData()
    {
        Init();
    }

    private List<CCAnimationData> m_basicData;
    private List<CCAnimationData> m_poseData;
    /// <summary>
    /// Counts the basic animations still due before the next pose. Starting at 0 makes the first
    /// call return a pose.
    /// </summary>
    private int random_count = 0;
    private void Init()
    {
        SpaData data = SpaData.Instance;
        m_basicData = new List<CCAnimationData>()
        {
            data.CA_Spa_Standby,
        };
        m_poseData = new List<CCAnimationData>()
        {
            data.CA_Spa_See,
        };
    }

    public CCAnimationData GetNextAnimData()
    {
        int index = 0;
        // Produces a repeating pattern of one pose, always m_poseData[0], followed by two random
        // basic animations: pose, basic, basic, pose, and so on.
        if (random_count <= 0)
        {
            random_count = 2;
            return m_poseData[index];
        }
        else
        {
            random_count--;
            index = UnityEngine.Random.Range(0, m_basicData.Count);
            return m_basicData[index];
        }
    }

    private int getRandomIndex()
    {
        int newIndex = UnityEngine.Random.Range(0, m_basicData.Count);
        if (newIndex != oldIndex)
        {
            oldIndex = newIndex;
            return newIndex;
        }
        else
        {
            return getRandomIndex();
        }
    }
}


public class SpaData
{
    private static SpaData _this;

    public SpaCharacterControl m_CharacterControl;
    public SpaParticleControl m_Particle;


    /// <summary>
    /// Standby exists as a one-shot and a looping variant that share the same clip name.
    /// </summary>
    public CCAnimationData CA_Spa_Standby = new CCAnimationData("face_standby", string.Empty, WrapMode.Once);
    public CCAnimationData CA_Spa_CloseEyes = new CCAnimationData("face_close_eye", string.Empty, WrapMode.Once);
    public CCAnimationData CA_Spa_OpenEyes = new CCAnimationData("face_open_eye", string.Empty, WrapMode.Once);
    public CCAnimationData CA_Spa_Standby_Loop = new CCAnimationData("face_standby", string.Empty, WrapMode.Loop);
    public CCAnimationData CA_Spa_See = new CCAnimationData("face_see", string.Empty, WrapMode.Once);
    public CCAnimationData CA_Face_Pain = new CCAnimationData("face_pain", "voice/player@face_pain", WrapMode.Once);
    public CCAnimationData CA_Face_Perfume = new CCAnimationData("face_perfume", "voice/player@face_perfume", WrapMode.Once);
    

    private SpaData()
    {
        //初始化数据
        InitSpaData();
    }


    public static SpaData Instance
    {
        get
        {
            // Created on first access. The constructor fills the pimple, pouch and concealer
            // points, while the cleanser and mask lists stay null until InitCleanserData and
            // InitMaskData run.
            if (_this == null)
            { _this = new SpaData(); }
            return _this;
        }
    }

    /// <summary>
    /// Null until m_CharacterControl is assigned; InitPaintData checks for this before using it.
    /// </summary>
    public static SpaCharacterControl CharacterControl
    {
        get
        {
            return Instance.m_CharacterControl;
        }
    }

    public static SpaParticleControl Particle
    {
        get
        {
            return Instance.m_Particle;
        }
    }


    public bool isPasteMask = false;

    public Vector2[] m_PimplePos;

    //散粉管理器, 生成2颗散粉
    public SpaItemData m_PouchData;

    //粉底管理器, 生成4管粉底
    public SpaItemData m_ConcealerData;

    public bool canDrag = true;

    /// <summary>
    /// InitCleanserData creates and fills this list. The nozzle view's CheckHitOverPos calls
    /// InitCleanserData while the list has entries.
    /// </summary>
    public List<Vector2> m_PaintPosList;

    /// <summary>
    /// The nozzle view removes entries as sprayed hits land within 0.1 UV of them.
    /// </summary>
    public List<Vector2> m_NozzlePos;

    /// <summary>
    /// Positions handed out and removed by the cucumber helpers; InitMaskData refills them.
    /// </summary>
    public List<Vector3> m_CucumberPos;

    //初始化数据
    private void InitSpaData()
    {
        //痘痘相对面部贴图的坐标
        m_PimplePos = new Vector2[]
        {
            new Vector2(0.5185547f, 0.56640625f),
			 new Vector2(0.5957031f, 0.54785156f),
			 new Vector2(0.578125f,0.4638672f),
			 new Vector2(0.38378906f,0.31347656f),
			 new Vector2(0.42773438f,0.23535156f),
			 new Vector2(0.67089844f,0.328125f),
			 new Vector2(0.7470703f,0.28710938f)
	};

        //散粉贴点
        m_PouchData = new SpaItemData
            (
                new Vector2(0.3468242f, 0.3852028f),
                new Vector2(0.7602941f, 0.3814975f)
            );
        //粉底贴点
        m_ConcealerData = new SpaItemData
            (
                new Vector2(0.3425685f, 0.3210215f),
                new Vector2(0.4691529f, 0.3506197f),
                new Vector2(0.6687119f, 0.3404155f),
                new Vector2(0.7533531f, 0.3210792f)
                );
    }

    /// <summary>
    /// Creates new lists on each call, discarding earlier progress. Both lists start with the same
    /// eight UV points.
    /// </summary>
    public void InitCleanserData()
    {
        m_PaintPosList = new List<Vector2>();
        m_PaintPosList.Add(new Vector2(0.6699755f, 0.2137244f));
        m_PaintPosList.Add(new Vector2(0.454484f, 0.2014213f));
        m_PaintPosList.Add(new Vector2(0.7742913f, 0.2967f));

        m_PaintPosList.Add(new Vector2(0.5555422f, 0.3728214f));
        m_PaintPosList.Add(new Vector2(0.3655397f, 0.3154756f));

        m_PaintPosList.Add(new Vector2(0.6601384f, 0.5848465f));
        m_PaintPosList.Add(new Vector2(0.4550103f, 0.5841321f));
        m_PaintPosList.Add(new Vector2(0.5609996f, 0.5766369f));


        m_NozzlePos = new List<Vector2>();
        m_NozzlePos.Add(new Vector2(0.6699755f, 0.2137244f));
        m_NozzlePos.Add(new Vector2(0.454484f, 0.2014213f));
        m_NozzlePos.Add(new Vector2(0.7742913f, 0.2967f));

        m_NozzlePos.Add(new Vector2(0.5555422f, 0.3728214f));
        m_NozzlePos.Add(new Vector2(0.3655397f, 0.3154756f));

        m_NozzlePos.Add(new Vector2(0.6601384f, 0.5848465f));
        m_NozzlePos.Add(new Vector2(0.4550103f, 0.5841321f));
        m_NozzlePos.Add(new Vector2(0.5609996f, 0.5766369f));
    }

    public bool IsCleaserFinished()
    {
        return Instance.m_PaintPosList.Count == 0;
    }


    public void InitMaskData()
    {
        m_CucumberPos = new List<Vector3>();
        // Safe-area layouts use y 330 instead of 376 for both slots; x stays at -166 and -363.
        if (Game.GameGlobalData.IsSafeArea())
        {
            m_CucumberPos.Add(new Vector3(-166f, 330f));
            m_CucumberPos.Add(new Vector3(-363f, 330f));
        }
        else
        {
            m_CucumberPos.Add(new Vector3(-166f, 376f));
            m_CucumberPos.Add(new Vector3(-363f, 376f));
        }
    }

    public Vector3 GetCucumberPos()
    {
        // A missing or empty list logs an error and returns Vector3.zero instead of throwing.
        if (m_CucumberPos == null || m_CucumberPos.Count == 0)
        {
            Debug.LogError(" GetCucumberPos null");
            return Vector3.zero;
        }
        // Hands out slots in order and removes each one, so two calls after InitMaskData use both
        // slots and leave the list empty.
        Vector3 value = m_CucumberPos[0];
        m_CucumberPos.RemoveAt(0);
        return value;
    }

    public Vector3 GetCucumberNearPos(Vector3 pos)
    {
        if (m_CucumberPos == null || m_CucumberPos.Count == 0)
        {
            Debug.LogError(" GetCucumberPos null");
            return Vector3.zero;
        }
        // Linear search for the slot closest to pos, which is then removed so it can't be handed
        // out twice. Example: with slots at x -166 and -363 on the same row and pos at x -200, the
        // distances are 34 and 163, so the -166 slot is returned.
        int ret = -1;
        float minDistance = 10000f;
        for (int i = 0, iMax = m_CucumberPos.Count; i < iMax; i++)
        {
            float dis = (m_CucumberPos[i] - pos).magnitude;
            if (dis < minDistance)
            {
                minDistance = dis;
                ret = i;
            }
        }

        Vector3 value = m_CucumberPos[ret];
        m_CucumberPos.RemoveAt(ret);
        return value;
    }

    public bool InCucumberState()
    {
        // True whenever the list doesn't hold exactly two slots, so after InitMaskData it becomes
        // true once a slot is taken.
        return m_CucumberPos.Count == 2 ? false : true;
    }

    public bool InCucumberFinished()
    {
        return m_CucumberPos.Count == 0;
    }

    public static SpaCategory[] GetCategory()
    {
        // A new array is built on each call, in the order GetNext walks, so changing it affects no
        // other caller.
        SpaCategory[] spaCategory = new SpaCategory[]
        {
            SpaCategory.Cleanser,
            SpaCategory.Mask,
            SpaCategory.Pimple,
            SpaCategory.Nosestrip,
            SpaCategory.Steam,
            SpaCategory.Pouch,
            SpaCategory.Concealer,
            SpaCategory.Perfume
        };
        return spaCategory;
    }
}

public class SpaItemData
{
    /// <summary>
    /// Points are fixed at construction, and m_FinishedData holds indices into this list.
    /// </summary>
    public List<Vector2> m_PosData;
    public List<int> m_FinishedData = new List<int>();

    //设置数据选项
    public SpaItemData(params Vector2[] array)
    {
        //输入数据
        this.m_PosData = new List<Vector2>(array);
    }

    /// <summary>
    /// Clears progress but keeps the points.
    /// </summary>
    public void Clear()
    {
        this.m_FinishedData.Clear();
    }

    //检查这个点是否已经做好
    public bool IsFinished(int index)
    {
        return this.m_FinishedData.Contains(index);
    }

    //完成第index个点
    public void AddFinished(int index)
    {
        // Duplicates are ignored, so IsAllFinished's count comparison counts each point once.
        if (this.m_FinishedData.Contains(index))
        {
            return;
        }
        this.m_FinishedData.Add(index);
    }

    //是否全部完成
    public bool IsAllFinished()
    {
        // Compares counts only; for example, the concealer data is complete once four distinct
        // indices have been added.
        return this.m_FinishedData.Count == this.m_PosData.Count;
    }
}
