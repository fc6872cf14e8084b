/*
 * Horizontal bounds that Locomotion clamps the player's x into.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public float min_x;
    public float max_x;
}
