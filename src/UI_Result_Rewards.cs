/*
 * Shows quest clear rewards a page at a time through a fixed set of slots that slide horizontally:
 * each slot enters from 640, rests at 0 and leaves to -640. ShowReward fills the first page, then
 * waits for a tap or SetSkip before each further page, and HideReward slides every slot out and
 * deactivates the panel. Reset places all slots at the exit position.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using Soccer.UI.Dialog;
using Soccer.UIScene;

public class UI_Result_Rewards : MonoBehaviour
{
    [SerializeField] private UI_QuestRewardController[] m_Rewards;

    public bool isSkip;

    public void SetSkip()
    {
        isSkip = true;
    }

    private void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            isSkip = true;
        }
    }

    public void Reset()
    {
        for (var i = 0; i < m_Rewards.Length; ++i)
        {
            m_Rewards[i].transform.SetLocalPositionX(-640);
        }
    }
    

    public IEnumerator HideReward()
    {
        for (int i = 0; i < m_Rewards.Length; ++i)
        {
            Direction_Mission_ResultHide(i);
            yield return new WaitForSeconds(0.05f);
        }
        // 0.2 seconds matches the slide-out tween, so the panel turns off after the last slot has
        // left.
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Same steps as HideReward.
    /// </summary>
    public IEnumerator HideReward2()
    {
        for (int i = 0; i < m_Rewards.Length; ++i)
        {
            Direction_Mission_ResultHide(i);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }

    public IEnumerator ShowReward(List<QuestClearRewardData> rewards)
    {
        gameObject.SetActive(true);
        var rewardIndex = 0;
        // rewardIndex is still 0 here, so slot i shows reward i; only the final reward of the
        // whole list gets the extra pop sound.
        for (int i = 0; i < m_Rewards.Length; i++)
        {
            if (rewardIndex + i < rewards.Count)
                Direction_Mission_ResultShow(i, rewards[rewardIndex + i], rewardIndex + i == rewards.Count - 1);
            yield return new WaitForSeconds(0.1f);
        }

        rewardIndex += m_Rewards.Length;

        // Rewards that fit on one page end the coroutine without waiting for a tap.
        if (rewardIndex >= rewards.Count) yield break;

        // Cleared so taps made while the page slid in do not turn it at once.
        isSkip = false;
        while (true)
        {
            if (isSkip)
            {
                isSkip = false;
                break;
            }
            yield return null;
        }

        // 2つ目以降の報酬
        while (true)
        {
            // With 3 slots and 7 rewards: this page shows rewards 3 to 5, the next shows reward 6
            // and slides slots 1 and 2 out, then rewardIndex 9 passes 7 and the loop ends.
            for (var i = 0; i < m_Rewards.Length; ++i)
            {
                if (rewardIndex + i < rewards.Count)
                {
                    Direction_Mission_ResultHideAndShow(i, rewards[rewardIndex + i], rewardIndex + i == rewards.Count - 1);
                    yield return new WaitForSeconds(0.05f); //演出の隙間
                }
                else
                {
                    // Empty slots leave without the stagger delay.
                    Direction_Mission_ResultHide(i);
                }
            }

            rewardIndex += m_Rewards.Length;
            if (rewardIndex >= rewards.Count)
                break;

            isSkip = false;
            while (true)
            {
                if (isSkip)
                {
                    isSkip = false;
                    break;
                }
                yield return null;
            }
        }
    }

    private void Direction_Mission_ResultShow(int index, QuestClearRewardData data, bool lastReward = false)
    {
        if (lastReward)
            SoundUtil.I.CallSE(SoundUtil.SE.AVERAGE_MARK_POP);

        SoundUtil.I.CallSE(SoundUtil.SE.RESULT_REWARD_GET);
        m_Rewards[index].gameObject.SetActive(true);
        m_Rewards[index].Init(index, data);
        // Starts on the entry side before sliding to 0 over 0.2 seconds.
        m_Rewards[index].transform.SetLocalPositionX(640);
        m_Rewards[index].transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.OutSine);
    }

    private void Direction_Mission_ResultHide(int index)
    {
        // Snapped to 0 first so the exit always starts from rest; the slot is deactivated once it
        // has left.
        m_Rewards[index].transform.SetLocalPositionX(0);
        m_Rewards[index].transform.DOLocalMoveX(-640, 0.2f).SetEase(Ease.InSine).OnComplete(() =>
        {
            m_Rewards[index].gameObject.SetActive(false);
        });
    }
    private void Direction_Mission_ResultHide2(int index)
    {
        m_Rewards[index].transform.DOLocalMoveX(-640, 0.2f).SetEase(Ease.InSine).OnComplete(() =>
        {
            m_Rewards[index].gameObject.SetActive(false);
        });
    }

    private void Direction_Mission_ResultHideAndShow(int index, QuestClearRewardData data, bool lastReward = false)
    {
        m_Rewards[index].transform.SetLocalPositionX(0);
        m_Rewards[index].transform.DOLocalMoveX(-640, 0.2f).SetEase(Ease.InSine).OnComplete(() =>
        {
            // The new data is shown only after the old card has left, so each slot reuses one
            // object for both.
            Direction_Mission_ResultShow(index, data, lastReward);
        });
    }
}
