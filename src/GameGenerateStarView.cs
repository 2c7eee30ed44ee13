/*
 * Spawns collectible coins in answer to GenerateStarSingal, which carries a coin count and a total
 * value. OnRegister subscribes startGenerateStar and sizes the stars array to starRange. Each
 * request starts GenerateArrayStar, which splits the value across the coins and then creates them
 * one at a time. Each coin is loaded from Resources, parented, placed at a random x within its own
 * starRange slot at height y, and followed by a 0.4–0.61 s wait. Requests are dropped once the
 * running total allValue reaches 100.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;
using Game;

public class GameGenerateStarView : GameView
{
    [Inject]
    public GenerateStarSingal generateStarSingal
    {
        get;
        set;
    }

    /// <summary>
    /// One x range per coin slot; count must not exceed this length, because coin i reads
    /// starRange[i] and is stored in stars[i].
    /// </summary>
    public Vector2[] starRange;
    public float y;

    [SerializeField]
    private Transform m_ParentTransform;

    public string starPerfabName = "Gold";
    public string ParentGameObjectName = "Anchor_Bottom";

    private GameObject[] stars;
    /// <summary>
    /// Running total of all values requested so far; it is checked before adding, so it can pass
    /// 100 once, for example 90 plus 30 gives 120.
    /// </summary>
    private int allValue = 0;

    protected override void OnRegister()
    {
        base.OnRegister();
        generateStarSingal.AddListener(startGenerateStar);
        stars = new GameObject[starRange.Length];
    }

    protected override void OnUnRegister()
    {
        generateStarSingal.RemoveListener(startGenerateStar);
        base.OnUnRegister();
    }

    void startGenerateStar(int count, int value)
    {
        StartCoroutine(GenerateArrayStar(count, value));
    }

    //指定颗数
    IEnumerator GenerateStar(int count, int value)
    {
        float randomX = 0;
        for (int i = 0; i < count; i++)
        {
            GameObject star = Instantiate(Resources.Load(starPerfabName, typeof(GameObject))) as GameObject;
            SetStarParent(star);
            // Coins from the third one on are mirrored: the root turns 180° on Y and the inner
            // Gold child turns back, and the coin is flagged isLeft.
            if (i > 1)
            {
                star.transform.Find("Gold").GetComponent<GameGoldMoveView>().isLeft = true;
                star.transform.localEulerAngles = new Vector3(0, 180, 0);
                star.transform.Find("Gold").localEulerAngles = new Vector3(0, -180, 0);
            }
            // The prefab must have a child named Gold carrying GameGoldMoveView, or this lookup
            // fails.
            star.transform.Find("Gold").GetComponent<GameGoldMoveView>().value = value;

            randomX = Random.Range(starRange[i].x, starRange[i].y);
            star.transform.localPosition = new Vector3(randomX, y, 0);
            star.transform.localScale = Vector3.one;
            star.transform.SetAsLastSibling();

            float time = Random.Range(0.4f, 0.61f);
            stars[i] = star;
            yield return new WaitForSeconds(time);
        }
    }

    /// <summary>
    /// 分数分配
    /// </summary>
    /// <param name="count">产生星星个数</param>
    /// <param name="value">总共值</param>
    IEnumerator GenerateArrayStar(int count, int value)
    {
        if (allValue >= 100)
            yield break;
        allValue += value;
        int[] valueArr = new int[count];
        // Count must be at least 1, since the modulo divides by it; an even split hands every coin
        // value/count through GenerateStar.
        if (value % count == 0)
        {
            StartCoroutine(GenerateStar(count, value/count));
            yield break;
        }
        else
        {
            // Uneven split: the first count-1 coins get value/(count-1) and the last coin gets the
            // remainder, so the sum still equals value; 7 over 3 coins gives 3, 3 and 1.
            for(int a = 0; a < count - 1; a ++)
            {
                valueArr[a] = value / (count - 1);
            }
            valueArr[count - 1] = value % (count - 1);
        }
        float randomX = 0;
        for (int i = 0; i < count; i++)
        {
            GameObject star = Instantiate(Resources.Load(starPerfabName, typeof(GameObject))) as GameObject;
            SetStarParent(star);
            if (i > 1)
            {
                star.transform.Find("Gold").GetComponent<GameGoldMoveView>().isLeft = true;
                star.transform.localEulerAngles = new Vector3(0, 180, 0);
                star.transform.Find("Gold").localEulerAngles = new Vector3(0, -180, 0);
            }
            star.transform.Find("Gold").GetComponent<GameGoldMoveView>().value = valueArr[i];

            randomX = Random.Range(starRange[i].x, starRange[i].y);
            star.transform.localPosition = new Vector3(randomX, y, 0);
            star.transform.localScale = Vector3.one;
            star.transform.SetAsLastSibling();

            float time = Random.Range(0.4f, 0.61f);
            stars[i] = star;
            yield return new WaitForSeconds(time);
            // Unlike GenerateStar, this path plays a click sound on each coin after its wait.
            CocoAudio.PlayOnTarget(star, CocoAudioID.Button_Click_05, false);
        }
    }

    private void SetStarParent(GameObject pStar)
    {
        // With no parent set in the inspector, the parent is found by name on every spawn.
        if (m_ParentTransform == null)
        {
            pStar.transform.SetParent(GameObject.Find(ParentGameObjectName).transform);
        }
        else
        {
            pStar.transform.SetParent(m_ParentTransform);
        }
    }
}
