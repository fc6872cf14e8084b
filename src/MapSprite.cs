/*
 * Passes a mouse click on this sprite to its parent's EventStart.
 */
using UnityEngine;

public class MapSprite : MonoBehaviour
{
    void OnMouseDown()
    {
        transform.parent.GetComponent<EventStart>().OnMouseDown();
    }
}
