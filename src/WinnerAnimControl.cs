/*
 * Loops a winner celebration with a role animation and a prize animation played side by side.
 * Awake pairs each role clip with a prize clip name by list position. Each InitData call starts
 * another endless loop.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using TabTale;
using System.Collections.Generic;

public class WinnerAnimControl : GameView
{

    private CocoRoleEntity role;
    private Animation prizeAnim;

    [Inject]
    public ContestData contestData { get; set; }

    List<CCAnimationData> roleAnimList;
    List<string> prizeAnimList;

    protected override void Awake()
    {
        base.Awake();
        roleAnimList = new List<CCAnimationData>() { contestData.ContestStandBy, contestData.ContestPose, contestData.ContestWinnig };
        prizeAnimList = new List<string>() { "standby", "pose", "winning" };
    }


    public void InitData(CocoRoleEntity target, Animation prize)
    {
        role = target;
        prizeAnim = prize;
        StartCoroutine(switchAnim());
    }

    IEnumerator switchAnim()
    {
        int animIndex = 0;
        while (true)
        {
            role.Animation.Play(roleAnimList[animIndex]);
            prizeAnim.Play(prizeAnimList[animIndex]);
            float time = 0;
            if (animIndex == 0)
            {
                // Integer Random.Range excludes its upper bound, so standby lasts 2 to 4 seconds
                // plus one. Other clips run their length plus one second. The next index, 0 to 2,
                // may repeat.
                time = Random.Range(2, 5);
            }
            else
            {
                time = role.Animation.GetAnimatinClipLength(roleAnimList[animIndex]);
            }
            yield return new WaitForSeconds(time + 1);
            animIndex = Random.Range(0, 3);
        }
    }
}
