/*
 * These tests play the game through text commands (click, go, press, wait, walk) passed to
 * Commands.Do, which returns the screen text after each one. They check that text, the sound cues
 * written to the console, and the shared state in Scenes.Run, the Bin's GameManager and the
 * player. The helpers chain commands: InGame restarts from the menu and clicks through to the game
 * scene, while HandIn and Pick walk to an object, press Space and wait until the action has
 * finished. The state is static, so every test begins with Commands.Begin or InGame.
 */
using System;
using System.IO;
using Cinemachine;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each part of the game played through the example's commands, then the rules under them.</summary>
public class GameTests
{
    /// <summary>
    /// Runs the commands in order and keeps only the last screen; with no commands it returns null.
    /// </summary>
    static string Do(params string[] commands)
    {
        string screen = null;
        foreach (var c in commands) screen = Commands.Do(c);
        return screen;
    }

    /// <summary>
    /// Begin returns to the main menu with a fresh run, and Skip jumps past the twenty-second
    /// cutscene.
    /// </summary>
    static string InGame()
    {
        Commands.Begin();
        return Do("click Start", "click Skip");
    }

    /// <summary>
    /// Five seconds covers the hand-in: the +5 Koin clue still shows after one second, and the next
    /// stage appears after five.
    /// </summary>
    static string HandIn() => Do("go Bin", "press Space", "wait 5");
    /// <summary>
    /// Six seconds lets a normal pickup finish and the item vanish; with the broom the bag count
    /// updates after 0.02 seconds.
    /// </summary>
    static string Pick(string item) => Do("go " + item, "press Space", "wait 6");
    /// <summary>
    /// The manager is looked up again on each use, so it follows the Bin object after a scene
    /// reload.
    /// </summary>
    static GameManager Manager => GameObject.Find("Bin").GetComponent<GameManager>();
    static Player Player => Scenes.Player.GetComponent<Player>();

    /// <summary>
    /// Console output stays redirected afterwards, so the writer holds only sound cues printed
    /// after this call.
    /// </summary>
    static StringWriter Speaker()
    {
        var speaker = new StringWriter();
        Console.SetOut(speaker);
        return speaker;
    }

    [Fact]
    public void MainMenuHidesTheOpeningAndStartResetsTheRun()
    {
        Assert.Contains("Opening: ", Commands.Begin());
        Assert.DoesNotContain("Opening: ", Do("wait 1"));
        (Scenes.Run.coin, Scenes.Run.usableCoin, Scenes.Run.sampahNow, Scenes.Run.SampahMax) = (4, 30, 7, 20);
        var speaker = Speaker();
        Assert.StartsWith("== Cutscene ==", Do("click Start"));
        Assert.Equal((0, 0, 0, 10), (Scenes.Run.coin, Scenes.Run.usableCoin, Scenes.Run.sampahNow, Scenes.Run.SampahMax));
        Assert.Contains("(sound: tombol)", speaker.ToString());
    }

    [Fact]
    public void HelpAndCreditOpenAndClose()
    {
        Commands.Begin();
        var help = Do("click Help");
        Assert.Contains("HelpPanel: ", help);
        Assert.DoesNotContain("Help: ", help);
        Assert.DoesNotContain("Credit: ", help);
        var back = Do("click HelpBack");
        Assert.DoesNotContain("HelpPanel", back);
        Assert.Contains("Help: Bantuan", back);
        Assert.Contains("Credit: Kredit", back);
        Assert.Contains("CreditPanel: ", Do("click Credit"));
        Assert.DoesNotContain("CreditPanel", Do("click CreditBack"));
    }

    [Fact]
    public void ExitAsksFirst()
    {
        Commands.Begin();
        var asking = Do("click Exit");
        Assert.Contains("ExitPanel: Yakin ingin keluar?", asking);
        Assert.DoesNotContain("Help: ", asking);
        var kept = Do("click No");
        Assert.DoesNotContain("ExitPanel", kept);
        Assert.Contains("Help: Bantuan", kept);
        Assert.False(Host.Ended);
        Do("click Exit", "click Yes");
        Assert.True(Host.Ended);
    }

    [Fact]
    public void CutsceneLoadsTheGameAfterItsTimeOrAtOnceOnSkip()
    {
        Commands.Begin();
        // The cutscene lasts twenty seconds: at 19.9 it is still showing, and at 20.1 the game
        // scene has loaded.
        Assert.StartsWith("== Cutscene ==", Do("click Start", "wait 19.9"));
        Assert.StartsWith("== Game ==", Do("wait 0.2"));
        Assert.StartsWith("== Game ==", InGame());
    }

    [Fact]
    public void WalkingFollowsTheCameraFallsAndStopsWhilePicking()
    {
        InGame();
        // After two seconds the player has fallen and rests at height 0.
        Do("wait 2");
        Assert.Equal(0, Scenes.Player.transform.position.y);
        Scenes.Camera.transform.rotation = Quaternion.Euler(0, 270, 0);
        // With the camera turned to yaw 270, one second of forward input moves the player from x
        // 519.5 to 507.5, about 12 units a second, and leaves z at 314.6.
        Do("walk 0 1 1");
        var footsteps = Scenes.Player.GetComponent<AudioSource>();
        Assert.True(footsteps.enabled);
        Assert.Equal(507.5f, Scenes.Player.transform.position.x, 1);
        Assert.Equal(314.6f, Scenes.Player.transform.position.z, 1);
        Assert.Equal(270, Scenes.Player.transform.eulerAngles.y, 0);
        // Footsteps play only while moving, so one idle step turns the audio source off.
        Do("wait 0.1");
        Assert.False(footsteps.enabled);

        // While a pickup runs the player can't move and stays at the item's x of 550; once it
        // ends, walking goes on and reaches 538, which is 12 units further.
        Do("go Anorganik1", "press Space", "walk 1 0 1");
        Assert.Equal(550, Scenes.Player.transform.position.x);
        Assert.Contains("player (538.0", Do("wait 5", "walk 0 1 1"));
    }

    [Fact]
    public void PickingUpShowsTheNameAndFillsTheBag()
    {
        InGame();
        var speaker = Speaker();
        Assert.Contains("TrashPanel: Botol Plastik", Do("go Anorganik1"));
        Assert.Contains("(sound: muncul)", speaker.ToString());
        Do("press Space");
        Assert.Equal(5, Scenes.Run.coin);
        Assert.Contains("Status: 01/10", Do("wait 6"));
        Assert.Null(GameObject.Find("Anorganik1"));
    }

    [Fact]
    public void WrongKindCostsKoinButNeverBelowZeroInEachStage()
    {
        InGame();
        // A wrong kind costs 5 koin, floored at zero. Trace: 0 stays 0, two plastics give 10,
        // Organik2 leaves 5, and from 3 Organik3 gives 0, not -2.
        Pick("Organik1");
        Assert.Equal(0, Scenes.Run.coin);
        Pick("Anorganik1");
        Pick("Anorganik2");
        Pick("Organik2");
        Assert.Equal(5, Scenes.Run.coin);
        Scenes.Run.coin = 3;
        Pick("Organik3");
        Assert.Equal(0, Scenes.Run.coin);

        HandIn();
        Pick("Organik4");
        Assert.Equal(5, Scenes.Run.coin);
        Pick("Anorganik3");
        Assert.Equal(0, Scenes.Run.coin);

        HandIn();
        // In the timer stage both kinds pay 5.
        Pick("Anorganik4");
        Pick("Organik5");
        Assert.Equal(10, Scenes.Run.coin);

        HandIn();
        // In the sorting stage the item goes into the bag but the koin count stays 0.
        Pick("Styrofoam1");
        Assert.Equal(0, Scenes.Run.coin);
        Assert.Equal(1, Scenes.Run.sampahNow);
    }

    [Fact]
    public void PickupIsRefusedForBroomBagFullTimeUpAndTheWrongGroup()
    {
        InGame();
        // Daun items need the broom; without it the bag stays at 00/10.
        Assert.Contains("Status: 00/10", Do("go Daun1", "press Space", "wait 6"));
        Player.sapu = true;
        Assert.Contains("Status: 01/10", Do("go Daun2", "press Space", "wait 0.02"));
        Do("wait 6");

        // A count equal to the bag size of 10 counts as full.
        Scenes.Run.sampahNow = 10;
        var full = Do("go Anorganik1", "press Space");
        Assert.Contains("ContextPanel: Tas Penuh! / Segera Buang Sampah di Tempat Sampah!", full);
        Assert.Contains("Misi: Tas Penuh!", full);

        HandIn();
        HandIn();
        Manager.startingTime = 0.01f;
        // With 0.01 seconds left, a 0.1-second wait runs the clock out, and pickups in the timer
        // stage are then refused.
        var late = Do("wait 0.1", "go Anorganik1", "press Space");
        Assert.Contains("ContextPanel: Waktu Habis! / Segera Buang Sampah di Tempat Sampah!", late);
        Assert.Contains("Status: 00/20", late);

        HandIn();
        var wrong = Do("go Anorganik1", "press Space");
        Assert.Contains("ContextPanel: Sampah Tidak Sesuai!", wrong);
        Assert.Contains("Status: 00/15", wrong);
    }

    [Fact]
    public void HandingInPaysTheCoinsAndOpensTheNextStage()
    {
        InGame();
        Pick("Anorganik1");
        // The clue shows the koin being paid, and the next stage starts after the rest of the
        // five-second hand-in.
        Assert.Contains("ContextClue: +5 Koin", Do("go Bin", "press Space", "wait 1"));
        var next = Do("wait 4");
        Assert.Contains("Koin: 005", next);
        Assert.Contains("Misi: Kumpulkan Sampah Organik", next);
        Assert.Contains("Status: 00/15", next);
        // The hand-in puts the player back at the start point, 519.5 by 314.6.
        Assert.Matches(@"player \(519\.5, [\d.]+, 314\.6\)", next);
    }

    [Fact]
    public void StagesRunInOrderWithTheirBagSizesAndPaddedCoins()
    {
        InGame();
        // Bag sizes run 10, 15, 20 and 15 over the four stages.
        Assert.Equal((level.anorganik, 10), (Manager.currentLevel, Scenes.Run.SampahMax));
        Scenes.Run.coin = 7;
        // Koin is the running total of hand-ins padded to three digits: 7, then 7 + 35 = 42, then
        // 42 + 108 = 150.
        Assert.Contains("Koin: 007", HandIn());
        Assert.Equal((level.organik, 15), (Manager.currentLevel, Scenes.Run.SampahMax));
        Scenes.Run.coin = 35;
        Assert.Contains("Koin: 042", HandIn());
        Assert.Equal((level.timer, 20), (Manager.currentLevel, Scenes.Run.SampahMax));
        Scenes.Run.coin = 108;
        Assert.Contains("Koin: 150", HandIn());
        Assert.Equal((level.sorting, 15), (Manager.currentLevel, Scenes.Run.SampahMax));
        HandIn();
        Assert.Equal(level.end, Manager.currentLevel);
    }

    [Fact]
    public void TimerCountsDownAndRunsOut()
    {
        InGame();
        HandIn();
        // The timer stage starts at five minutes.
        Assert.Contains("Timer: 05:00", HandIn());
        Manager.startingTime = 125.72f;
        // 125.72 minus the 0.02-second step leaves 125.70, and 125 whole seconds show as 02:05.
        Assert.Contains("Timer: 02:05", Do("wait 0.02"));
        var over = Do("wait 126");
        Assert.Contains("Timer: Times Up!", over);
        Assert.Contains("Misi: Waktu Habis! / Segera Buang Sampah Pada Tempatnya!", over);
    }

    [Fact]
    public void SortingCountsEachGroupThenShowsTheNextWithFreshTime()
    {
        InGame();
        HandIn();
        HandIn();
        // The short time left in the timer stage is not carried over; sorting starts again at four
        // minutes.
        Manager.startingTime = 0.01f;
        var sorting = HandIn();
        Assert.Contains("Timer: 04:00", sorting);
        Assert.Contains("Misi: Kumpulkan 5 Sampah Styrofoam", sorting);
        // Only the current group's items exist; Kardus appears once all five Styrofoam have been
        // collected.
        Assert.Null(GameObject.Find("Kardus1"));
        Assert.Contains("Misi: Kumpulkan 4 Sampah Styrofoam", Pick("Styrofoam1"));
        for (int i = 2; i <= 5; i++) Pick("Styrofoam" + i);
        Assert.NotNull(GameObject.Find("Kardus1"));
        // The clock has been reset for the new group, so it sits near 235 seconds.
        Assert.Equal(235, Manager.startingTime, 0);
        Assert.Contains("Misi: Kumpulkan 4 Sampah Kardus", Pick("Kardus1"));
    }

    [Fact]
    public void EndingShowsTheMessagePlaysMusicAndReturnsToTheMenu()
    {
        InGame();
        HandIn();
        HandIn();
        HandIn();
        var speaker = Speaker();
        // The fourth hand-in ends the run and shows the closing message with its music.
        Assert.Contains("EndScreen: Membuang sampah pada tempatnya", Do("go Bin", "press Space", "wait 1"));
        Assert.Contains("(sound: ending)", speaker.ToString());
        // The ending lasts about 44 seconds before the game returns to the main menu with the
        // cursor unlocked.
        Assert.StartsWith("== Game ==", Do("wait 43.9"));
        Assert.StartsWith("== MainMenu ==", Do("wait 0.2"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void FifteenSortedItemsEarnThePraise()
    {
        InGame();
        HandIn();
        HandIn();
        HandIn();
        foreach (var group in new[] { "Styrofoam", "Kardus", "Plastik" })
            for (int i = 1; i <= 5; i++) Pick(group + i);
        // Sorting all fifteen items, five from each of the three groups, changes the closing
        // message to praise.
        Assert.Contains("EndScreen: Kerja bagus!", HandIn());
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndMenuNeedsTwoPresses()
    {
        InGame();
        var paused = Do("press Escape");
        Assert.Contains("PauseMenu: Jeda", paused);
        Assert.Contains("cursor None", paused);
        // Pausing sets the time scale to 0 and frees the cursor, so walking has no effect and x
        // stays at 519.5.
        Assert.Equal(0, Time.timeScale);
        var speaker = Speaker();
        Do("walk 0 1 1", "click Slider");
        Assert.Contains("(sound: slide)", speaker.ToString());
        Assert.Equal(519.5f, Scenes.Player.transform.position.x);
        Assert.Contains("PauseMenu: Jeda", Do("click Resume"));
        // Resume keeps the panel on screen for the click's own frame; one second later it is gone
        // and the cursor is locked.
        var resumed = Do("wait 1");
        Assert.DoesNotContain("PauseMenu", resumed);
        Assert.Contains("cursor Locked", resumed);
        Assert.Equal(1, Time.timeScale);

        // The first Menu click only shows a confirmation text; the second loads the menu and gives
        // the time scale back as 1.
        Assert.Contains("ExitText: ", Do("press Escape", "click Menu"));
        Assert.StartsWith("== MainMenu ==", Do("click Menu"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShopSellsTheBroomThenExtraTime()
    {
        InGame();
        // The shop is closed during the first stage.
        Assert.Contains("ShopPanel: Halo, kami sedang tutup. Kembali lagi nanti !", Do("go Shop", "press Space"));
        Scenes.Run.coin = 40;
        // The hand-in moves the 40 koin into the total, so the broom at 10 leaves 030.
        HandIn();
        var offer = Do("go Shop", "press Space");
        Assert.Contains("seharga 10 koin ?", offer);
        Assert.Contains("cursor None | orbit 0/0", Do("wait 0.02"));
        var bought = Do("click BuySapu");
        Assert.Contains("ContextClue: -10 Koin", bought);
        Assert.Contains("ShopPanel: Terima Kasih !", bought);
        Assert.Contains("Koin: 030", bought);
        Assert.True(Player.sapu);
        // Once the broom is bought, the next visit shows a greeting instead of the offer.
        Assert.Contains("ShopPanel: Semangat !", Do("wait 3", "press Space"));

        HandIn();
        // In the timer stage the shop sells 60 seconds for 15 koin.
        var timeOffer = Do("go Shop", "press Space");
        Assert.Contains("tambahan waktu sebanyak 60 detik seharga 15 koin", timeOffer);
        float before = Manager.startingTime;
        Assert.Contains("ContextClue: -15 Koin / +1 Menit", Do("click BuyWaktu"));
        // The test expects the added 60 seconds minus the 0.02 seconds that the click step
        // advances.
        Assert.Equal(before + 60 - 0.02f, Manager.startingTime, 2);
    }

    [Fact]
    public void ShopRefusesWithoutCoinsAndClosesWhenTimeIsUp()
    {
        InGame();
        HandIn();
        Do("go Shop", "press Space");
        // With a total of 0 the sale is refused and the buy button goes away.
        var poor = Do("click BuySapu");
        Assert.Contains("ShopPanel: Ups, sepertinya koin anda tidak cukup...", poor);
        Assert.DoesNotContain("BuySapu", poor);
        Assert.False(Player.sapu);

        HandIn();
        Manager.startingTime = 0.01f;
        // Once the time is up, the shop stays closed and offers no time.
        Assert.Contains("ShopPanel: Maaf, toko kami sudah tutup untuk hari ini...", Do("go Shop", "press Space"));
        Assert.DoesNotContain("BuyWaktu", Do("wait 0.02"));
    }

    [Fact]
    public void NpcTalksOnSpaceStopsWalkingNearAndCloses()
    {
        InGame();
        var path = GameObject.Find("Nelayan").GetComponent<Animator>();
        Do("go Nelayan");
        // An NPC's path animation stops (speed 0) while the player is near and starts again (speed
        // 1) after they leave.
        Assert.Equal(0, path.speed);
        Assert.Contains("Dialog: Laut kita makin kotor.", Do("press Space"));
        // Moving away also closes any open dialog.
        Assert.DoesNotContain("Dialog", Do("go Laut"));
        Assert.Equal(1, path.speed);
        Assert.Contains("Dialog: Terima kasih sudah menjaga desa kami", Do("go Warga", "press Space"));
        Assert.DoesNotContain("Dialog", Do("go Laut"));
    }

    [Fact]
    public void HudCountsTheBag()
    {
        InGame();
        Pick("Anorganik1");
        Pick("Anorganik2");
        Assert.Contains("Status: 03/10", Pick("Anorganik3"));
    }

    [Fact]
    public void MinimapStaysAboveThePlayerFacingItsHeading()
    {
        InGame();
        var screen = Do("wait 2", "walk 1 0 0.5");
        // Half a second of input moves x by 6, from 519.5 to 525.5; the minimap follows at height
        // 50 with the same yaw.
        Assert.Contains("player (525.5, 0.0, 314.6) yaw 90", screen);
        Assert.Contains("minimap (525.5, 50.0, 314.6) yaw 90", screen);
    }

    [Fact]
    public void SeaGetsLouderNearby()
    {
        InGame();
        // Sea volume rises near the sea: 0.100 at Laut, 0.014 at the Bin and 0 at Anorganik1.
        Assert.Contains("sea volume 0.014", Do("go Bin"));
        Assert.Contains("sea volume 0.100", Do("go Laut"));
        Assert.Contains("sea volume 0.000", Do("go Anorganik1"));
    }
}
