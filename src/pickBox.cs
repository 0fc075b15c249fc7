/*
 * Handles one pickable piece of trash. Entering its trigger shows the item's name panel. Space
 * picks it if the bag has room, the clock is above 0, the broom is owned when needSapu is set,
 * and, in sorting, the item matches the current batch. pickTrash freezes the player through
 * Player.isPick, updates the bag and the pending coins in playerTrash by stage, and deactivates
 * the item after 6 s; GameManager later banks those coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class pickBox : MonoBehaviour
{
    public bool inRange;
    public playerTrash player;
    public Sampah sampah;
    public GameObject panel;
    public Text text;
    [SerializeField] private GameManager manager;
    [SerializeField] private Player playerEquipment;
    [SerializeField] private Player playerAnim;
    [SerializeField] private GameObject contextPanel;
    [SerializeField] private Text contextPanelText;
    [SerializeField] private soundPlayer popUp;

    private void Start()
    {
        // When a SoundManager object exists, its sound player is looked up by name and replaces
        // the inspector value.
        if(GameObject.Find("SoundManager") != null)
        {
            popUp = GameObject.Find("SoundManager").GetComponent<soundPlayer>();
        }
    }

    void Update()
    {
        if (inRange && Input.GetKeyDown(KeyCode.Space) && player.sampahNow < player.SampahMax && manager.startingTime > 0)
        {
            // The broom test comes first, so an item with needSapu skips the sorting match below.
            // Without the broom, Space does nothing and no message is shown.
            if (sampah.needSapu && playerEquipment.sapu)
            {
                StartCoroutine(pickTrash());
            }
            else if (sampah.needSapu && !playerEquipment.sapu)
            {
                return;
            }

            else if(manager.currentLevel == level.sorting)
            {
                // Names are compared with the exact strings set in the Sampah assets, one per
                // batch index.
                if(manager.index == 0 && sampah.nama == "Styrofoam")
                {
                    StartCoroutine(pickTrash());
                }

                else if(manager.index == 1 && sampah.nama == "Kardus")
                {
                    StartCoroutine(pickTrash());
                }

                else if(manager.index == 2 && sampah.nama == "Kantong Plastik")
                {
                    StartCoroutine(pickTrash());
                } else
                {
                    contextPanelText.text = "Sampah Tidak Sesuai!";
                    contextPanel.SetActive(true);
                }
            }

            else
            {
                StartCoroutine(pickTrash());
            }
        }

        else if (inRange && Input.GetKeyDown(KeyCode.Space) && player.sampahNow >= player.SampahMax && manager.startingTime > 0)
        {
            contextPanelText.text = "Tas Penuh!\nSegera Buang Sampah di Tempat Sampah!";
            contextPanel.SetActive(true);
        }

        else if (inRange && Input.GetKeyDown(KeyCode.Space) && manager.startingTime <= 0) 
        {
            contextPanelText.text = "Waktu Habis!\nSegera Buang Sampah di Tempat Sampah!";
            contextPanel.SetActive(true);
        }
    }

    IEnumerator pickTrash()
    {
        playerAnim.isPick = true;
        playerAnim.playerAnim.SetTrigger("pickup");
        playerAnim.playerAnim.ResetTrigger("idle");
        playerAnim.playerAnim.ResetTrigger("jogging");
        panel.SetActive(false);
        // Clearing inRange keeps a second Space from picking the same item again during the 6 s
        // wait.
        inRange = false;
        // The bag count grows on every pick, whether the item earns coins or costs them.
        player.sampahNow += 1;
        // The right category earns koin. The wrong category takes koin back only while coin is
        // above 0, floored at 0: coin 3 and koin 5 give -2, then 0. The timer stage pays for any
        // item, and sorting changes no coins.
        if (manager.currentLevel == level.anorganik && sampah.isAnorganik == true)
        {
            player.coin += sampah.koin;
        }

        else if (manager.currentLevel == level.anorganik && sampah.isAnorganik == false && player.coin > 0)
        {
            player.coin -= sampah.koin;
            if (player.coin < 0)
            {
                player.coin = 0;
            }
        }

        else if(manager.currentLevel == level.organik && sampah.isAnorganik == false)
        {
            player.coin += sampah.koin;
        } else if(manager.currentLevel == level.organik && sampah.isAnorganik == true && player.coin > 0)
        {
            player.coin -= sampah.koin;
            if (player.coin < 0)
            {
                player.coin = 0;
            }
        }

        else if(manager.currentLevel == level.timer)
        {
            player.coin += sampah.koin;
        }

        // After the pick animation the player is released and the item is switched off, not
        // destroyed.
        yield return new WaitForSeconds(6f);
        playerAnim.isPick = false;
        playerAnim.playerAnim.SetTrigger("idle");
        playerAnim.playerAnim.ResetTrigger("pickup");
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        inRange = true;
        if(sampah != null)
        {
            text.text = sampah.nama;
        }
        popUp.popUp();
        panel.SetActive(true);
    }

    void OnTriggerExit(Collider other)
    {
        inRange = false;
        panel.SetActive(false);
        contextPanel.SetActive(false);
    }
}
