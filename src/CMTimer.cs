/*
 * Counts down in Update while playing and shrinks the timer image's width in proportion to the
 * time left. Below two fractions of the limit, it tints the image toward alert colors and jitters
 * its position. When time runs out, it restores the position, stops, and calls TimeOver. Awake
 * records the image's original size, color and position and derives the alert thresholds from
 * timeLimit, and the reset methods restore those recorded values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMTimer : MonoBehaviour
{
    public Image _timerImage;
    Vector2 _originImageSize;

    public float timeLimit;
    public float _leftTime;

    /// <summary>
    /// Each rate is a fraction of timeLimit: with timeLimit 60 and a rate of 0.5, that alert begins
    /// below 30 seconds.
    /// </summary>
    public float _alertFirstTimeRate = 1f;
    float _alertTimeFirst;
    bool _isFirstChanged;

    public float _alertSecondTimeRate = 1f;
    float _alertTimeSecond;
    bool _isSecondChanged;

    Color _originColor;

    public Color _alertFirstColor;
    public Color _alertSecondColor;
    public float _alertSpeed;

    public float _shakeFirstFactor;
    public float _shakeSecondFactor;
    Vector2 _originPosition;

    bool _isTimerPlay;
    public bool IsTimerPlay { set { _isTimerPlay = value; } }
    
    public float ClearTime
    {
        get { return timeLimit - _leftTime; }
    }

    public float LeftStageTime {
        get { return _leftTime; }
        set 
        { 
            _leftTime = value;
            // A deduction that drives the time negative collapses the bar at once. While playing,
            // Timer then ends the game on the next frame, because the time is no longer above
            // zero.
            if(_leftTime < 0) 
            { 
                _timerImage.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _originImageSize.y);
            }
        }
    }

    //---------------------------------------------------
    #region SetComponentByScript
    private void Awake()
    {
        InitTimer();
        InitTimerTime();
        InitTimerColor();
        InitTimerShake();
    }
    #endregion
    //---------------------------------------------------
    void Update()
    {
        Timer();
    }

    //---------------------------------------------------
    #region Timer Method
    // 타이머가 진행되게
    public void PlayTimer()
    {
        IsTimerPlay = true;
    }
    
    // 타이머가 멈추게
    public void StopTimer()
    {
        IsTimerPlay = false;
    }

    // 타이머 시간 보정
    public void InitTimerTime()
    {
        _leftTime = timeLimit;
    }

    
    // 타이머 작동 - 경고하기
    public void Timer()
    {
        if (_isTimerPlay == false) return;

        _leftTime -= Time.deltaTime;

        if (_leftTime > 0)
        {
            ProgressOfTimer(_leftTime);
            WarningIfNotEnoughTime(_leftTime);
        }
        else
        {
            RollBackPosition();

            _isTimerPlay = false;
            TimeOver();
        }
    }

    /// <summary>
    /// Subclasses can override this; by default it searches the scene for a GameController and
    /// calls GameOver.
    /// </summary>
    protected virtual void TimeOver()
    {
        FindObjectOfType<GameController>().GameOver();
    }

    // 문제를 맞춰서 시간 차감
    public void DecreaseTime(float lossTime)
    {
        LeftStageTime -= lossTime;
    }

    #endregion
    //---------------------------------------------------
    #region Timer's Getting Anxious Methods
    // 타이머를 진행
    void ProgressOfTimer(float leftTime)
    {
        // Width equals the remaining fraction times the original width: 15 of 60 seconds on a
        // 400-wide bar gives 100.
        float amount = (leftTime / timeLimit) * _originImageSize.x;

        Vector2 size = new Vector2(amount, _originImageSize.y);
        _timerImage.GetComponent<RectTransform>().sizeDelta = size;
    }

    // 남은 시간이 없을 때 표현
    public void WarningIfNotEnoughTime(float leftTime)
    {
        // The second alert is checked first, so once both thresholds have passed, the second one
        // applies. Each alert stops shaking once its flag is set.
        if (_isSecondChanged == false && _alertTimeSecond > leftTime)
        {
            ColorAlert(_alertSecondColor);
            ShakeAlert(_shakeSecondFactor);
        }
        else if (_isSecondChanged == false && _isFirstChanged == false && _alertTimeFirst > leftTime)
        {
            ColorAlert(_alertFirstColor);
            ShakeAlert(_shakeFirstFactor);   
        }
    }
    #endregion
    //---------------------------------------------------
    #region On Awake
    void InitTimer()
    {
        _originImageSize = _timerImage.GetComponent<RectTransform>().sizeDelta;
        // Thresholds are computed once in Awake, so later changes to timeLimit do not move them.
        _alertTimeFirst = timeLimit * _alertFirstTimeRate;
        _alertTimeSecond = timeLimit * _alertSecondTimeRate;
    }

    void InitTimerColor()
    {
        _originColor = _timerImage.color;
    }

    void InitTimerShake()
    {
        _originPosition = _timerImage.GetComponent<RectTransform>().anchoredPosition;
    }
    #endregion
    //---------------------------------------------------
    #region Return To Origin
    public void TimerReset()
    {
        _leftTime = timeLimit;

        _timerImage.GetComponent<RectTransform>().sizeDelta = _originImageSize;
        RollBackPosition();
        _timerImage.color = _originColor;
        _isFirstChanged = _isSecondChanged = false;
    }

    public void TimerReset(float time)
    {
        // The time can start at any value, but the alert thresholds still come from timeLimit.
        _leftTime = time;

        _timerImage.GetComponent<RectTransform>().sizeDelta = _originImageSize;
        RollBackPosition();
        _timerImage.color = _originColor;
        _isFirstChanged = _isSecondChanged = false;
    }
    #endregion
    //---------------------------------------------------
    #region Coroutine Timer Reset
    public void TimerResetCoroutine()
    {
        StopCoroutine(I_TimerReset());
        StartCoroutine(I_TimerReset());
    }

    IEnumerator I_TimerReset()
    {
        _isTimerPlay = false;
        RollBackPosition();

        while (_timerImage.fillAmount < 1)
        {
            // Targeting 1.2 instead of 1 makes the fill cross 1 rather than only approach it, so
            // the loop ends. The exact values are then set afterwards.
            _timerImage.fillAmount = Mathf.Lerp(_timerImage.fillAmount, 1.2f, _alertSpeed * 1.5f * Time.deltaTime);
            _timerImage.color = Color.Lerp(_timerImage.color, _originColor, _alertSpeed * 3 * Time.deltaTime);
            yield return null;
        }

        _timerImage.color = _originColor;
        _timerImage.fillAmount = 1;
        _leftTime = timeLimit;
        _isFirstChanged = _isSecondChanged = false;
        // The countdown resumes by itself once the reset animation is done.
        _isTimerPlay = true;
    }
    #endregion
    //---------------------------------------------------
    #region Timer Image Getting Anxious Methods
    public void ColorAlert(Color alertColor)
    {
        // Until the color exactly equals the target, each call moves it the fraction _alertSpeed *
        // deltaTime of the way. Once it matches, a flag is set that stops this alert.
        if (_timerImage.color.Equals(alertColor))
        {
            // The string forms tell which alert color this is. If both alert colors are the same,
            // only the first flag is ever set here.
            if (alertColor.ToString().Equals(_alertFirstColor.ToString()))
            {
                _isFirstChanged = true;
            }
            else
            {
                _isSecondChanged = true;
            }
        }
        else
        {
            _timerImage.color = Color.Lerp(_timerImage.color, alertColor, _alertSpeed * Time.deltaTime);
        }
    }

    public void ColorAlertSecond()
    {
        if (_timerImage.color.Equals(_alertSecondColor))
        {
            _isSecondChanged = true;
        }
        else
        {
            _timerImage.color = Color.Lerp(_timerImage.color, _alertSecondColor, _alertSpeed * Time.deltaTime);
        }
    }

    void ShakeAlert(float shakeFactor)
    {
        // The offsets are absolute values around zero, not around the original position;
        // RollBackPosition puts the stored position back.
        _timerImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-shakeFactor,shakeFactor),Random.Range(-shakeFactor,shakeFactor));
    }
    void RollBackPosition()
    {
        _timerImage.GetComponent<RectTransform>().anchoredPosition = _originPosition;
    }

    #endregion
}
