/*
 * Plays puzzle STD1-02 through host clicks and timed runs, checking the countdown, the clock and
 * its bar, the marker row and answer count, stage changes, wrong-touch penalties, pause, replay
 * and the end panels. The constructor loads the scene and takes the STDManager and its stage
 * manager without stepping. The countdown lasts about 5.1 seconds, so Run(5.2f) leaves the clock
 * 0.1 seconds down. Markers, AnswersLeft and TimeLeft read state back; ClearStage clicks every
 * spot of the current stage.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Puzzle STD1-02 has three stages of 5, 7 and 5 spots, costing 3, 5 and 7 seconds a wrong touch.
public class SpotTheDifferenceTests
{
    readonly STDManager manager;
    readonly STDStageManager stages;

    public SpotTheDifferenceTests()
    {
        Host.Start();
        SceneManager.LoadScene("STD1-02");
        manager = Object.FindObjectOfType<STDManager>();
        stages = manager._STDStageManager;
    }

    float TimeLeft => manager._STDTimer.LeftStageTime;
    string AnswersLeft => Object.FindObjectOfType<STDDisplayTheMark>()._totalAnswerCountText.text;

    string[] Markers()
    {
        // Only active children count, in child order, each reported by its sprite name.
        Transform row = Object.FindObjectOfType<STDDisplayTheMark>().transform;
        return Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).gameObject)
            .Where(m => m.activeSelf).Select(m => m.GetComponent<Image>().sprite.name).ToArray();
    }

    void ClearStage()
    {
        // The count is read once before clicking, since the last found spot moves play to the next
        // stage with its own count. Clicking a spot already found, as spot 1 can be here, does not
        // count again.
        int count = stages.CurrentStageAnswer;
        for (int i = 1; i <= count; i++) Host.Click("spot " + i);
    }

    [Fact]
    public void CountdownThenTheTimerRuns()
    {
        Text ready = manager._STDCountDown.GetComponentInChildren<Text>();
        List<string> shown = new List<string>();
        while (manager._STDCountDown.gameObject.activeSelf)
        {
            EngineHost.Step();
            // The text starts null and stays the same across many frames, so only non-null changes
            // are recorded.
            if (ready.text != null && shown.LastOrDefault() != ready.text) shown.Add(ready.text);
        }
        Assert.Equal(new[] { "3", "2", "1", "START" }, shown);
        Assert.Equal(60, TimeLeft);
        EngineHost.Run(1);
        Assert.Equal(59, TimeLeft, 1);
    }

    [Fact]
    public void SpotFillsMarksAndCountsAndTheLastSpotMovesToTheNextStage()
    {
        EngineHost.Run(5.2f);
        Assert.Equal("x5", AnswersLeft);
        Host.Click("spot 1");
        // The repeated click is ignored: MyFoundCount stays at 1 and the count drops from x5 to x4
        // just once.
        Host.Click("spot 1");
        EngineHost.Run(1);
        Assert.Equal(1, stages.stageObjects[0].GetComponentsInChildren<STDPointCheck>(true)[0].GetComponent<Image>().fillAmount);
        Assert.Equal(1, stages.MyFoundCount);
        Assert.Equal(new[] { "dot found", "dot", "dot", "dot", "dot" }, Markers());
        Assert.Equal("x4", AnswersLeft);

        ClearStage();
        Assert.True(stages.stageObjects[1].activeSelf);
        Assert.False(stages.stageObjects[0].activeSelf);
        Assert.Equal(0, stages.MyFoundCount);
        Assert.Equal(Enumerable.Repeat("dot", 7), Markers());
        Assert.Equal("x7", AnswersLeft);

        ClearStage();
        Assert.True(stages.stageObjects[2].activeSelf);
        Assert.Equal(Enumerable.Repeat("dot", 5), Markers());
    }

    [Fact]
    public void WrongTouchTakesTheStagesLossTimeOff()
    {
        EngineHost.Run(5.2f);
        Host.Click("Pause");
        float before = TimeLeft;
        // The clock is paused, so only the penalty moves it: 3 seconds on stage 1, then 5 more on
        // stage 2, 8 in all.
        Host.Click("picture");
        Assert.Equal(before - 3, TimeLeft, 3);
        ClearStage();
        Host.Click("picture");
        Assert.Equal(before - 8, TimeLeft, 3);
    }

    [Fact]
    public void ClearingEveryStageShowsGameClearAndTheScoreBoardAndOkStoresTheClear()
    {
        EngineHost.Run(5.2f);
        ClearStage();
        ClearStage();
        ClearStage();
        Assert.Equal("Game Clear", manager._STDGameOver.GetComponentInChildren<Text>().text);
        ResultScore score = manager.resultButton.GetComponent<ResultScore>();
        float left = TimeLeft;
        // The score is the remaining hundredths plus 600, so 40.123 seconds left gives 4012 + 600
        // = 4612.
        Assert.Equal(((int)(left * 100) + 600).ToString(), score.score.text);
        Assert.Equal("1", score.numOfChallenges.text);
        EngineHost.Run(1);
        Assert.Equal(left, TimeLeft);

        Host.Click("OK");
        Assert.Equal(1, PlayerPrefs.GetInt("@STD1-02-Clear", 0));
        Assert.Equal("STD_MainStage", EngineHost.sceneName);
        // Clicking STD1-03 succeeds once OK has stored STD1-02's clear.
        Assert.Equal("clicked STD1-03", Host.Click("STD1-03"));
    }

    [Fact]
    public void BackLeavesWithoutStoringTheClear()
    {
        Host.Click("Back");
        Assert.Equal("STD_MainStage", EngineHost.sceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("@STD1-02-Clear", 0));
    }

    [Fact]
    public void TimeOutShowsGameOverAndReplayStartsAgainFromTheFirstStage()
    {
        EngineHost.Run(5.2f);
        ClearStage();
        // Sixty-one seconds outlast whatever clock remains after the first stage.
        EngineHost.Run(61);
        Assert.Equal("Game Over", manager._STDGameOver.GetComponentInChildren<Text>().text);
        Assert.True(manager.replayButton.activeSelf);

        Host.Click("Replay");
        Assert.False(manager.replayButton.activeSelf);
        Assert.False(manager._STDGameOver.gameObject.activeSelf);
        Assert.True(stages.stageObjects[0].activeSelf);
        Assert.False(stages.stageObjects[1].activeSelf);
        Assert.Equal(Enumerable.Repeat("dot", 5), Markers());
        Assert.Equal("x5", AnswersLeft);
        // Replay counts as a second challenge while it resets the stage, markers, count and spot
        // fill.
        Assert.Equal(2, stages.NumOfChanllenges);
        Assert.Equal(0, stages.stageObjects[0].GetComponentsInChildren<STDPointCheck>(true)[0].GetComponent<Image>().fillAmount);

        EngineHost.Run(5.2f);
        // After replay's countdown the clock is at 59.9. A wrong touch on stage 1 costs 3 again,
        // giving 56.9, and 30 more seconds bring the bar to its first alert colour.
        Assert.Equal(60 - 0.1f, TimeLeft, 1);
        Host.Click("picture");
        Assert.Equal(60 - 3.1f, TimeLeft, 1);
        Host.Click("spot 1");
        Assert.Equal(1, stages.MyFoundCount);
        EngineHost.Run(30);
        Assert.True(manager._STDTimer._timerImage.color.Equals(manager._STDTimer._alertFirstColor));
    }

    [Fact]
    public void PauseStopsTheClockAndResumeStartsIt()
    {
        EngineHost.Run(5.2f);
        Host.Click("Pause");
        float paused = TimeLeft;
        EngineHost.Run(1);
        Assert.Equal(paused, TimeLeft);
        Host.Click("Resume");
        EngineHost.Run(1);
        Assert.Equal(paused - 1, TimeLeft, 2);
    }

    [Fact]
    public void ContinueAnimationResumesTheClipThatHidingCutOff()
    {
        Host.Click("Pause");
        Animation panel = manager.pauseButton.GetComponent<Animation>();
        // The panel clip is started by hand and cut off by Resume at 0.5 seconds; pausing again
        // plays "paused" from where it stopped.
        panel.Play();
        EngineHost.Run(0.5f);
        Host.Click("Resume");
        Assert.False(panel.isPlaying);
        Host.Click("Pause");
        Assert.True(panel.IsPlaying("paused"));
        Assert.Equal(0.5f, panel["paused"].time, 2);
    }

    [Fact]
    public void TimerBarShrinksAndTurnsToItsAlertColours()
    {
        Image bar = manager._STDTimer._timerImage;
        // After the 5.1-second countdown, 15 seconds leave 45 on the clock. 20 more leave 25 with
        // the first alert colour, and 15 more leave 10 with the second.
        EngineHost.Run(5.1f + 15);
        Assert.Equal(300, ((RectTransform)bar.transform).sizeDelta.x, 0);
        Assert.True(bar.color.Equals(Host.White));
        EngineHost.Run(20);
        Assert.True(bar.color.Equals(manager._STDTimer._alertFirstColor));
        EngineHost.Run(15);
        Assert.True(bar.color.Equals(manager._STDTimer._alertSecondColor));
    }
}
