/*
 * Switches the background music to the ending clip. endingSound lowers the volume by one frame's
 * deltaTime, waits a second, then plays endSound at volume 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class bgSound : MonoBehaviour
{
    [SerializeField] private AudioSource audioPlayer;
    [SerializeField] private AudioClip startSound;
    [SerializeField] private AudioClip endSound;

    public void endingSound()
    {
        StartCoroutine(soundEnd());
    }

    private IEnumerator soundEnd()
    {
        audioPlayer.volume -= Time.deltaTime;
        yield return new WaitForSeconds(1f);
        audioPlayer.clip = endSound;
        audioPlayer.Play();
        audioPlayer.volume = 0.5f;
    }
}
