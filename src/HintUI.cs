/*
 * Spends one of a limited number of hints to play the Animation on each puzzle button, then calls
 * Hint half a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintUI : MonoBehaviour
{
    public GameController gameController;
    public int HintCount;

    public void ShowHint()
    {
        if (HintCount<=0)
        {
            Debug.Log("힌트기회를 다썼어요");
            return;
        }
        Debug.Log("힌트보여주셈");
        for (int i = 0; i < gameController.gamePuzzles.Count; i++)
        {
            gameController.btns[i].GetComponent<Animation>().Play();
        }
        Invoke("Hint",0.5f);
        HintCount--;
    }

    void Hint()
    {
    }
}
