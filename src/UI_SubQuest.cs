/*
 * Shows the sub-quest checklist and animates entries that were newly cleared. Init lights the
 * icons already cleared and writes each condition. SetIconChange then runs as a coroutine and
 * plays a sound and a pop-in for each entry that turned true, one at a time. A touch or SetSkip
 * finishes the remaining animations at once.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SubQuest : MonoBehaviour
{
  [SerializeField]
  private List<UI_SubQuest.ImageTextPair> items;
  private bool isSkip;

  public void Init(List<bool> beforeState, List<string> conditions)
  {
    // Transparent white hides an uncleared icon but keeps its color, ready for the later fade to
    // alpha 1.
    Color color = Color.white;
    color.a = 0.0f;

    for (int index = 0; index < this.items.Count; ++index)
    {
        if (index < conditions.Count && index < beforeState.Count)
        {
            if (beforeState[index])
            {
                this.items[index].icon.color = Color.white;
            }
            else
            {
                this.items[index].icon.color = color;
            }
            this.items[index].text.text = conditions[index];
        }
        else
        {
            // サブクエストのステータスとサブクエストの数が合ってなかったら非表示
            this.items[index].icon.transform.parent.gameObject.SetActive(false);
            this.items[index].text.transform.parent.gameObject.SetActive(false);
        }
    }
  }

    public IEnumerator SetIconChange(List<bool> beforeState, List<bool> nowState)
    {
        this.isSkip = false;

        for (int i = 0; i < nowState.Count && i < beforeState.Count && i < items.Count; i++)
        {
            if (nowState[i] && !beforeState[i])
            {
                Singleton<SoundUtil>.I.CallSysSE_Result_ClearSubMission();
                this.items[i].icon.DOFade(1.0f, 1.0f);
                // From() makes the icon start ten times larger and 300 units lower, then settle
                // into its laid-out place. The one-second fade keeps running past the 0.3 s wait.
                this.items[i].icon.transform.DOScale(Vector3.one * 10, 0.3f).From();
                this.items[i].icon.transform.DOLocalMove(new Vector3(0, -300, 0), 0.3f).From();
                
                var goal = Time.time + 0.3f;
                while (goal > Time.time && !isSkip)
                {
                    yield return null;
                }
                // isSkip stays true for the rest of the run. Later icons still play their sound,
                // but every running DOTween tween, not only these, is completed at once.
                if (isSkip) DG.Tweening.DOTween.CompleteAll();
            }
        }
    }

    public void SetSkip()
    {
        this.isSkip = true;
    }

    void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            isSkip = true;
        }
    }

    [Serializable]
  public class ImageTextPair
  {
    public Image icon;
    public Text text;
  }
}
