/*
 * Runs a talking character. While the player is inside its trigger, Space shows npcText in the
 * shared panel, and entering or leaving pauses or resumes the walk animator held in position. Both
 * animators are optional and checked for null, and npcPanel is hidden on every exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class npc : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private Animator position;
    [SerializeField] private bool inRange;
    [SerializeField] private GameObject npcPanel;
    [SerializeField] private Text text;
    [SerializeField] private string npcText;

    void Update()
    {
        if (inRange && Input.GetKeyDown(KeyCode.Space))
        {
            text.text = npcText;
            npcPanel.SetActive(true);
            if(anim != null)
            {
                anim.SetTrigger("talking");
                anim.ResetTrigger("idle");
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
         inRange = true;
        if(position != null && anim != null)
        {
            // Speed 0 freezes the path animation, so the character stands still while the player
            // is in range.
            position.speed = 0;
            anim.SetTrigger("idle");
            anim.ResetTrigger("walking");
        } else if (position != null)
        {
            position.speed = 0;
        }
    }

    void OnTriggerExit(Collider other)
    {
        inRange = false;
        if (position != null && anim != null)
        {
            position.speed = 1;
            anim.SetTrigger("walking");
            anim.ResetTrigger("idle");
            anim.ResetTrigger("talking");
        } else if (anim != null)
        {
            anim.SetTrigger("idle");
            anim.ResetTrigger("talking");
        } else if (position != null)
        {
            position.speed = 1;
        }
        npcPanel.SetActive(false);
    }
}
