/*
 * Subtracts a fixed penalty from STDTimer.LeftStageTime on each DecreaseTime call; the penalty
 * comes from the first stage's lossTime until InitLoseTime replaces it.
 */
using UnityEngine;

[RequireComponent(typeof(STDTimer))]
public class STDLoseTimer : MonoBehaviour
{
    public STDTimer STDTimer;

    float _lossTime;
    private void Awake()
    {
        InitLoseTime(STDManager.Instance.stageGameData.stages[0].lossTime);
    }
    public void InitLoseTime(float loseTime)
    {
        this._lossTime = loseTime;
    }
    public void DecreaseTime()
    {
        STDTimer.LeftStageTime -= this._lossTime;
    }
}
