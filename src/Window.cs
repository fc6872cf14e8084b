using UnityEngine;

public class Window : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The first shine comes after 10 seconds; SetTrigger reschedules itself every 10 seconds
        // after that.
        Invoke("SetTrigger", 10f);
    }

    void SetTrigger()
    {
        GetComponent<Animator>().SetTrigger("Shine");
        Invoke("SetTrigger", 10f);
    }
}
