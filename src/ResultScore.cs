/*
 * Fills the result text fields with the two times, the attempt count and a computed score. The
 * score is the remaining time times remainTimeBonusRate, truncated to int, plus 100 for each
 * attempt below bonusChanllengeCount.
 */
using UnityEngine;

public class ResultScore : MonoBehaviour
{
    public TMPro.TextMeshProUGUI clearTime;
    public TMPro.TextMeshProUGUI remainTime;
    public TMPro.TextMeshProUGUI numOfChallenges;
    public TMPro.TextMeshProUGUI score;
    public float remainTimeBonusRate = 100;
    public int bonusChanllengeCount = 7;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Init(float clearTime, float remainTime, int numOfChallenges)
    {
        var remainTimeScore = remainTime * remainTimeBonusRate;
        #region 점수계산

        var challengeBonus = bonusChanllengeCount - numOfChallenges;
        // Example: remainTime 12.5, rate 100, 4 attempts, count 7 gives 1250 + 3*100 = 1550; 9
        // attempts gives 0 bonus, not a negative one.
        challengeBonus = challengeBonus >= 0 ? challengeBonus : 0;

        var result = ( (int)remainTimeScore + challengeBonus * 100 );

        #endregion

        // "00.00" pads to two integer digits and rounds to two decimals, e.g. 5.237 becomes
        // "05.24".
        this.clearTime.text = clearTime.ToString("00.00");
        this.remainTime.text = remainTime.ToString("00.00");
        this.numOfChallenges.text = numOfChallenges.ToString();
        this.score.text = result.ToString();
    }
}
