/*
 * Switches between the menu and game scenes by name and swaps the clip on the AudioSource of the
 * MenuMusicSingleton found in Awake. The music changes need that object to be present when Awake
 * runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    // audio
    MenuMusicSingleton menuMusicManager;
    AudioSource source;
    public AudioClip menuMusic;
    public AudioClip deathMusic;

    private void Awake()
    {
        menuMusicManager = FindObjectOfType<MenuMusicSingleton>();
        source = menuMusicManager.GetComponent<AudioSource>();
    }

    public void loadGameOverMenu()
    {
        SceneManager.LoadScene("UI - Game Over");
        source.clip = deathMusic;
        source.Play();
    }

    public void loadMainMenu()
    {
        SceneManager.LoadScene("UI - Main Menu");
        // Restarts the menu music only when a different clip is loaded, so coming back to the main
        // menu while the menu theme is already playing does not restart it.
        if(source.clip.name != "KP_Music_Menutheme")
        {
            source.clip = menuMusic;
            source.Play();
        }
    }

    public void loadCreditsMenu()
    {
        SceneManager.LoadScene("UI - Credits");
    }

    public void loadControlsMenu()
    {
        SceneManager.LoadScene("UI - Controls");
    }

    public void loadHighScoreMenu()
    {
        SceneManager.LoadScene("UI - Highscore");
    }

    public void loadPlay()
    {
        SceneManager.LoadScene("Play");
    }

    public void loadEnterNameMenu()
    {
        SceneManager.LoadScene("UI - Enter Name");
    }

    public void loadSelectGameTypeMenu()
    {
        SceneManager.LoadScene("UI - Game Type Menu");
    }

}
