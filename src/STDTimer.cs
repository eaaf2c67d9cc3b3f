/*
 * Timer for spot the difference whose running out ends the game through STDManager.
 */
using UnityEngine;

public class STDTimer : CMTimer
{
    protected override void TimeOver()
    {
        STDManager.Instance.GameOver();
    }
}
