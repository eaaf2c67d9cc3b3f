/*
 * Runs a ready countdown on a child Text, advancing one step each second once CountDownPlay or
 * CountDownReplay sets isStart. It shows 3, 2, 1 and then START. On the next tick it calls
 * STDManager.GameStart and hides itself. Replay reactivates the object and resets the counter and
 * timer so the sequence can run again.
 */
using UnityEngine;
using UnityEngine.UI;

public class STDCountDown : MonoBehaviour
{
    Text _textReady;
    Animation _anim;
    public RawImage _rawBottomBackground;
    int countDown = 3;
    float currentTime;
    bool isStart;
    float animPauseTime;
    private void Awake()
    {
        _anim = GetComponent<Animation>();
        _textReady = GetComponentInChildren<Text>();
    }
    private void Update()
    {
        if (isStart)
        {
            currentTime += Time.deltaTime;
            if (currentTime > 1)
            {
                // After START, countDown is -1, so the game starts one tick after START appears.
                if (countDown < 0)
                {
                    STDManager.Instance.GameStart();
                    gameObject.SetActive(false);
                    isStart = false;
                }
                else if (countDown == 0)
                {
                    _textReady.text = "START";
                    countDown--;
                }
                else if (countDown > 0)
                {
                    // Post-decrement shows the current value and then lowers it, so 3 displays "3"
                    // and leaves 2.
                    _textReady.text = (countDown--).ToString();
                }
                // The timer is zeroed rather than reduced by 1, so any overshoot past a second is
                // dropped.
                currentTime = 0;
            }
        }
    }
    public void CountDownPlay()
    {
        isStart = true;
        STDManager.Instance.anim.Play("STD Start Guide");
    }
    public void CountDownReplay()
    {
        gameObject.SetActive(true);
        countDown = 3;
        currentTime = 0;
        isStart = true;
        STDManager.Instance.anim.Play("STD Start Guide");
    }
}
