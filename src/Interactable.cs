/*
 * Becomes the hero's nearest target whenever it is within stop_radius of the hero on x. When used,
 * it either hands itself to the hero for the depth walk, changes location by reloading scene 1
 * with a new location_id, or opens a dialog with its own lines.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A character or a door. Interact(false) on one in the depth starts the depth walk, which calls Interact(true).
/// </summary>
public class Interactable : MonoBehaviour
{
    public int[] lines;
    public bool in_depth;
    public bool door;
    public int location_id;

    private Locomotion hero;

    void Start()
    {
        hero = FindObjectOfType<Locomotion>();
    }

    void Update()
    {
        // Every interactable checks this each frame; when several are in range, the last one
        // updated wins.
        if (Mathf.Abs(transform.position.x - hero.transform.position.x) <= hero.stop_radius)
        {
            hero.nearest_target = transform;
        }
    }

    public void Interact(bool from_depth)
    {
        if (in_depth && !from_depth)
        {
            hero.interactable_target = transform;
            hero.go_in_depth = true;
            return;
        }
        hero.interactable_target = null;
        if (door)
        {
            Motherbase.location_id = location_id;
            SceneManager.LoadScene(1);
        }
        else
        {
            Motherbase.speaking = true;
            FindObjectOfType<LinesBackground>().LoadLines(lines, true);
        }
    }
}
