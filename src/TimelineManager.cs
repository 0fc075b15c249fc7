/*
 * Counts changeTime down each frame and loads sceneName once it reaches zero. The skip button sets
 * it to zero, so the next Update loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimelineManager : MonoBehaviour
{
    [SerializeField] private float changeTime;
    [SerializeField] private string sceneName;
     
    void Update()
    {
        changeTime -= Time.deltaTime;
        if(changeTime <= 0)
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    public void skipButtonOnPress()
    {
        changeTime = 0;
    }
}
