/*
 * Handles the in-game menu buttons and the Escape key. It resets the stored score, shows the sound
 * toggle's state, slides the exit and pause panels in or out with Time.timeScale set around them,
 * and reloads the scene or loads MainScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreScript : MonoBehaviour
{
   
    [SerializeField]
    private Animator pausePanel;
    [SerializeField]
    private Sprite[] SoundSprite;
    [SerializeField]
    private Button btnSoundOnOff;
    [SerializeField]
    private Animator exitPanelAnim;

    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("Score",0);
        
        if (PlayerPrefs.GetInt("IsMusicOn") == 1)
        {
            // SoundSprite[0] shows sound on and SoundSprite[1] shows sound off.
            btnSoundOnOff.image.sprite = SoundSprite[0];
        }
        else
        {
            btnSoundOnOff.image.sprite = SoundSprite[1];
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape always slides the exit dialog in. If play is paused, time resumes first, and
            // the coroutine pauses it again after its one-second wait.
            if (Time.timeScale != 0)
            {
                StartCoroutine(SlideInExitDialog());
            }
            else
            {
                Time.timeScale = 1;
                StartCoroutine(SlideInExitDialog());
            }
        }
    }

    IEnumerator SlideInExitDialog()
    {
        exitPanelAnim.Play("SlideIn");
        yield return CoroutineUtil.WaitForRealSecond(1.0f);
        Time.timeScale = 0;
    }

    IEnumerator SlideOutExitPanel()
    {
        Time.timeScale = 1;
        exitPanelAnim.Play("SlideOut");
        yield return CoroutineUtil.WaitForRealSecond(1.0f);
    }

    IEnumerator PlayPausePanelAnimation()
    {
        // timeScale is global and survives the reload, so it is restored before the scene
        // restarts.
        Time.timeScale = 1;
        pausePanel.Play("SlideOut");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1.0f));
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void ResetGame()
    {
        StartCoroutine(PlayPausePanelAnimation());
    }

    public void RefreshLevel()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void FinishedGame()
    {
        Application.LoadLevel("MainScreen");
    }

    public void DontQuitGame()
    {
        StartCoroutine(SlideOutExitPanel());
    }

    /// <summary>
    /// Flips the IsMusicOn flag that both target scripts check before playing their hit sound.
    /// </summary>
    public void SoundOnOff()
    {
        if (PlayerPrefs.GetInt("IsMusicOn") == 1)
        {
            btnSoundOnOff.image.sprite = SoundSprite[1];
            PlayerPrefs.SetInt("IsMusicOn", 0);
        }
        else
        {
            btnSoundOnOff.image.sprite = SoundSprite[0];
            PlayerPrefs.SetInt("IsMusicOn", 1);
        }
    }

}
