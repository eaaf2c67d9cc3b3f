/*
 * Shows a row of marker images for the current stage's answers, plus a remaining-count text. Start
 * reads the answer count from STDManager's stage manager, keeps the factory's sprite as the
 * not-found image and instantiates maxFoundImageCount markers, hiding those past the answer count.
 * ChangeToFound swaps one marker to the found sprite and plays its animation. ChangeToFindAll
 * restores the markers and resizes the visible set for the next stage. Every index used must stay
 * below maxFoundImageCount, the array length.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class STDDisplayTheMark : MonoBehaviour
{ 
    public TextMeshProUGUI _totalAnswerCountText; //갯수 표시
    private int _theNumOfAnswer; //한 스테이지의 정답 갯수
    private int _theNumOfFound; //현재까지 찾은 갯수
    /// <summary>
    /// The range limits only the inspector value.
    /// </summary>
    [Range(4,8)]
    public int maxFoundImageCount; //화면 상단의 표시이미지가 보여질 최대 갯수
    public GameObject _FindImageFactory;
    private GameObject[] _FindImageArray;
    private Sprite _FindImage; //대상발견시 표시 이미지 ( SP_dot_in )
    public Sprite _FoundImage; //대상 발견 표시이미지 ( SP_dot_03 )

    void Start()
    {
        _theNumOfAnswer = STDManager.Instance._STDStageManager.CurrentStageAnswer; //현재스테이지 정답 갯수
        _FindImage = _FindImageFactory.GetComponent<Image>().sprite;
        CreateFindImage();
    }

    /// <summary>
    /// Markers below the count get the not-found sprite and are shown, and the rest are hidden. The
    /// array from CreateFindImage must already exist.
    /// </summary>
    public void MarkReset(int firstStageAnswerCount)
    {
        //화면상 표시 정답 갯수 표시
        for (int i = 0; i < maxFoundImageCount; i++)
        {
            if (i < firstStageAnswerCount)
            {
                _FindImageArray[i].GetComponent<Image>().sprite = _FindImage;
                if (_FindImageArray[i].activeSelf == false)
                    _FindImageArray[i].SetActive(true);
            }
            else
            {
                _FindImageArray[i].SetActive(false);
            }
        }
    }
    //대상 발견시 이미지로 찾은 답으로 표시
    public void ChangeToFound(int index)
    {
        _FindImageArray[index].GetComponent<Image>().sprite = _FoundImage;
        _FindImageArray[index].GetComponent<Animation>().Play();
    }

    //모든 대상 발견시 다시 표시로 모두 변경
    public void ChangeToFindAll(int foundCount)
    {
        for (int i = 0; i < foundCount; i++)
        {
            _FindImageArray[i].GetComponent<Image>().sprite = _FindImage;
        }
        ResetImageCountInNextStage(foundCount);
    }
    //다음 스테이지에서 표시될 이미지 갯수 결정
    private void ResetImageCountInNextStage(int oldAnswerCount)
    {
        // CurrentStageAnswer is read at call time, so the visible count follows whichever stage is
        // current then.
        int nextStageAnswerCount = STDManager.Instance._STDStageManager.CurrentStageAnswer;
        // Example: old 3 and next 5 show markers 3 and 4; old 5 and next 3 hide markers 3 and 4;
        // equal counts change nothing.
        if (oldAnswerCount < nextStageAnswerCount)
        {
            for (int i = oldAnswerCount; i < nextStageAnswerCount; i++)
            {
                _FindImageArray[i].SetActive(true);
            }
        }
        else
        {
            for (int i = nextStageAnswerCount; i < oldAnswerCount; i++)
            {
                _FindImageArray[i].SetActive(false);
            }
        }
    }
    private void CreateFindImage()
    { 
        _FindImageArray = new GameObject[maxFoundImageCount];
        for (int i = 0; i < maxFoundImageCount; i++)
        {
            GameObject _findImageInstance = Instantiate(_FindImageFactory, transform);
            _FindImageArray[i] = _findImageInstance;
            if (i >= _theNumOfAnswer)
            {
                _findImageInstance.SetActive(false);
            }
        }
    }

    public void CovertAnswerCountToText(int totalCount)
    {
        string textCount = null;
        // Example: 4 gives "x4"; zero or a negative count gives "Clear!".
        if (totalCount > 0)
            textCount = "x" + totalCount.ToString();
        else
            textCount = "Clear!";
        _totalAnswerCountText.text = textCount;
    }
}
