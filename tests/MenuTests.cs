/*
 * Checks the intro menu, quitting, the locale choice, the managers that outlive scene loads, and
 * both lobbies' unlocking and end panels. Each test restarts the host in its constructor. Lobby
 * tests first write clear flags into PlayerPrefs, then load the lobby and step once before reading
 * its objects. Output, also used by the matching-cards tests, redirects Console.Out for one action
 * and returns what it printed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public MenuTests() => Host.Start();

    public static string Output(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the previous writer even if the action throws, so later tests still
        // print to the real console.
        try { act(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Theory]
    [InlineData("Spot the difference", "STD_MainStage")]
    [InlineData("Matching cards", "CM_MainStage")]
    public void IntroButtonLoadsItsLobbyTwoSecondsLater(string button, string lobby)
    {
        Host.Click(button);
        // At 1.9 seconds the intro is still showing; at 2.1 the lobby has loaded.
        EngineHost.Run(1.9f);
        Assert.Equal("Intro", EngineHost.sceneName);
        EngineHost.Run(0.2f);
        Assert.Equal(lobby, EngineHost.sceneName);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // Quit is followed by a show command; the single-match check fails if the output names the
        // intro scene more than once.
        Console.SetIn(new StringReader("click Quit\nshow\n"));
        string output = Output(Host.Main);
        Assert.Contains("clicked Quit", output);
        Assert.Single(Regex.Matches(output, "scene Intro"));
    }

    [Fact]
    public void KoreanAtStartEnglishOnRequestUnknownCodeKeepsSelection()
    {
        Assert.Equal("ko", LocalizationSettings.SelectedLocale.Identifier.Code);
        Host.Click("English");
        Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
        LocalizationManager.Instance.LoadLocale("xx");
        Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
    }

    [Fact]
    public void ManagersSurviveSceneLoadsAndASecondCopyGoesAway()
    {
        AudioManager audio = AudioManager.Instance;
        LocalizationManager localization = LocalizationManager.Instance;
        SceneManager.LoadScene("CM_MainStage");
        // Uses each object's bool conversion to check that neither was destroyed by the load.
        Assert.True(audio && localization);
        SceneManager.LoadScene("Intro");
        Assert.Same(audio, AudioManager.Instance);
        Assert.Same(localization, LocalizationManager.Instance);
        // Reloading Intro must not leave a second copy of either manager among the host's objects.
        Assert.Single(EngineHost.objects, o => o.GetComponent<AudioManager>() != null);
        Assert.Single(EngineHost.objects, o => o.GetComponent<LocalizationManager>() != null);
    }

    /// <summary>
    /// Lists the one-based positions of interactable stage buttons, separated by spaces, so
    /// interactable buttons at indices 0, 2 and 3 give "1 3 4".
    /// </summary>
    static string Unlocked(GameObject[] stageList) =>
        string.Join(" ", stageList.Select((s, i) => (s, i)).Where(x => x.s.GetComponent<UnityEngine.UI.Button>().interactable).Select(x => x.i + 1));

    [Theory]
    [InlineData("", "1")]
    [InlineData("1 2", "1 2 3")]
    [InlineData("1 3", "1 3 4")]
    public void LobbiesUnlockClearedStagesAndTheNextOne(string cleared, string unlocked)
    {
        // RemoveEmptyEntries makes the empty case seed no stages; for n = 3 the keys are
        // "@STD1-03-Clear" and "@CMG-STAGE3".
        foreach (string n in cleared.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            PlayerPrefs.SetInt("@STD1-0" + n + "-Clear", 1);
            PlayerPrefs.SetInt("@CMG-STAGE" + n, 1);
        }
        SceneManager.LoadScene("STD_MainStage");
        EngineHost.Step();
        STDRobbyManager robby = Object.FindObjectOfType<STDRobbyManager>();
        Assert.Equal(unlocked, Unlocked(robby.stageList));
        // Last() takes the final character, so "1 3 4" expects "thumbnail STD1-04"; this only
        // holds for single-digit stage numbers.
        Assert.Equal("thumbnail STD1-0" + unlocked.Last(), robby.m_Background.sprite.name);
        SceneManager.LoadScene("CM_MainStage");
        EngineHost.Step();
        Assert.Equal(unlocked, Unlocked(Object.FindObjectOfType<CMMainStage>().stageList));
    }

    [Theory]
    [InlineData("STD_MainStage", "Matching cards", "CM_MainStage")]
    [InlineData("CM_MainStage", "Spot the difference", "STD_MainStage")]
    public void AllClearedShowsMovePanelThenClearPanelUntilNotToBeShownAgain(string lobby, string moveButton, string otherLobby)
    {
        string[] std = Enumerable.Range(1, 9).Select(n => "@STD1-0" + n + "-Clear").ToArray();
        string[] cm = Enumerable.Range(1, 5).Select(n => "@CMG-STAGE" + n).ToArray();
        // At first only the lobby's own game is fully cleared: nine spot-the-difference stages or
        // five matching-card stages.
        foreach (string key in lobby == "STD_MainStage" ? std : cm) PlayerPrefs.SetInt(key, 1);
        SceneManager.LoadScene(lobby);
        EngineHost.Step();
        Assert.Contains("move panel", Host.Show());
        Assert.DoesNotContain("clear panel", Host.Show());
        if (lobby == "STD_MainStage")
            Assert.Equal("thumbnail STD1-09", Object.FindObjectOfType<STDRobbyManager>().m_Background.sprite.name);
        Host.Click(moveButton);
        Assert.Equal(otherLobby, EngineHost.sceneName);

        // With both games cleared, the clear panel replaces the move panel. Don't show again
        // stores @ClearPanel = 1, which hides every panel on the next load.
        foreach (string key in std.Concat(cm)) PlayerPrefs.SetInt(key, 1);
        SceneManager.LoadScene(lobby);
        EngineHost.Step();
        Assert.Contains("clear panel", Host.Show());
        Assert.DoesNotContain("move panel", Host.Show());
        Host.Click("Don't show again");
        Assert.Equal(1, PlayerPrefs.GetInt("@ClearPanel", 0));
        SceneManager.LoadScene(lobby);
        EngineHost.Step();
        Assert.DoesNotContain("panel", Host.Show());
    }
}
