/*
 * Builds the three scenes in code and registers each builder with Host under its name, so that
 * Host.Start or a pending scene load runs it on a freshly cleared object list. Every builder first
 * empties Buttons and then creates objects. It adds scripts through Add and sets their fields by
 * reflection through Fill, as the inspector would. Run is made once in Register and handed to
 * scripts in every scene, so its state outlives scene loads. Commands.Run looks a clicked object
 * up in Buttons and calls the combined handler stored there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that the Unity project would hold, built in code with the values set in the
/// inspector: MainMenu, Cutscene and Game.
/// </summary>
public static class Scenes
{
    /// <summary>The one run state that every scene is given.</summary>
    public static playerTrash Run { get; private set; }
    /// <summary>The click handlers of the current scene's buttons.</summary>
    public static readonly Dictionary<GameObject, Action> Buttons = new Dictionary<GameObject, Action>();
    /// <summary>
    /// Set only by the Game builder and read by Commands while that scene is shown; after a later
    /// load they still refer to the last Game scene's objects.
    /// </summary>
    public static GameObject Player { get; private set; }
    public static GameObject Minimap { get; private set; }
    public static AudioSource Sea { get; private set; }
    public static CinemachineFreeLook Camera { get; private set; }

    /// <summary>
    /// Must run before Host.Start, which throws InvalidOperationException for a scene it has no
    /// builder for; the sceneToLoad and sceneName strings given to scripts below must match these
    /// names too.
    /// </summary>
    public static void Register()
    {
        // Made here rather than in a builder, so one instance is passed to the scripts of every
        // scene and is not replaced when a scene is rebuilt.
        Run = ScriptableObject.CreateInstance<playerTrash>();
        Host.Register("MainMenu", MainMenu);
        Host.Register("Cutscene", Cutscene);
        Host.Register("Game", Game);
    }

    static void MainMenu()
    {
        // Host.Build clears its object list but not this dictionary, so each builder drops the
        // previous scene's handlers before adding its own.
        Buttons.Clear();
        var sounds = SoundManager();
        // The handlers below are bound to this instance, so Fill can set its fields last: Host
        // calls Start only in the next Host.Frame, after the build has finished.
        var script = new GameObject("MainMenu").AddComponent<MainMenu>();
        var opening = Ui("Opening", "(gambar pembuka)", null);
        // The script's handler and then the sound are combined into one delegate, and a click runs
        // them in that order.
        Button("Start", "Mulai", null, script.startOnPress, sounds.soundButton);
        var help = Button("Help", "Bantuan", null, script.helpOnPress, sounds.soundSlide);
        var credit = Button("Credit", "Kredit", null, script.creditOnPress, sounds.soundSlide);
        Button("Exit", "Keluar", null, script.exitOnPress, sounds.soundButton);
        // The panels start inactive and their buttons are their children, so GameObject.Find
        // cannot reach those buttons, and Commands.Screen does not list them, until the panel is
        // set active.
        var helpPanel = Ui("HelpPanel", "Kumpulkan sampah sesuai misi, lalu buang di tempat sampah. Ambil dan bicara: Space, jeda: Escape.", null, false);
        Button("HelpBack", "Kembali", helpPanel, script.exitHelpOnPress, sounds.soundCancel);
        var creditPanel = Ui("CreditPanel", "Dibuat oleh tim pengembang.", null, false);
        Button("CreditBack", "Kembali", creditPanel, script.exitHelpOnPress, sounds.soundCancel);
        var exitPanel = Ui("ExitPanel", "Yakin ingin keluar?", null, false);
        Button("Yes", "Ya", exitPanel, script.confirmExitOnPress, sounds.soundButton);
        Button("No", "Tidak", exitPanel, script.cancelExitOnPress, sounds.soundCancel);
        Fill(script, "player", Run, "sceneToLoad", "Cutscene", "image", opening, "helpButton", help, "helpPanel", helpPanel,
            "creditPanel", creditPanel, "creditButton", credit, "confirmExitPanel", exitPanel);
    }

    static void Cutscene()
    {
        Buttons.Clear();
        var timeline = Ui("Cutscene", "(cuplikan cerita)", null);
        var script = Add<TimelineManager>(timeline, "changeTime", 20f, "sceneName", "Game");
        // This button has only one handler and no click sound, because this scene builds no
        // SoundManager.
        Button("Skip", "Lewati", null, script.skipButtonOnPress);
    }

    static void Game()
    {
        Buttons.Clear();
        var sounds = SoundManager();

        Player = new GameObject("Player");
        Player.transform.position = new Vector3(519.5f, 26.3f, 314.6f);
        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(519.5f, 5, 304.6f);
        Camera = cameraObject.AddComponent<CinemachineFreeLook>();
        // Created disabled, so AudioSource.Play writes nothing for the footsteps until the source
        // is enabled.
        var footsteps = Sound(Player, "langkah");
        footsteps.enabled = false;
        var player = Add<Player>(Player, "control", Player.AddComponent<CharacterController>(),
            "playerAnim", Player.AddComponent<Animator>(), "cineMachine", Camera, "cam", cameraObject.transform,
            "isRotate", true, "sound", footsteps);

        var misi = Ui("Misi", "", null);
        var coins = Ui("Koin", "000", null);
        var bag = Ui("Status", "", null);
        Add<Status>(bag, "text", bag.GetComponent<Text>(), "atribut", Run);
        var timer = Ui("Timer", "", null, false);
        var clue = Ui("ContextClue", "", null, false);
        var endScreen = Ui("EndScreen", "", null, false);
        var pauseMenu = Ui("PauseMenu", "Jeda", null, false);
        var exitText = Ui("ExitText", "Tekan Menu sekali lagi untuk kembali ke menu utama", pauseMenu, false);
        var slider = Sound(pauseMenu, "slide");
        slider.enabled = false;
        var shopPanel = Ui("ShopPanel", "", null, false);
        var dialog = Ui("Dialog", "", null, false);
        var trashPanel = Ui("TrashPanel", "", null, false);
        var contextPanel = Ui("ContextPanel", "", null, false);

        var music = new GameObject("BgSound");
        var background = Add<bgSound>(music, "audioPlayer", Sound(music, "musik"), "startSound", Clip("musik"), "endSound", Clip("ending"));

        var bin = new GameObject("Bin");
        bin.transform.position = new Vector3(530, 0, 314.6f);
        // A size of 4 reaches 2 units each way from the bin: x 528 to 532, y −2 to 2, z 312.6 to
        // 316.6. The player starts at x 519.5 and y 26.3, outside this box, while the go Bin
        // command puts the player at its centre.
        Box(bin, 4);
        // startingTime 1: pickups need a clock above 0 in the untimed stages too.
        var manager = Add<GameManager>(bin, "coinText", coins.GetComponent<Text>(), "misiText", misi.GetComponent<Text>(),
            "player", Run, "isMove", player, "transition", new GameObject("Transition").AddComponent<Animator>(),
            "playerPos", Player.transform, "sceneToLoad", "MainMenu", "startingTime", 1f, "panelTimer", timer,
            "timerText", timer.GetComponent<Text>(), "endScreenPanel", endScreen, "endScreenText", endScreen.GetComponent<Text>(),
            "backGroundSound", background, "contextText", clue.GetComponent<Text>(), "contextClue", clue, "coinSound", sounds,
            "pauseMenu", pauseMenu, "pauseAnim", pauseMenu.AddComponent<Animator>(), "imagePos", pauseMenu.transform,
            "exitText", exitText, "sound", sounds, "pauseSliderSound", slider);
        Button("Resume", "Lanjutkan", pauseMenu, manager.ResumeOnPress);
        Button("Menu", "Menu Utama", pauseMenu, manager.mainMenuOnPress);
        Button("Slider", "Suara", pauseMenu, manager.sliderPauseSound);

        var shop = new GameObject("Shop");
        shop.transform.position = new Vector3(500, 0, 330);
        Box(shop, 6);
        // Built with Ui instead of Button because Button always leaves its object active and these
        // start hidden, so they are entered in Buttons by hand below.
        var sapu = Ui("BuySapu", "Beli", shopPanel, false);
        var waktu = Ui("BuyWaktu", "Beli", shopPanel, false);
        var warung = Add<orangWarung>(shop, "textPanel", shopPanel, "text", shopPanel.GetComponent<Text>(), "player", player,
            "playerStat", Run, "manager", manager, "orangWarungAnim", shop.AddComponent<Animator>(), "image", shopPanel,
            "hargaSapu", 10, "sapuButton", sapu, "addWaktu", 60f, "hargaWaktu", 15, "waktuButton", waktu,
            "contextText", clue.GetComponent<Text>(), "contextClue", clue, "buySound", sounds);
        Buttons[sapu] = warung.sapuButtonOnPress;
        Buttons[waktu] = warung.waktuButtonOnPress;

        var nelayan = new GameObject("Nelayan");
        nelayan.transform.position = new Vector3(540, 0, 340);
        var model = new GameObject("NelayanModel");
        model.transform.parent = nelayan.transform;
        Npc(nelayan, "Laut kita makin kotor. Tolong bantu bersihkan pantainya, ya!", model.AddComponent<Animator>(), nelayan.AddComponent<Animator>());
        var warga = new GameObject("Warga");
        warga.transform.position = new Vector3(500, 0, 300);
        Npc(warga, "Terima kasih sudah menjaga desa kami tetap bersih.", null, null);
        void Npc(GameObject go, string says, Animator anim, Animator path)
        {
            Box(go, 4);
            Add<npc>(go, "anim", anim, "position", path, "npcPanel", dialog, "text", dialog.GetComponent<Text>(), "npcText", says);
        }

        Minimap = new GameObject("Minimap");
        Add<minimap>(Minimap, "playerPos", Player.transform, "playerOffset", 50f);
        var laut = new GameObject("Laut");
        laut.transform.position = new Vector3(519.5f, 0, 400);
        Sea = Sound(laut, "ombak");
        Add<seaSound>(laut, "playerTransform", Player.transform, "audioSource", Sea, "minVolume", 0f, "maxDistance", 100f);

        void Item(string name, Sampah kind, float x, float z, GameObject group = null)
        {
            var go = new GameObject(name);
            go.transform.position = new Vector3(x, 0, z);
            go.transform.parent = group?.transform;
            Box(go, 3);
            Add<pickBox>(go, "player", Run, "sampah", kind, "panel", trashPanel, "text", trashPanel.GetComponent<Text>(),
                "manager", manager, "playerEquipment", player, "playerAnim", player, "contextPanel", contextPanel,
                "contextPanelText", contextPanel.GetComponent<Text>(), "popUp", sounds);
        }
        string[] anorganik = { "Botol Plastik", "Kaleng", "Botol Kaca", "Sedotan", "Gelas Plastik" };
        string[] organik = { "Kulit Pisang", "Sisa Makanan", "Kulit Jeruk", "Tulang Ikan", "Sayuran Busuk" };
        var daun = Trash("Daun Kering", 5, false, true);
        Item("Daun1", daun, 560, 330);
        Item("Daun2", daun, 570, 330);
        // Each group starts inactive, so the five items parented to it are skipped by
        // GameObject.Find and by Host.Triggers until the group is set active.
        var groups = new Dictionary<string, GameObject>();
        foreach (var kind in new[] { "Styrofoam", "Kardus", "Kantong Plastik" })
        {
            groups[kind] = new GameObject(kind);
            groups[kind].SetActive(false);
        }
        // i runs from 1 to 5 and indexes the name arrays at i − 1. x = 540 + 10i gives 550 to 590,
        // with one row per kind at z 290, 310, 260, 250 and 240. Items lie at least 10 apart,
        // while a size-3 box reaches only 1.5 each way, so no two pickup boxes overlap.
        for (int i = 1; i <= 5; i++)
        {
            Item("Anorganik" + i, Trash(anorganik[i - 1], 5, true, false), 540 + 10 * i, 290);
            Item("Organik" + i, Trash(organik[i - 1], 5, false, false), 540 + 10 * i, 310);
            Item("Styrofoam" + i, Trash("Styrofoam", 5, true, false), 540 + 10 * i, 260, groups["Styrofoam"]);
            Item("Kardus" + i, Trash("Kardus", 5, true, false), 540 + 10 * i, 250, groups["Kardus"]);
            Item("Plastik" + i, Trash("Kantong Plastik", 5, true, false), 540 + 10 * i, 240, groups["Kantong Plastik"]);
        }
        // The groups exist only after the GameManager was added, so they are filled into it here
        // under styrofoam, kardus and kresek.
        Fill(manager, "styrofoam", groups["Styrofoam"], "kardus", groups["Kardus"], "kresek", groups["Kantong Plastik"]);
    }

    static soundPlayer SoundManager()
    {
        var go = new GameObject("SoundManager");
        return Add<soundPlayer>(go, "soundManager", Sound(go, null), "cancelSound", Clip("batal"), "slideSound", Clip("geser"),
            "buttonSound", Clip("tombol"), "trashPopUp", Clip("muncul"), "coindSound", Clip("koin"));
    }

    static Sampah Trash(string nama, int koin, bool isAnorganik, bool needSapu)
    {
        var kind = ScriptableObject.CreateInstance<Sampah>();
        (kind.nama, kind.koin, kind.isAnorganik, kind.needSapu) = (nama, koin, isAnorganik, needSapu);
        return kind;
    }

    static AudioClip Clip(string name) => name == null ? null : new AudioClip { name = name };

    static AudioSource Sound(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        return source;
    }

    static void Box(GameObject go, float size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(size, size, size);
    }

    /// <summary>A UI object: a RectTransform and a Text, under parent when one is given.</summary>
    static GameObject Ui(string name, string text, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        // Adding a RectTransform replaces the object's Transform, so the parent is set on the new
        // one; a null parent leaves the object at the top level.
        go.AddComponent<RectTransform>().parent = parent?.transform;
        go.AddComponent<Text>().text = text;
        // The active flag is set last. An inactive object, or one under an inactive parent, is
        // skipped by GameObject.Find and by the Text loop in Commands.Screen.
        go.SetActive(active);
        return go;
    }

    static GameObject Button(string name, string label, GameObject parent, params Action[] onClick)
    {
        var go = Ui(name, label, parent);
        // Delegate.Combine joins the handlers in the given order and returns null when there are
        // none; each call here passes one or two.
        Buttons[go] = (Action)Delegate.Combine(onClick);
        return go;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        Fill(component, fields);
        return component;
    }

    /// <summary>Sets a script's fields as the inspector would: name, value, name, value …</summary>
    static void Fill(object target, params object[] fields)
    {
        // GetField searches the runtime type only, so a private field declared in a base class is
        // not found. An unknown name makes GetField return null and SetValue throw
        // NullReferenceException. A value the field's type cannot take makes SetValue throw
        // ArgumentException. An odd count of arguments fails on fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
    }
}
