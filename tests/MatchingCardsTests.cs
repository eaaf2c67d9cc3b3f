/*
 * Plays the first matching-cards stage through the host's click and run helpers and checks the
 * sounds heard, the card faces, the clock and the stored progress. Each test starts the host,
 * loads CM_Stage1 and steps once, then finds the GameController. Cards turns a face sprite into
 * the zero-based indices of the cards showing it. Sounds clicks those cards, lets 0.6 seconds pass
 * and keeps only the captured "sound:" lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Stage 1 has three pairs; a wrong pair costs 3 seconds.
public class MatchingCardsTests
{
    readonly GameController game;

    public MatchingCardsTests()
    {
        Host.Start();
        SceneManager.LoadScene("CM_Stage1");
        EngineHost.Step();
        game = Object.FindObjectOfType<GameController>();
    }

    /// <summary>
    /// Searches gamePuzzles for every position holding this face, so a pair yields two indices.
    /// </summary>
    int[] Cards(Sprite face) => Enumerable.Range(0, game.gamePuzzles.Count).Where(i => game.gamePuzzles[i] == face).ToArray();

    string[] Sounds(params int[] cards) => MenuTests.Output(() =>
    {
        // Clickable names count from one, so index 0 is "card 1".
        foreach (int card in cards) Host.Click("card " + (card + 1));
        EngineHost.Run(0.6f);
    }).Split('\n').Where(l => l.StartsWith("sound:")).Select(l => l.Trim()).ToArray();

    string Face(int card) => game.btns[card].GetComponent<Image>().sprite.name;

    [Fact]
    public void MatchingPairStaysOpen()
    {
        int[] pair = Cards(game.puzzles[0]);
        Assert.Equal(new[] { "sound: flip", "sound: flip", "sound: answer" }, Sounds(pair));
        Assert.Equal("face 1", Face(pair[0]));
        Assert.Equal("face 1", Face(pair[1]));
        Assert.False(game.btns[pair[0]].interactable || game.btns[pair[1]].interactable);
    }

    [Fact]
    public void WrongPairTurnsBackAndCostsTime()
    {
        int first = Cards(game.puzzles[0])[0];
        int second = Cards(game.puzzles[1])[0];
        int third = Cards(game.puzzles[2])[0];
        float before = game.timer.LeftStageTime;
        // The open card again and a third card while the pair is open do nothing.
        Assert.Equal(new[] { "sound: flip", "sound: flip", "sound: wrong" }, Sounds(first, first, second, third));
        Assert.Equal(new[] { "back", "back", "back" }, new[] { Face(first), Face(second), Face(third) });
        // The expected time is the 0.6 seconds that Sounds runs plus the 3-second penalty, so a
        // clock at 60 would end at 56.4.
        Assert.Equal(before - 0.6f - 3, game.timer.LeftStageTime, 2);
    }

    [Fact]
    public void LastPairPlaysClearStopsTheTimerAndStoresTheStage()
    {
        Sounds(Cards(game.puzzles[0]));
        Sounds(Cards(game.puzzles[1]));
        Assert.Equal(new[] { "sound: flip", "sound: flip", "sound: clear" }, Sounds(Cards(game.puzzles[2])));
        float left = game.timer.LeftStageTime;
        // A full second with no change shows the clock stopped at the clear.
        EngineHost.Run(1);
        Assert.Equal(left, game.timer.LeftStageTime);
        Assert.Equal(1, PlayerPrefs.GetInt("@CMG-STAGE1", 0));

        Host.Click("Back");
        Assert.Equal("clicked Stage 2", Host.Click("Stage 2"));
        Assert.Equal("CM_Stage2", EngineHost.sceneName);
    }

    [Fact]
    public void TimeOutEndsTheGame()
    {
        EngineHost.Run(60);
        // Sixty seconds use up the stage clock, after which every card is locked.
        Assert.Equal("\"card 1\" is locked", Host.Click("card 1"));
        Assert.All(game.btns, b => Assert.False(b.interactable));
    }

    [Fact]
    public void HintPlaysEveryCardsAnimationWhileHintsAreLeft()
    {
        Host.Click("Hint");
        Assert.All(game.btns, b => Assert.True(b.GetComponent<Animation>().isPlaying));
        // Each hint's animation gets 0.6 seconds; the third click finds no hints left and starts
        // no animation.
        EngineHost.Run(0.6f);
        Host.Click("Hint");
        EngineHost.Run(0.6f);
        string output = MenuTests.Output(() => Host.Click("Hint"));
        Assert.Contains("힌트기회를 다썼어요", output);
        Assert.All(game.btns, b => Assert.False(b.GetComponent<Animation>().isPlaying));
    }
}
