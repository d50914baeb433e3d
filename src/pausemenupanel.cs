/*
 * Pause shows the pause menu and freezes scaled time, and Resume hides it and restores normal
 * speed. menu loads the scene named NewMainmanu, and Exit quits the application.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pausemenupanel : MonoBehaviour
{
    [SerializeField] GameObject pausemenu;

    public void Pause()
    {
        pausemenu.SetActive(true);
        // A time scale of 0 halts everything driven by Time.deltaTime or WaitForSeconds, such as
        // the oxygen drain, though Update still runs.
        Time.timeScale = 0f;
    }
    public void menu()
    {
        SceneManager.LoadScene("NewMainmanu");
       
        // Time.timeScale is global and survives scene loads, so it must be reset here or the menu
        // scene would stay frozen.
        Time.timeScale = 1f;
    }
    public void Resume()
    {
        pausemenu.SetActive(false);
        Time.timeScale = 1f;
    }
    public void Exit()
    {
        Application.Quit();
    }
   
 }
