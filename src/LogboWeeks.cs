/*
 * Fills a seven-day login bonus strip. Awake finds the children "icon_0" to "icon_6" and collects
 * each day object and its "o", "o2" and "icon" children into parallel lists. Init reads the bonus
 * data through Logbo and sets each day's sprite from Logbo.GetIcon by reward Type. It greys and
 * marks past days and stamps today after a short delay. Init indexes the lists 0 to 6, so all
 * seven days are expected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using static Soccer.Common.AjaxQuestController.Area.Model;
using Soccer.Common.Util;
using Soccer.UI.Dialog;
using DG.Tweening;

public class LogboWeeks : MonoBehaviour
{
    private System.Action onResult;
    private Param mLoginBonusData = null;
    private Logbo mLogboScr;

    private List<GameObject> mListDays = new List<GameObject>();
    private List<GameObject> mListMaru = new List<GameObject>();
    private List<GameObject> mListMaruAGo = new List<GameObject>();
    private List<GameObject> mListIcons = new List<GameObject>();

    void Awake()
    {
        for (int i = 0; i < 7; i++)
        {
            Transform trans = this.transform.GetTargetTransformEq("icon_" + i);
            if (null != trans)
            {
                mListDays.Add(trans.gameObject);

                Transform child = trans.GetTargetTransformEq("o");
                mListMaru.Add(child.gameObject);
                child = trans.GetTargetTransformEq("o2");
                mListMaruAGo.Add(child.gameObject);

                child = trans.GetTargetTransformEq("icon");
                mListIcons.Add(child.gameObject);
            }
        }
    }

    public void Init(Logbo logboScr)
    {
        mLogboScr = logboScr;
        mLoginBonusData = mLogboScr.GetLoginBonusData();

        // DayIndex counts from 1. For DayIndex 3, days 0 and 1 turn grey with "o2" shown at 0.8
        // scale, day 2 is today, and days 3 to 6 stay white.
        int dayIndex = mLoginBonusData.loginBonusDailyParam.DayIndex - 1;

        for (int i = 0; i < 7; i++)
        {
            Image icon = mListIcons[i].GetComponent<Image>();
            if (null != icon)
            {
                int itemType = mLoginBonusData.loginBonusDailyWeekParams[i].Type;
                Texture2D tex2d = mLogboScr.GetIcon(itemType);
                if (null != tex2d)
                {
                    // The sprite covers the whole texture with its pivot at the bottom-left
                    // corner.
                    icon.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);
                }
            }

            if (dayIndex <= i)
            {
                icon.color = Color.white;
            }
            else
            {
                icon.color = Color.gray;
                mListMaruAGo[i].SetActive(true);
                mListMaruAGo[i].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            if (i == dayIndex)
            {
                mListIcons[i].gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                var wIconAnim = mListIcons[i].gameObject.AddComponent<WaitAndRun>();
                wIconAnim.Play(0.25f, () =>
                {
                    // After 0.25 s, today's "o" mark gets a random tilt of up to 10 degrees either
                    // way and shrinks from 4.5 to 1 over 0.2 s with a DOTween tween, playing
                    // se_sys_009 when done.
                    mListMaru[dayIndex].transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-10f, 10f));
                    mListMaru[dayIndex].transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);
                    mListMaru[dayIndex].transform.DOScale(new Vector3(1, 1, 1), 0.2f)
                        .OnComplete(() =>
                        {
                            SoundUtil.I.CallSound("se_sys_009");
                        });
                    mListMaru[dayIndex].SetActive(true);
                    // As last sibling, today's day draws above the other days.
                    mListDays[dayIndex].transform.SetAsLastSibling();
                });
            }


        }
    }


    void Update()
    {
    }
}
