/*
 * Each frame, sets an audio source's volume from the distance between this object and the player,
 * so the sound is louder when the player is closer.
 */
using UnityEngine;

public class seaSound : MonoBehaviour
{
    public Transform playerTransform;
    public AudioSource audioSource;
    public float maxVolume = 0.1f; 
    public float minVolume;   

    public float maxDistance; 
    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(transform.position, playerTransform.position);
        // Maps distance maxDistance to 0 and distance 0 to 1; with maxDistance 10, distance 5
        // gives 0.5, so the volume lands halfway between minVolume and maxVolume.
        float volume = Mathf.InverseLerp(maxDistance, 0f, distance);
        volume = Mathf.Clamp01(volume);
        audioSource.volume = Mathf.Lerp(minVolume, maxVolume, volume);


    }
}
