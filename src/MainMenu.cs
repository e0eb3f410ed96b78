/*
 * Button handlers for the main menu. Play resets the shared respawn position and loads scene index
 * 1; the other buttons quit or open web pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private LastCheckPoint data;

    public void PlayGame()
    {
        // Uses the same vector the player gets in Awake, so a new game starts at the level start
        // rather than at the last checkpoint.
        data.Check = new Vector3(0.22f, 0.71f, - 29.29f);
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Debug.Log("quit");
        Application.Quit();
    }

    public void ItchBTN()
    {
        Application.OpenURL("https://itch.io/");
    }

    public void GgjBTN()
    {
        Application.OpenURL("https://globalgamejam.org/2022/games/mee-mii-2");
    }

    public void SettingsBTN()
    {
        
    }
}
