/*
 * Runs the shop keeper, whose offer depends on GameManager.currentLevel: closed in anorganik, a
 * broom in organik, and extra seconds in timer and sorting while the clock is above 0. Space in
 * range writes the offer, frees the cursor and locks the camera so a button can be clicked. The
 * button handler checks usableCoin and starts ContextClue, which pays, grants the item, refreshes
 * the coin text through GameManager.coinUpdate and shows the clue for 3 s. Leaving the trigger
 * locks the cursor again and re-enables camera orbit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class orangWarung : MonoBehaviour
{
    [SerializeField] private bool isRange;
    [SerializeField] private GameObject textPanel;
    [SerializeField] private Text text;
    [SerializeField] private Player player;
    [SerializeField] private playerTrash playerStat;
    [SerializeField] private GameManager manager;
    [SerializeField] private Animator orangWarungAnim;
    /// <summary>
    /// Price of the pending purchase, set by a button handler before ContextClue starts.
    /// </summary>
    private int harga;

    [Header("Transition Posistion")]
    [SerializeField] private GameObject image;
    /// <summary>
    /// Raised by 100 on entering the trigger and lowered by 100 on leaving, so enters and exits
    /// must alternate to keep it in place.
    /// </summary>
    private RectTransform imagePos;

    [Header("Sapu")]
    [SerializeField] private int hargaSapu;
    [SerializeField] private GameObject sapuButton;

    [Header("Tambahan Waktu")]
    [SerializeField] private float addWaktu;
    [SerializeField] private int hargaWaktu;
    [SerializeField] private GameObject waktuButton;

    [Header("Context Clue")]
    [SerializeField] private Text contextText;
    [SerializeField] private GameObject contextClue;
    [SerializeField] private soundPlayer buySound;

    void Start()
    {
        imagePos = image.GetComponent<RectTransform>();
    }

    void Update()
    {
        if(isRange && Input.GetKeyDown(KeyCode.Space))
        {
            if(manager.currentLevel == level.anorganik)
            {
                text.text = "Halo, kami sedang tutup. Kembali lagi nanti !";
            }

            else if(manager.currentLevel == level.organik && !player.sapu)
            {
                player.isRotate = false;
                text.text = "Halo, kami ada jual sapu. Apakah kamu mau membelinya seharga " + hargaSapu.ToString() +" koin ?";
                sapuButton.SetActive(true);
                Cursor.lockState = CursorLockMode.None;
                
            }

            else if(manager.currentLevel == level.organik && player.sapu)
            {
                text.text = "Semangat !";
            }

            else if(manager.currentLevel == level.timer || manager.currentLevel == level.sorting)
            {
                // Time is sold only while the clock is above 0, so a run that has already timed
                // out cannot be extended.
                if(manager.startingTime > 0)
                {
                    player.isRotate = false;
                    text.text = "Halo, kami ada menjual tambahan waktu sebanyak " + addWaktu.ToString()+ " detik seharga " + hargaWaktu.ToString() 
                        +" koin,tertarik untuk membelinya ?";
                    waktuButton.SetActive(true);
                    Cursor.lockState = CursorLockMode.None;
                }
                else
                {
                    text.text = "Maaf, toko kami sudah tutup untuk hari ini...";
                }
                
            }
            // The panel opens for any stage, including anorganik with its closed message.
            textPanel.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        isRange = true;
        imagePos.anchoredPosition3D += new Vector3(0, 100, 0); 
    }

    void OnTriggerExit(Collider other)
    {
        isRange = false;
        textPanel.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        imagePos.anchoredPosition3D -= new Vector3(0, 100, 0);
        player.isRotate = true;
    }

    /// <summary>
    /// The button is hidden whether or not the player could pay; with too few coins the cursor is
    /// locked again and nothing is spent.
    /// </summary>
    public void sapuButtonOnPress()
    {
        if(playerStat.usableCoin >= hargaSapu)
        {
            harga = hargaSapu;
            StartCoroutine(ContextClue());
        } else
        {
            Cursor.lockState = CursorLockMode.Locked;
            text.text = "Ups, sepertinya koin anda tidak cukup...";
        }
        sapuButton.SetActive(false);
    }

    public void waktuButtonOnPress()
    {
        if (playerStat.usableCoin >= hargaWaktu)
        {
            harga = hargaWaktu;
            StartCoroutine(ContextClue());
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            text.text = "Ups, sepertinya koin anda tidak cukup...";
        }
        waktuButton.SetActive(false);
    }

    public IEnumerator ContextClue()
    {
        // The item is picked by comparing harga with each price, and the stage: the broom is only
        // sold in organik, so equal prices still buy time in timer and sorting.
        if(harga == hargaSapu && manager.currentLevel == level.organik)
        {
            orangWarungAnim.SetTrigger("buying");
            orangWarungAnim.ResetTrigger("idle");
            contextText.text = "-" + harga.ToString() + " Koin";
            Cursor.lockState = CursorLockMode.Locked;
            text.text = "Terima Kasih !";
            sapuButton.SetActive(false);
            // Spends from usableCoin; for example, 50 coins and a price of 20 leave 30, shown as
            // "030".
            playerStat.usableCoin -= hargaSapu;
            manager.coinUpdate();
            player.sapu = true;
        } else if (harga == hargaWaktu)
        {
            orangWarungAnim.SetTrigger("buying");
            orangWarungAnim.ResetTrigger("idle");
            contextText.text = "-" + harga.ToString() + " Koin\n+1 Menit";
            Cursor.lockState = CursorLockMode.Locked;
            text.text = "Terima Kasih !";
            waktuButton.SetActive(false);
            playerStat.usableCoin -= hargaWaktu;
            manager.coinUpdate();
            // Adds addWaktu seconds to GameManager's countdown; for example, 30 s left plus
            // addWaktu 60 gives 90 s, shown as 01:30.
            manager.startingTime += addWaktu;
        }
        // Runs after either purchase: the sound, the clue for 3 s, then the keeper back to idle.
        buySound.soundCoin();
        contextClue.SetActive(true);
        yield return new WaitForSeconds(3f);
        orangWarungAnim.SetTrigger("idle");
        orangWarungAnim.ResetTrigger("buying");
        contextClue.SetActive(false);
    }
}
