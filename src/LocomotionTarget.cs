using UnityEngine;

public partial class Locomotion
{
    /// <summary>
    /// Sets dir.x toward x; true once the hero is within stop_radius of it.
    /// </summary>
    bool MoveToTarget(float x, ref Vector3 dir)
    {
        if (Mathf.Abs(x - transform.position.x) <= stop_radius)
        {
            return true;
        }
        dir.x = x > transform.position.x ? 1 : -1;
        return false;
    }
}
