using UnityEngine;

/// <summary>
/// Shows one stage object at a time, one per entry of the puzzle's stages, and counts the
/// spots found in it.
/// </summary>
public class STDStageManager : MonoBehaviour
{
    public GameObject[] stageObjects;
    public STDDisplayTheMark _STDDisplayTheMark;

    int _currentStage;
    int _myFoundCount;
    int _numOfChallenges = 1;

    public int CurrentStageAnswer
    {
        get { return stageObjects[_currentStage].GetComponentsInChildren<STDPointCheck>(true).Length; }
    }

    public int NumOfChanllenges
    {
        get { return _numOfChallenges; }
    }

    public int MyFoundCount
    {
        get { return _myFoundCount; }
        set
        {
            _myFoundCount = value;
            _STDDisplayTheMark.ChangeToFound(_myFoundCount - 1);
            _STDDisplayTheMark.CovertAnswerCountToText(CurrentStageAnswer - _myFoundCount);
            if (_myFoundCount == CurrentStageAnswer)
            {
                NextStage();
            }
        }
    }

    void Start()
    {
        ShowStage(0);
    }

    void NextStage()
    {
        Stage[] stages = STDManager.Instance.stageGameData.stages;
        if (_currentStage == stages.Length - 1)
        {
            STDManager.Instance.GameClear();
            return;
        }
        int oldAnswerCount = _myFoundCount;
        ShowStage(_currentStage + 1);
        // The markers are resized from the new stage's count, so this runs after the switch.
        _STDDisplayTheMark.ChangeToFindAll(oldAnswerCount);
    }

    public void StageReset()
    {
        _numOfChallenges++;
        foreach (GameObject stage in stageObjects)
        {
            foreach (STDPointCheck spot in stage.GetComponentsInChildren<STDPointCheck>(true))
            {
                spot.Reset();
            }
        }
        ShowStage(0);
        _STDDisplayTheMark.MarkReset(CurrentStageAnswer);
    }

    // Shows only that stage, with its count from 0, its lossTime and its answers left.
    void ShowStage(int index)
    {
        _currentStage = index;
        for (int i = 0; i < stageObjects.Length; i++)
        {
            stageObjects[i].SetActive(i == index);
        }
        _myFoundCount = 0;
        STDManager.Instance._STDLoseTimer.InitLoseTime(STDManager.Instance.stageGameData.stages[index].lossTime);
        _STDDisplayTheMark.CovertAnswerCountToText(CurrentStageAnswer);
    }
}
