/*
 * Runs a numbered scene event.
 */
using UnityEngine;

public class SpecialEvents : MonoBehaviour
{
    /// <summary>
    /// Swaps the positions of two location objects found by name, so each one takes the other's
    /// place.
    /// </summary>
    private void event1()
    {
        Vector3 fpos = GameObject.Find("Location0").transform.position;
        GameObject.Find("Location0").transform.position = GameObject.Find("Location0_Dialog").transform.position;
        GameObject.Find("Location0_Dialog").transform.position = fpos;
    }

    private void event2()
    {
        Vector3 fpos = GameObject.Find("Location0_Dialog").transform.position;
        GameObject.Find("Location0_Dialog").transform.position = GameObject.Find("Location0_Evening").transform.position;
        GameObject.Find("Location0_Evening").transform.position = fpos;
    }

    private void event3()
    {
        // Shows the Locomotion object's a and pauses the game.
        FindObjectOfType<Locomotion>().a.SetActive(true);
        Motherbase.paused = true;
    }

    /// <summary>
    /// The method is found by name, so id 1 runs event1, and an id with no matching method runs
    /// nothing.
    /// </summary>
    public void LaunchEvent(int id)
    {
        Invoke("event" + id, 0f);
    }
}
