/*
 * Reads stage-clear flags from PlayerPrefs to decide which stage buttons can be pressed, then
 * unlocks the stage after the highest cleared one. When every stage is cleared, it shows either
 * the clear panel or the move panel, depending on nine separate puzzle-clear flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMMainStage : MonoBehaviour
{
    public GameObject[] stageList;
    
    int lastClearStageIndex = -1;
    
    public GameObject movePanel;
    public GameObject clearPanel;

    private void Start()
    {
        InitClearStage();
    }

    public void InitClearStage()
    {
        // 몇개 석임 클리어한 레벨?
        int count = 0;

        for (int i = 0; i < stageList.Length; i++)
        {
            // Keys are one-based: index 0 reads "@CMG-STAGE1". A key that was never saved counts
            // as not cleared.
            string stage = string.Format("@CMG-STAGE{0}", i + 1);
            bool clear = PlayerPrefs.GetInt(stage, 0) == 1 ? true : false;

            stageList[i].GetComponent<Button>().interactable = clear;
            if (clear)
            {
                Debug.Log("클리어한 스테이지들 : " +stage);

                if (i > lastClearStageIndex)
                    lastClearStageIndex = i;

                count++;

            }
        }
        OpenNextStage();
        
        // 모든 스테이지가 클리어 했는 지... 체크하고 싶다.
        if(count == stageList.Length)
        {
            Debug.Log("모두 클리어함");

            if (AllClearCheckSTD())
            {
                // The clear panel stays hidden once NotDisplayClearPanel has stored 1 under
                // "@ClearPanel".
                if( PlayerPrefs.GetInt("@ClearPanel", 0) == 0) clearPanel.SetActive(true);
                
            }
            else
            {
                movePanel.SetActive(true);
            }
        }

    }

    void OpenNextStage()
    {
        Debug.Log("클리어한 마지막 스테이지 : "+ lastClearStageIndex);
        // With nothing cleared the index stays -1, so stage 0 is unlocked. If the last stage is
        // cleared, the next index is past the end and nothing more opens.
        int nextStage = lastClearStageIndex + 1;
        Debug.Log("nextStage 스테이지 : " + nextStage);

        if (nextStage >= stageList.Length) return;

        stageList[nextStage].GetComponent<Button>().interactable = true;
    }

    bool AllClearCheckSTD()
    {
        int count = 0;

        for(int i = 0; i < 9; i ++)
        {
            string puzzle = string.Format("STD1-0{0}", i + 1);

            // The keys run from "@STD1-01-Clear" to "@STD1-09-Clear", and all nine must hold 1 for
            // this to return true.
            bool clear = PlayerPrefs.GetInt("@" + puzzle+"-Clear" , 0) == 1 ? true:false;
            
            if(clear) 
            {
                count++;
            }
        }

        if (count == 9) 
        {
            Debug.Log("다른 그림 All Clear 입니다.");
            return true;
        }

        return false;
    }


    public void NotDisplayClearPanel()
    {
        PlayerPrefs.SetInt("@ClearPanel", 1);
    }
}
