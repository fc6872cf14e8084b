/*
 * Main menu buttons that start scene 1, quit, or swap between the main, options and credits
 * panels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject main_menu;
    public GameObject options;
    public GameObject credits;

    public void NewGame()
    {
        SceneManager.LoadScene(1);
    }

    private void Start()
    {
        // Resets the location and sets from_menu, so Locomotion keeps the player's scene position
        // on the first load.
        Motherbase.location_id = 0;
        Motherbase.from_menu = true;
    }

    public void Credits()
    {
        main_menu.SetActive(false);
        credits.SetActive(true);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Options()
    {
        main_menu.SetActive(false);
        options.SetActive(true);
    }

    public void Back()
    {
        options.SetActive(false);
        credits.SetActive(false);
        main_menu.SetActive(true);
    }
}
