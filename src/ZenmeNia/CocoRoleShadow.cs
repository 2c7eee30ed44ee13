using UnityEngine;

namespace ZenmeNia
{
    /// <summary>The role's ground shadow: keeps under its follow target, at the role's feet.</summary>
    public class CocoRoleShadow : MonoBehaviour
    {
        public Transform FollowTarget;

        void LateUpdate()
        {
            if (FollowTarget != null)
            {
                Vector3 target = FollowTarget.position;
                transform.position = new Vector3(target.x, transform.parent.position.y, target.z);
            }
        }
    }
}
