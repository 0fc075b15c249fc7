/*
 * Plays UI, trash pop-up and coin clips through one shared AudioSource; each public method swaps
 * the source's clip and then plays it, so a new call cuts off whatever that source was already
 * playing.
 */
using UnityEngine;
using UnityEngine.UI;
public class soundPlayer : MonoBehaviour
{
    public AudioSource soundManager;

    [Header("UI Sound")]
    public AudioClip cancelSound;
    public AudioClip slideSound;
    public AudioClip buttonSound;

    [Header("trash Pop Up")]
    public AudioClip trashPopUp;

    [Header("coin Sound")]
    public AudioClip coindSound;


    /// <summary>
    /// The clip is assigned before Play because Play uses whichever clip the source holds at that
    /// moment.
    /// </summary>
    public void soundCancel()
    {
        soundManager.clip = cancelSound;
        soundManager.Play();
    }
    public void soundSlide()
    {
        soundManager.clip = slideSound;
        soundManager.Play();
    }
    public void soundButton()
    {
        soundManager.clip = buttonSound;
        soundManager.Play();
    }

    public void popUp()
    {
        soundManager.clip = trashPopUp;
        soundManager.Play();
    }

    public void soundCoin()
    {
        soundManager.clip = coindSound;
        soundManager.Play();
    }
}
