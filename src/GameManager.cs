/*
 * Drives the stage sequence at the drop-off point. Pressing Space inside its trigger runs
 * prepareLevel, which banks the bag's coins, fades the screen, empties the bag and moves to the
 * next stage: anorganik, organik, timer, sorting, then end. Update writes the mission text,
 * advances the three sorting batches and runs the countdown that pickBox and orangWarung read
 * through startingTime and currentLevel. The playerTrash asset holds the bag count and coins
 * shared with those scripts, and Player.isPick is set here to freeze movement until the hand-in
 * coroutine ends. Escape opens a pause menu that stops time until ResumeOnPress or
 * mainMenuOnPress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by any collider entering this object's trigger and cleared when it leaves; see
    /// OnTriggerEnter and OnTriggerExit.
    /// </summary>
    [SerializeField] private bool inRange;
    [SerializeField] private Text coinText;
    [SerializeField] private Text misiText;
    [SerializeField] private playerTrash player;
    [SerializeField] private Player isMove;
    [SerializeField] private Animator transition;
    [SerializeField] private Transform playerPos;
    [SerializeField] private string sceneToLoad;
    public level currentLevel;

    /// <summary>
    /// Starts true, so the sorting clock stays still until prepareLevel clears it. The timer
    /// stage's countdown does not check it; see Update.
    /// </summary>
    [SerializeField] private bool timeEnd = true;
    /// <summary>
    /// startingTime is also read by pickBox, which refuses every pick while it is 0 or less. Its
    /// inspector value must therefore be positive for the anorganik and organik stages, where
    /// nothing counts it down.
    /// </summary>
    [Header("Timer")]
    public float startingTime;
    [SerializeField] private GameObject panelTimer;
    [SerializeField] private Text timerText;

    /// <summary>
    /// Sorting batch: 0 styrofoam, 1 kardus, 2 kantong plastik. Update moves it on, and pickBox
    /// only accepts the item matching it.
    /// </summary>
    [Header("Sorting")]
    public int index;
    [Header("Sorting")]
    public int jumlahSampahSorting;
    /// <summary>
    /// Item groups switched on one per batch: styrofoam when sorting starts, kardus at 5 pieces,
    /// kresek at 10.
    /// </summary>
    [SerializeField] private GameObject styrofoam;
    [SerializeField] private GameObject kardus;
    [SerializeField] private GameObject kresek;

    [Header("Ending Screen")]
    [SerializeField] private GameObject endScreenPanel;
    [SerializeField] private Text endScreenText;
    [SerializeField] private bgSound backGroundSound;

    [Header("Context Clue")]
    public Text contextText;
    public GameObject contextClue;
    [SerializeField] private soundPlayer coinSound;

    [Header("Pause Menu")]
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private Animator pauseAnim;
    [SerializeField] private RectTransform imagePos;
    [SerializeField] private GameObject exitText;
    [SerializeField] private soundPlayer sound;
    [SerializeField] private AudioSource pauseSliderSound;
    [SerializeField] private bool isText;

    void Start()
    {
        // The first stage; MainMenu.startOnPress sets SampahMax to 10 for it.
        currentLevel = level.anorganik;
        misiText.text = "Kumpulkan Sampah Anorganik\nJangan Salah Ambil, Koinmu Akan Berkurang!";
    }

    void Update()
    {
        // isPick freezes the player's movement until prepareLevel has finished the hand-in, and
        // keeps a second Space from starting another hand-in meanwhile.
        if (inRange && !isMove.isPick && Input.GetKeyDown(KeyCode.Space))
        {
            isMove.isPick = true;
            // The idle pose is forced here because Player.Update returns early while isPick is
            // true and would not switch the animation itself.
            isMove.playerAnim.SetTrigger("idle");
            isMove.playerAnim.ResetTrigger("jogging");
            StartCoroutine(prepareLevel());
        }

        // The pauseMenu check keeps a second Escape from shifting imagePos up again while the game
        // is already paused.
        if (Input.GetKeyDown(KeyCode.Escape) && !pauseMenu.activeSelf)
        {
            pauseSliderSound.enabled = true;
            pause();
        }

        // Shown when the bag is full. During sorting, a batch text below overwrites it in the same
        // frame until the bag reaches 15.
        if (player.sampahNow == player.SampahMax)
        {
            misiText.text = "Tas Penuh!\nSegera Buang Sampah Pada Tempatnya!";
        }

        // Batches end at 5, 10 and 15 pieces of the running bag count, which prepareLevel set to 0
        // before sorting began. Example: at index 1 with sampahNow 7, jumlahSampahSorting is 10 -
        // 7 = 3 and the text asks for 3 Kardus.
        if (currentLevel == level.sorting)
        {
            if (index == 0 && player.SampahMax != 5)
            {
                jumlahSampahSorting = 5 - player.sampahNow;
                misiText.text = "Kumpulkan " + jumlahSampahSorting.ToString() + " Sampah Styrofoam";
            }

            else if (index == 1 && player.sampahNow != 10)
            {
                jumlahSampahSorting = 10 - player.sampahNow;
                misiText.text = "Kumpulkan " + jumlahSampahSorting.ToString() + " Sampah Kardus";
            }

            else if (index == 2 && player.sampahNow != player.SampahMax)
            {
                jumlahSampahSorting = 15 - player.sampahNow;
                misiText.text = "Kumpulkan " + jumlahSampahSorting.ToString() + " Sampah Kantong Plastik";
            }

            // Finishing a batch unlocks the next item group, moves index on and resets the clock
            // to 241 seconds, shown as 04:01. The last batch has no step here; it ends when the
            // bag is handed in.
            if (index == 0 && player.sampahNow == 5)
            {
                kardus.SetActive(true);
                index++;
                startingTime = 241;
            }

            else if (index == 1 && player.sampahNow == 10)
            {
                kresek.SetActive(true);
                index++;
                startingTime = 241;
            }
        }

        // && binds tighter than ||, so the timer stage counts down every frame, while sorting
        // counts only while time is left and timeEnd is false. Once the value drops below 0 it is
        // held at 0 and timeEnd is set.
        if (currentLevel == level.timer || currentLevel == level.sorting && startingTime > 0 && timeEnd != true)
        {
            startingTime -= Time.deltaTime;
            if (startingTime < 0)
            {
                startingTime = 0;
                timeEnd = true;
            }
            setTimerText();
        }
    }

    /// <summary>
    /// Runs once per Space press at the drop-off. Outside sorting it shows the coin gain for 2 s,
    /// starts the fade, waits 1 s more and empties the bag, so sampahNow is 0 when the next stage
    /// begins. In sorting these waits are skipped and the bag count is kept, because the ending
    /// text reads it.
    /// </summary>
    IEnumerator prepareLevel()
    {
        gameObject.GetComponent<BoxCollider>().isTrigger = false;
        contextText.text = "+" + player.coin.ToString() + " Koin";
        if (currentLevel != level.sorting)
        {
            coinSound.soundCoin();
            contextClue.SetActive(true);
        }

        // Pending coins are banked into usableCoin, the balance orangWarung spends from. For
        // example, coin 12 and usableCoin 30 give 42, shown as "042".
        player.usableCoin += player.coin;
        player.coin = 0;
        coinUpdate();
        
        if (currentLevel != level.sorting)
        {
            yield return new WaitForSeconds(2f);
            contextClue.SetActive(false);
            transition.SetTrigger("start");
        }
        if (currentLevel != level.sorting)
        {
            yield return new WaitForSeconds(1f);
            player.sampahNow = 0;
        }

        // Each branch sets up the following stage: bag limit 15 for organik; 20 and a 302 s clock
        // (05:02) for timer; 15, a 242 s clock and the styrofoam group for sorting.
        if (currentLevel == level.anorganik)
        {
            currentLevel = level.organik;
            player.SampahMax = 15;
            misiText.text = "Kumpulkan Sampah Organik\nJangan Salah Ambil, Koinmu Akan Berkurang!";
        }

        else if (currentLevel == level.organik)
        {
            currentLevel = level.timer;
            player.SampahMax = 20;
            misiText.text = "Kumpulkan Sampah Apa Saja\nSebelum Waktu Habis!";
            startingTime = 302;
            panelTimer.SetActive(true);
        }

        else if (currentLevel == level.timer)
        {
            styrofoam.SetActive(true);
            currentLevel = level.sorting;
            index = 0;
            player.SampahMax = 15;
            startingTime = 242;
            panelTimer.SetActive(true);
        }

        else if (currentLevel == level.sorting)
        {
            // Handing in during sorting ends the game at once. The praise text needs all 15
            // pieces; otherwise the general message is shown. After 45 s the cursor is freed and
            // sceneToLoad is loaded.
            currentLevel = level.end;
            if (player.sampahNow == 15)
            {
                endScreenText.text = "Kerja bagus!\n\nTerimakasih atas dedikasimu dalam membersihkan lingkungan.\n" +
                    "Dengan setiap sampah yang kamu kumpulkan, kamu membuat dunia ini menjadi tempat yang lebih baik untuk kita semua.\n\n" +
                    "Kamu adalah contoh yang baik bagi orang lain.";
            }
            else
            {
                endScreenText.text = "Membuang sampah pada tempatnya adalah langkah kecil yang dapat membuat perbedaan besar.\n" +
                "Marilah kita semua berkomitmen untuk melakukannya dan menginspirasi orang lain untuk mengikuti jejak kita.";
            }

            endScreenPanel.SetActive(true);
            backGroundSound.endingSound();
            yield return new WaitForSeconds(45f);
            Cursor.lockState = CursorLockMode.None;
            SceneManager.LoadScene(sceneToLoad);
        }

        if (currentLevel != level.end)
        {
            // The player is moved to a fixed point while the screen is faded, and the fade is
            // lifted a second later.
            playerPos.position = new Vector3(519.5f, 26.3f, 314.6f);
            yield return new WaitForSeconds(1f);
            transition.SetBool("start", false);
            // The clock is cleared to run after the fade, also for sorting when the timer stage
            // ran out.
            if (currentLevel == level.timer || currentLevel == level.sorting)
            {
                timeEnd = false;
            }
        }
        // Restoring the trigger and clearing isPick lets the player move again and start the next
        // hand-in.
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
        isMove.isPick = false;
    }

    /// <summary>
    /// Pads usableCoin to three digits: 7 gives "007", 42 gives "042", 150 gives "150".
    /// </summary>
    public void coinUpdate()
    {
        if (player.usableCoin < 10)
        {
            coinText.text = "00" + player.usableCoin.ToString();
        }

        else if(player.usableCoin < 100)
        {
            coinText.text = "0" + player.usableCoin.ToString();
        }

        else if (player.usableCoin >= 100)
        {
            coinText.text = "" + player.usableCoin.ToString();
        }
    }

    /// <summary>
    /// Formats the remaining seconds as mm:ss; for example, 125.7 gives minutes 2 and seconds 5, so
    /// "02:05". At 0 or below it shows the time-out texts instead.
    /// </summary>
    private void setTimerText()
    {
        if (startingTime > 0)
        {
            float minutes = Mathf.FloorToInt(startingTime / 60);
            float seconds = Mathf.FloorToInt(startingTime % 60);

            timerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }

        else if(startingTime <= 0)
        {
            timerText.text = "Times Up!";
            misiText.text = "Waktu Habis!\nSegera Buang Sampah Pada Tempatnya!";
        }
    }

    /// <summary>
    /// imagePos goes up 1000 here and down by the same amount on resume or exit to menu, so the
    /// pair must stay balanced. Time.timeScale 0 freezes deltaTime-based movement, the countdown
    /// and WaitForSeconds waits.
    /// </summary>
    private void pause()
    {
        imagePos.anchoredPosition3D += new Vector3(0, 1000, 0);
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
    }

    /// <summary>
    /// Needs two presses. The first shows exitText as a prompt. The second restores imagePos and
    /// timeScale, which carries over into the loaded scene, and then loads sceneToLoad.
    /// </summary>
    public void mainMenuOnPress()
    {
        if(!isText)
        {
            exitText.SetActive(true);
            isText = true;
        }
        else if (isText)
        {
            isText = false;
            imagePos.anchoredPosition3D -= new Vector3(0, 1000, 0);
            Time.timeScale = 1;
            SceneManager.LoadScene(sceneToLoad);
        }
        
    }

    /// <summary>
    /// timeScale is set back to 1 before resume starts, because its WaitForSeconds runs on scaled
    /// time and would not end at 0.
    /// </summary>
    public void ResumeOnPress()
    {
        Cursor.lockState = CursorLockMode.Locked;
        imagePos.anchoredPosition3D -= new Vector3(0, 1000, 0);
        Time.timeScale = 1;
        StartCoroutine(resume());
    }

    /// <summary>
    /// Lets the isOff animation play for a second, then hides the menu and exit prompt and resets
    /// isText, so the next menu press asks again.
    /// </summary>
    private IEnumerator resume()
    {
        pauseAnim.SetTrigger("isOff");
        yield return new WaitForSeconds(1f);
        isText = false;
        exitText.SetActive(false);
        pauseMenu.SetActive(false);
        pauseAnim.ResetTrigger("isOff");
        pauseSliderSound.enabled = false;
    }

    /// <summary>
    /// Plays the slider sound; pauseSliderSound is enabled only from Escape until resume finishes.
    /// </summary>
    public void sliderPauseSound()
    {
        pauseSliderSound.Play();
    }

    /// <summary>
    /// Any collider counts here; no tag or layer is checked.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        inRange = true;
    }

    void OnTriggerExit(Collider other)
    {
        inRange = false;
    }
}
