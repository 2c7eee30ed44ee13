using UnityEngine;

/// <summary>
/// An effect of the contest show that can follow a dancer (its Follower): each frame it takes the
/// dancer's place on the floor, and the height too when flowY is set. flowerObject are the parts
/// it watches (feet emitters, say).
/// </summary>
public class ContestEffect : MonoBehaviour
{
    public bool flowCharacter;
    public bool flowY;
    [SerializeField]
    protected Transform[] flowerObject = new Transform[0];

    public Transform Follower { get; set; }

    protected virtual void Start()
    {
    }

    protected virtual void LateUpdate()
    {
        if (Follower == null)
        {
            return;
        }
        Vector3 pos = Follower.position;
        if (!flowY)
        {
            pos.y = transform.position.y;
        }
        transform.position = pos;
    }
}
