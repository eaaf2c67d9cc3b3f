/*
 * An answer spot whose Image fill amount draws a circle when it is found. Setting IsTouched stores
 * the value, starts the fill animation and raises the stage manager's found count. Reset stops the
 * animation and clears both flags. In test mode Reset sets the fill to 0.15 so spots stay visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

 
public class STDPointCheck : MonoBehaviour
{
    private Image circle;    //찾는 이미지
    private bool isTouched, isCircled;
    public float fillSpeed = 2;

    private void Awake()
    {
        circle = GetComponent<Image>();
        //충돌체 리셋
        if (!STDManager.Instance.test)
        {
            if (circle.fillAmount != 0)
                circle.fillAmount = 0;
        }
    }
    public bool IsTouched
    {
        get
        {
            return isTouched;
        }
        set
        {
            isTouched = value;
            PlayAnswer();
            // The count rises on every assignment, whatever the value assigned.
            STDManager.Instance._STDStageManager.MyFoundCount++;
        }
    }

    public void Reset()
    {
        StopAllCoroutines();
        //충돌체 리셋
        if (!STDManager.Instance.test)
        {
            if (circle != null && circle.fillAmount != 0)
                circle.fillAmount = 0;
        }
        else
        {
            if (circle != null)
                circle.fillAmount = 0.15f;
        }
        isTouched = false;
        isCircled = false;
    }
     
    void PlayAnswer()
    {
        // Nothing starts for a false value or a spot already circled.
        if (isCircled || !isTouched)
            return;
        StartCoroutine(IPlayAnswer());
    }

    IEnumerator IPlayAnswer()
    {
        while (circle.fillAmount < 1)
        {
            // Lerping toward 1.2 instead of 1 lets the fill actually pass 1 so the loop ends; it
            // is then clamped to exactly 1.
            circle.fillAmount = Mathf.Lerp(circle.fillAmount, 1.2f, fillSpeed * Time.deltaTime);
            yield return null;
        }
        circle.fillAmount = 1;
        isCircled = true;
    }
}
