/*
 * Lobby stage selection. Each stage asset's first stage gives an id and button index. Buttons are
 * unlocked for stages saved as cleared in PlayerPrefs, and then the stage after the highest
 * cleared index is unlocked and its thumbnail becomes the background. When the cleared count
 * equals the button count, five other-mode stage keys are checked: a clear panel is shown unless
 * it was dismissed, otherwise a panel pointing to the other mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class STDRobbyManager : MonoBehaviour
{
    public Image m_Background;

    public StageScripableObject[] stageObjects;
    public GameObject[] stageList;
    public GameObject movePanel;
    public GameObject clearPanel;

    int lastClearStageIndex = -1;
    void Start()
    {
        InitClearStage();
    }

    public void InitClearStage()
    {
        int clearStageCount = 0;
        //0이 디폴트
        for (int i = 0; i < stageObjects.Length; i++)
        {
            Stage firstStageData = stageObjects[i].stages[0];
            string stagId = firstStageData.id;
            int stageIndex = firstStageData.index;
            // The key is "@" + id + "-Clear"; 1 means cleared, and a missing key reads as 0.
            bool isClear = PlayerPrefs.GetInt("@" + stagId + "-Clear", 0) == 1;
            //  스테이지 해금
            stageList[stageIndex].GetComponent<Button>().interactable = isClear;
            if (isClear)
            {
                Debug.Log("클리어한 스테이지들 : " + stageIndex + " / " + stagId);

                if (stageIndex > lastClearStageIndex)
                    lastClearStageIndex = stageIndex;
                clearStageCount += 1;
            }
        }
        OpenNextStage();

        if (clearStageCount == stageList.Length)
        {
            Debug.Log("모두 클리어함");
            if (AllClearCheckCM())
            {
                // 문구: 모든 스테이지 클리어!!
                if (PlayerPrefs.GetInt("@ClearPanel", 0) == 0)
                {
                    clearPanel.SetActive(true);
                }
            }else
            {
                // 문구: 이동하용 어필.
                movePanel.SetActive(true);
            }      
        }
    }
    void OpenNextStage()
    {
        Debug.Log("클리어한 마지막 스테이지 : " + lastClearStageIndex);
        // Example: indexes 0 and 1 cleared gives next 2; no clears leaves -1, so stage 0 is
        // unlocked.
        int nextStage = lastClearStageIndex + 1;
        Debug.Log("nextStage 스테이지 : " + nextStage);
        // When everything is cleared, the last cleared stage supplies the background and nothing
        // more is unlocked.
        if (nextStage >= stageList.Length)
        {
            // The thumbnail is the Image on the button's first grandchild.
            m_Background.sprite = stageList[lastClearStageIndex].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
            return;
        }
        m_Background.sprite = stageList[nextStage].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
        //다음 스테이지 해금
        stageList[nextStage].GetComponent<Button>().interactable = true;
    }

    bool AllClearCheckCM()
    {
        int clearStageCount = 0;
        //0이 디폴트
        for(int i = 0; i < 5; i++)
        {
            // Keys run "@CMG-STAGE1" to "@CMG-STAGE5"; the result is true only when all five are
            // 1.
            if(PlayerPrefs.GetInt(string.Format("@CMG-STAGE{0}",i+1), 0) == 1)
            {
                clearStageCount++;
            }
        }

        if(clearStageCount == 5)
        {
            Debug.Log("같은그림 : All Clear 입니다.");
            return true;
        }else
        {
            return false;
        }
    }

    public void NotDisplayClearPanel()
    {
        // InitClearStage checks this flag, so the clear panel stays hidden on later visits.
        PlayerPrefs.SetInt("@ClearPanel", 1);
    }
}
