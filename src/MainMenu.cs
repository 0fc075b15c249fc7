/*
 * Runs the title screen. An intro image is hidden after one second, and buttons toggle the help,
 * credit and exit panels. The start button resets the shared playerTrash asset before loading the
 * game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private  playerTrash player;
    [SerializeField] private string sceneToLoad;
    [SerializeField] private GameObject image;

    [Header("Help Button")]
    [SerializeField] private GameObject helpButton;
    [SerializeField] private GameObject helpPanel;

    [Header("Credit Panel")]
    [SerializeField] private GameObject creditPanel;
    [SerializeField] private GameObject creditButton;
    
    [Header("Exit Button")]
    [SerializeField] private GameObject confirmExitPanel;

    void Start()
    {
        StartCoroutine(opening());
    }

    /// <summary>
    /// The asset keeps its values between scenes, so these lines give a new run an empty bag, no
    /// coins and the 10-piece limit of the first stage.
    /// </summary>
    public void startOnPress()
    {
        player.coin = 0;
        player.usableCoin = 0;
        player.SampahMax = 10;
        player.sampahNow = 0;
        SceneManager.LoadScene(sceneToLoad);
    }

    public void exitOnPress()
    {
        confirmExitPanel.SetActive(true);
        helpButton.SetActive(false);
    }

    public void creditOnPress()
    {
        creditPanel.SetActive(true);
    }

    public void helpOnPress()
    {
        helpPanel.SetActive(true);
        helpButton.SetActive(false);
        creditButton.SetActive(false);
    }

    /// <summary>
    /// Also closes the credit panel, so returning from help shows both buttons with no panel left
    /// open.
    /// </summary>
    public void exitHelpOnPress()
    {
        helpPanel.SetActive(false);
        helpButton.SetActive(true);
        creditPanel.SetActive(false);
        creditButton.SetActive(true);
    }

    public void confirmExitOnPress()
    {
        Application.Quit();
    }

    public void cancelExitOnPress()
    {
        confirmExitPanel.SetActive(false);
        helpButton.SetActive(true);

    }


    private IEnumerator opening()
    {
        yield return new WaitForSeconds(1f);
        image.SetActive(false);
    }
}
