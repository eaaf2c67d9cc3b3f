/*
 * Runs one matching-cards stage. Start puts two copies of each face into gamePuzzles, shuffles
 * them, turns every card face down and starts the sound and the timer. OnClickCard turns up at
 * most two cards, and half a second later CheckPair either locks a matching pair or turns both
 * cards back and takes wrongTime off the timer. When every face is matched, the stage's clear flag
 * is saved to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The matching-cards game of one stage: cards are flipped two at a time to find the pairs.
/// </summary>
public class GameController : MonoBehaviour
{
    public int stage;
    public Sprite backImage;
    public Sprite[] puzzles;
    public Button[] btns;
    public CMTimer timer;
    public CMAudioPlayer audioPlayer;
    public float wrongTime;

    // The face behind each card.
    public List<Sprite> gamePuzzles = new List<Sprite>();

    /// <summary>
    /// -1 means no card is turned up; a _secondIndex of 0 or more means a pair is waiting for
    /// CheckPair.
    /// </summary>
    int _firstIndex = -1;
    int _secondIndex = -1;
    int _foundPairs;

    void Start()
    {
        foreach (Sprite puzzle in puzzles)
        {
            gamePuzzles.Add(puzzle);
            gamePuzzles.Add(puzzle);
        }
        // Fisher–Yates shuffle: the int Range excludes its upper bound, so j runs from 0 to i
        // inclusive.
        for (int i = gamePuzzles.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            Sprite temp = gamePuzzles[i];
            gamePuzzles[i] = gamePuzzles[j];
            gamePuzzles[j] = temp;
        }
        foreach (Button btn in btns)
        {
            btn.GetComponent<Image>().sprite = backImage;
        }
        audioPlayer.PlaySound(CMAudioPlayer.Audio.START);
        timer.PlayTimer();
    }

    public void OnClickCard(int index)
    {
        // Clicks are ignored on locked cards, on the card that is already face up, and on any card
        // while a pair is waiting to be judged.
        if (!btns[index].interactable || index == _firstIndex || _secondIndex >= 0) return;

        btns[index].GetComponent<Image>().sprite = gamePuzzles[index];
        audioPlayer.PlaySound(CMAudioPlayer.Audio.FLIP);
        if (_firstIndex < 0)
        {
            _firstIndex = index;
            return;
        }
        _secondIndex = index;
        // The pair stays face up for a moment before it is judged.
        Invoke("CheckPair", 0.5f);
    }

    void CheckPair()
    {
        if (gamePuzzles[_firstIndex] == gamePuzzles[_secondIndex])
        {
            btns[_firstIndex].interactable = false;
            btns[_secondIndex].interactable = false;
            _foundPairs++;
            // There is one pair per face, so 3 faces clear after 3 found pairs.
            if (_foundPairs == puzzles.Length)
            {
                audioPlayer.PlaySound(CMAudioPlayer.Audio.CLEAR);
                timer.StopTimer();
                PlayerPrefs.SetInt("@CMG-STAGE" + stage, 1);
            }
            else
            {
                audioPlayer.PlaySound(CMAudioPlayer.Audio.ANSWER);
            }
        }
        else
        {
            btns[_firstIndex].GetComponent<Image>().sprite = backImage;
            btns[_secondIndex].GetComponent<Image>().sprite = backImage;
            audioPlayer.PlaySound(CMAudioPlayer.Audio.WRONG);
            timer.DecreaseTime(wrongTime);
        }
        // Both indexes are cleared after either outcome, so the next click starts a new pair.
        _firstIndex = -1;
        _secondIndex = -1;
    }

    public void GameOver()
    {
        foreach (Button btn in btns)
        {
            btn.interactable = false;
        }
    }
}
