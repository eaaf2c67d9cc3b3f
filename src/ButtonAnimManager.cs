/*
 * Shows and hides the replay button by playing its Animation clips. Clicking the button asks
 * STDManager to replay the game, then runs the closing clip, and the button is switched off once
 * that clip has finished.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonAnimManager : MonoBehaviour
{
    public static ButtonAnimManager _instance;

    public static ButtonAnimManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (ButtonAnimManager)FindObjectOfType(typeof(ButtonAnimManager));

                if (_instance == null)
                {
                    Debug.Log("There's no active ManagerClass object");
                }
            }
            return _instance;
        }
    }
    //--------------
    public Button btn_Replay;

    [Header("Animation")]
    Animation anim_Replay;

    public enum ReplayState { Open, Close };

    private void Start()
    {
        // The Animation must sit on the replay button itself, and it is cached only once, in
        // Start.
        anim_Replay = btn_Replay.GetComponent<Animation>();
    }

    public void ReplayButtonAnim(ReplayState state)
    {
        switch (state)
        {
            case ReplayState.Open:
                // The button is activated before the clip plays so the opening animation can be
                // seen.
                btn_Replay.gameObject.SetActive(true);
                anim_Replay.Play("ReplayOn");
                break;

            case ReplayState.Close:
                anim_Replay.Play("ReplayOff");
                // Invoke waits for the length of the ReplayOff clip, so the button is deactivated
                // only after its closing animation has finished playing.
                Invoke("DeactiveReplayButton", anim_Replay.GetClip("ReplayOff").length);
                break;
        }
    }

    public void OnClickReplay()
    {
        STDManager.Instance.GameReplay();
        ReplayButtonAnim(ReplayState.Close);
    }

    void DeactiveReplayButton()
    {
        btn_Replay.gameObject.SetActive(false);
    }


}
