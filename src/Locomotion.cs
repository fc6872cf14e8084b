/*
 * Moves the player along one horizontal axis, either with keys or by walking toward a clicked
 * point or object, and keeps them inside the current Room's bounds. A click on a collider sets
 * interactable_target, and the player calls Interact(false) on it when MoveToTarget reports
 * arrival. The go_in_depth and go_from_depth flags play a walk into the background and back, with
 * Interact(true) at the far point. Motherbase flags block input during dialog, the book, pause,
 * transitions and cutscenes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public partial class Locomotion : MonoBehaviour
{
    public float multiplier;
    public Transform interactable_target;
    private float target_x;
    private bool have_noninteractable_target;
    public float stop_radius;
    public Transform nearest_target;

    public GameObject book;

    public GameObject pause;

    private Animator anim;
    private SpriteRenderer sprite;

    public GameObject[] levels;

    public float[] borders = new float[2];

    public bool go_in_depth;
    public bool go_from_depth;
    private float scale;
    private float y;
    public float depth_speed;

    public GameObject a;

    void Start()
    {
        y = -0.9f;
        scale = 1f;
        anim = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // Coming from the menu keeps the player where the scene placed them. Otherwise they start
        // at x -6.3.
        if (!Motherbase.from_menu)
        {
            transform.position = new Vector3(-6.3f, transform.position.y, transform.position.z);
        }
        Motherbase.from_menu = false;
        // location_id picks which level object to show, and Menu resets it to 0.
        levels[Motherbase.location_id].SetActive(true);
    }

    void Update()
    {
        Vector3 dir = Vector3.zero;

        if (!Motherbase.speaking && !Motherbase.book_opened && !Motherbase.paused && !go_in_depth && !go_from_depth && !Motherbase.transition && !Motherbase.cutscene)
        {
            dir = new Vector3(Input.GetAxisRaw("Horizontal"), 0, 0);

            // Any key movement cancels both click targets, so keys override click-walking.
            if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0.1f)
            {
                interactable_target = null;
                have_noninteractable_target = false;
            }
            else if (Input.GetMouseButtonDown(0))
            {
                Vector3 mouse_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Clicks above world y 1.5 are ignored.
                if (mouse_pos.y < 1.5f)
                {
                    Click();
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Pause();
            }

            if (nearest_target != null)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    have_noninteractable_target = false;
                    interactable_target = null;
                    nearest_target.GetComponent<Interactable>().Interact(false);
                }
                // The nearby target is dropped once it is more than twice stop_radius away
                // horizontally.
                if (Mathf.Abs(nearest_target.position.x - transform.position.x) > stop_radius * 2)
                {
                    nearest_target = null;
                }
            }
        }

        // Scale goes from 1 to 0.9 while y goes from -0.9 to -0.25 at matching rates, so both
        // finish after 1/depth_speed seconds. For example, with depth_speed 2 this takes 0.5 s.
        // Setting dir.y only drives the walk animation, because y overwrites the position's height
        // below.
        if (go_in_depth)
        {
            scale -= 0.1f * Time.deltaTime * depth_speed;
            y += 0.65f * Time.deltaTime * depth_speed;
            scale = Mathf.Clamp(scale, 0.9f, 1f);
            y = Mathf.Clamp(y, -0.9f, -0.25f);
            dir.y = 1;

            if (scale <= 0.9f)
            {
                // interactable_target must be set whenever go_in_depth is true.
                interactable_target.GetComponent<Interactable>().Interact(true);
                interactable_target = null;
                go_from_depth = true;
                go_in_depth = false;
            }
        }
        else if (go_from_depth)
        {
            y -= 0.65f * Time.deltaTime * depth_speed;
            scale += 0.1f * Time.deltaTime * depth_speed;
            scale = Mathf.Clamp(scale, 0.9f, 1f);
            y = Mathf.Clamp(y, -0.9f, -0.25f);
            dir.y = 1;

            if (scale >= 1f)
            {
                go_from_depth = false;
            }
        }
        else
        {
            scale = 1f;
            y = -0.9f;
        }


        // Click-walking waits while a depth walk is playing.
        if (interactable_target != null && !go_in_depth && !go_from_depth)
        {
            if (MoveToTarget(interactable_target.position.x, ref dir))
            {
                interactable_target.GetComponent<Interactable>().Interact(false);
            }
        }
        if (have_noninteractable_target)
        {
            if (MoveToTarget(target_x, ref dir))
            {
                have_noninteractable_target = false;
            }
        }

        transform.position += dir * multiplier;
        // Room is looked up every frame, so the bounds follow whichever Room is present.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, FindObjectOfType<Room>().min_x, FindObjectOfType<Room>().max_x),
                                            y,
                                            transform.position.z);

        transform.localScale = new Vector3(scale, scale, 1f);

        if (Input.GetKeyDown(KeyCode.Q) && !Motherbase.current_quests.Contains(0))
        {
            Motherbase.current_quests.Add(0);
        }

        anim.SetFloat("MoveMagn", dir.magnitude);
        // The sprite faces the way of travel, except during depth walks, where dir.y alone would
        // flip it right.
        if (dir.magnitude > 0.1f && !go_in_depth && !go_from_depth)
        {
            sprite.flipX = dir.x < 0;
        }
    }

    /// <summary>
    /// Opening the book is refused during dialog and cancels any walk target.
    /// </summary>
    public void OpenBook()
    {
        if (!Motherbase.speaking)
        {
            Motherbase.book_opened = true;
            book.SetActive(true);
            have_noninteractable_target = false;
            interactable_target = null;
        }
    }

    void Click()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit target;

        // Physics.Raycast hits only 3D colliders. A miss turns the click into a walk to that world
        // x.
        if (Physics.Raycast(ray, out target))
        {
            interactable_target = target.transform;
            have_noninteractable_target = false;
        }
        else
        {
            interactable_target = null;
            have_noninteractable_target = true;
            target_x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        }
    }

    public void Pause()
    {
        // The flag and the pause object are toggled separately, so they stay in step only if
        // nothing else changes either one.
        Motherbase.paused = !Motherbase.paused;
        pause.SetActive(!pause.activeSelf);
    }

    public void MainMenu()
    {
        // paused is static and would stay true after the scene load, so it is cleared first.
        Motherbase.paused = false;
        SceneManager.LoadScene(0);
    }

    public void Step()
    {
        GetComponent<AudioSource>().Play();
    }
}
