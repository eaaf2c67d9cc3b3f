// The host's part: starts the game at the intro, reads the player's commands, runs frames and
// prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Runs one command per input line until Application.Quit sets the quit flag or input ends;
    /// each command writes its result straight to the console.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.Write(Show());
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null)
        {
            // Redirected input is not echoed by the console, so each command is printed after "> "
            // to keep the transcript readable.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            // Splitting into at most two parts keeps a button name with spaces whole: "click
            // Matching cards" gives "click" and "Matching cards".
            string[] words = line.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "click":
                    Console.WriteLine(Click(words.Length > 1 ? words[1] : ""));
                    break;
                case "wait":
                    // Invariant parsing reads "0.5" the same under any culture; Run turns the
                    // seconds into whole frames, so "wait 1" runs 50 steps of 0.02.
                    EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click NAME, wait SECONDS, show, quit");
                    break;
            }
        }
    }

    public static void Start()
    {
        // The builder is installed before any scene loads, since EngineHost.Load hands each scene
        // name to it.
        EngineHost.Reset();
        EngineHost.buildScene = Build;
        LocalizationSettings.AvailableLocales.Locales = new List<Locale> { Locale.CreateLocale("ko"), Locale.CreateLocale("en") };
        // No locale is selected at first, so Show prints nothing after "language" until one is
        // chosen.
        LocalizationSettings.SelectedLocale = null;
        SceneManager.LoadScene("Intro");
    }

    // Presses the active button of that name, as a touch on it would.
    public static string Click(string name)
    {
        // Only active objects count, so buttons on hidden panels can't be clicked; with two
        // matches the one created earlier wins, because objects keeps creation order.
        Button button = EngineHost.objects.Where(o => o.activeInHierarchy && o.name == name)
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) return "no button \"" + name + "\" on screen";
        if (!button.interactable) return "\"" + name + "\" is locked";
        // The scene name is kept so that a load caused by the click can be noticed afterwards.
        string scene = EngineHost.sceneName;
        button.onClick.Invoke();
        // A scene that the click loads gets its first frame before the player sees it.
        if (EngineHost.sceneName != scene) EngineHost.Step();
        return "clicked " + name;
    }

    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene " + EngineHost.sceneName + ", language " + LocalizationSettings.SelectedLocale?.Identifier.Code);
        // Only roots start the walk; Describe reaches the children itself, so each object is
        // printed once.
        foreach (GameObject root in EngineHost.objects.Where(o => o.transform.parent == null))
        {
            Describe(root, 1, screen);
        }
        return screen.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder screen)
    {
        // An inactive object is skipped together with its whole subtree, as none of it is on
        // screen.
        if (!go.activeSelf) return;
        // Roots sit at depth 1, so they get two spaces, and each level below adds two more.
        screen.Append(new string(' ', depth * 2) + go.name);
        // A plain Text is preferred; TextMeshProUGUI is read only when there is no Text.
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
        if (text != null) screen.Append(" \"" + text + "\"");
        Button button = go.GetComponent<Button>();
        if (button != null) screen.Append(button.interactable ? " [button]" : " [locked]");
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            screen.Append(" image=" + image.sprite?.name);
            // Fill is shown only below full, with two decimals: 0.5 prints "fill=0.50".
            if (image.fillAmount < 1) screen.Append(" fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            float width = ((RectTransform)go.transform).sizeDelta.x;
            // Width is shown only when one was set, such as the 400 given to timer bars.
            if (width > 0) screen.Append(" width=" + width.ToString("0", CultureInfo.InvariantCulture));
            // Colour is printed only when it differs from exact white.
            if (!image.color.Equals(White)) screen.Append(" color=" + image.color);
        }
        screen.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Describe(go.transform.GetChild(i).gameObject, depth + 1, screen);
        }
    }
}
