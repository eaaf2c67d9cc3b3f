/*
 * Runs one in-game stage: on start it sets the title from the first stage entry and plays the
 * countdown, and pause, clear, game-over and replay calls turn the timer on or off and show the
 * matching buttons. The static Instance property finds the scene's manager lazily. Clearing opens
 * a score board filled from timer and stage-manager values, and leaving after a clear stores a
 * per-stage flag in PlayerPrefs.
 */
using UnityEngine;
using TMPro;

//InGame GameManager
public class STDManager : MonoBehaviour
{
    public StageScripableObject stageGameData;
    [Space]
    public bool test;
    public bool isGameOver;

    [Header("Window")]
    public TextMeshProUGUI stageTitle;
    public GameObject replayButton;
    public GameObject pauseButton;
    public GameObject resultButton;
    [Header("Manager")]
    public STDStageManager _STDStageManager;
    public STDTimer _STDTimer;
    public STDLoseTimer _STDLoseTimer;
    public STDCountDown _STDCountDown;
    public STDGameOver _STDGameOver;


    //singleton
    public static STDManager _instance;
    public static STDManager Instance
    {
        get
        {
            // The scene search runs on first access and again on each access while no STDManager
            // exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<STDManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (GetComponentInChildren<Canvas>().worldCamera == null)
        {
            transform.GetComponentInChildren<Canvas>().worldCamera = Camera.main;
        }

        // Requires an Animation component on this GameObject; one flag is kept per clip.
        anim = GetComponent<Animation>();
        isAnimPlayCheck = new bool[anim.GetClipCount()];
    }

    private void Start()
    {
        // In test mode the countdown object keeps its current active state, but CountDownPlay is
        // still called below.
        if (!test && _STDCountDown.gameObject.activeSelf == false)
        {
            _STDCountDown.gameObject.SetActive(true);
        }

        // Only the first stage entry is used, so an empty stages array throws here.
        stageTitle.text = stageGameData.stages[0].name;
        _STDCountDown.CountDownPlay();
    }

    public void GamePause()
    {
        GameStop();
        pauseButton.SetActive(true);
    }

    public void GamePausePlay()
    {
        GameStart();
        pauseButton.SetActive(false);
    }

    public void GameClear()
    {
        GameStop();
        _STDGameOver.GameClear();
        OpenScoreBoard();
    }

    public void GameOver()
    {
        replayButton.gameObject.SetActive(true);
        GameStop();
        _STDGameOver.GameOver();
    }

    public void GameReplay()
    {
        replayButton.SetActive(false);
        _STDTimer.TimerReset();
        _STDGameOver.OverReset();
        _STDStageManager.StageReset();
        // Undoes GameOver: hides replay and resets timer, game-over and stage state before the
        // countdown restarts.
        _STDCountDown.CountDownReplay();
    }

    public void GameStop()
    {
        _STDTimer.IsTimerPlay = false;
    }

    public void GameStart()
    {
        _STDTimer.IsTimerPlay = true;
    }

    public void OpenScoreBoard()
    {
        resultButton.SetActive(true);
        // resultButton must carry a ResultScore component.
        resultButton.GetComponent<ResultScore>().Init(_STDTimer.ClearTime, _STDTimer._leftTime, _STDStageManager.NumOfChanllenges);
        
    }

    public void GoBack()
    {
        Debug.Log("뒤로 돌아간다.");
        GetComponent<SceneNavigator>().GoToScene(SceneNavigator.SceneName.STD_MainStage);
    }

    public void OnBackClear()
    {
        string stageID = stageGameData.stages[0].id;
        // For a stage id of "A1" this writes 1 under the key "@A1-Clear".
        PlayerPrefs.SetInt("@" + stageID + "-Clear", 1);
        GetComponent<SceneNavigator>().GoToScene(SceneNavigator.SceneName.STD_MainStage);
    }


    [Header("Line Timer Setting")]
    [Range(0.1f, 0.9f)]
    public float _alertFirstTimeRate;
    [Range(0.1f, 0.9f)]
    public float _alertSecondTimeRate;
    Color _originColor;
    public Color _alertFirstColor;
    public Color _alertSecondColor;
    public float _alertSpeed;
    public float _shakeFirstFactor;
    public float shakeSecondFactor;

    [HideInInspector]
    public Animation anim;
    float animPauseTime;
    bool[] isAnimPlayCheck;
}
