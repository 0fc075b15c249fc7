using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Typed commands in place of the keyboard and mouse, and the screen as text.</summary>
public static class Commands
{
    /// <summary>Builds the scenes, loads MainMenu and runs its first frame.</summary>
    public static string Begin()
    {
        Scenes.Register();
        Host.Start("MainMenu");
        Host.Frame();
        return Screen();
    }

    /// <summary>Runs one command and returns the screen, or one line saying why nothing was done.</summary>
    public static string Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string refused = w.Length == 0 ? "empty command" : Run(w);
        if (refused != null) return refused;
        // A scene loaded at the end of the last frame is shown as its own first frame draws it.
        if (Host.Loaded) Host.Frame();
        return Screen();
    }

    static string Run(string[] w)
    {
        float x = 0, z = 0, seconds = 0;
        switch (w[0])
        {
            case "press" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key) && key.ToString() == w[1]:
                Host.Press(key);
                Host.Frame();
                return null;
            case "wait" when w.Length == 2 && Number(w[1], out seconds):
                Host.Run(seconds);
                return null;
            case "walk" when w.Length == 4 && Number(w[1], out x) && Number(w[2], out z) && Number(w[3], out seconds):
                Host.Hold(x, z);
                Host.Run(seconds);
                Host.Hold(0, 0);
                return null;
            case "click" when w.Length == 2:
                var button = GameObject.Find(w[1]);
                if (button == null || !Scenes.Buttons.TryGetValue(button, out var onClick)) return "no button " + w[1] + " is shown";
                onClick();
                Host.Frame();
                return null;
            case "go" when w.Length == 2 && Host.Scene == "Game":
                var target = GameObject.Find(w[1]);
                if (target == null) return "nothing named " + w[1] + " is here";
                Scenes.Player.transform.position = target.transform.position;
                Host.Frame();
                return null;
        }
        return "unknown command: " + string.Join(' ', w);
    }

    static bool Number(string s, out float value) =>
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0 && value < 1e5;

    /// <summary>The scene's name, each Text shown, and in the Game scene the player's surroundings.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("== " + Host.Scene + " ==");
        foreach (var o in Host.Objects)
        {
            var text = o.GetComponent<Text>();
            if (text != null && text.isActiveAndEnabled) screen.Append('\n').Append(o.name).Append(": ").Append(text.text.Replace("\n", " / "));
        }
        if (Host.Scene == "Game")
        {
            Transform player = Scenes.Player.transform, map = Scenes.Minimap.transform;
            var camera = Scenes.Camera;
            screen.Append(FormattableString.Invariant($"\nplayer {player.position} yaw {player.eulerAngles.y:0} | cursor {Cursor.lockState} | orbit {camera.m_XAxis.m_MaxSpeed}/{camera.m_YAxis.m_MaxSpeed} | minimap {map.position} yaw {map.eulerAngles.y:0} | sea volume {Scenes.Sea.volume:0.000}"));
        }
        return screen.ToString();
    }
}
