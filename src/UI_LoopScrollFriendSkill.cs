/*
 * Scrolls a row of skill names sideways in a loop, pausing on each name. SetScrollTexts puts the
 * first name into the prefab, clones it for the rest plus one extra copy, and starts
 * coSetPivotAnim when there is more than one name. OnEnable restarts the scroll from the start,
 * and OnDisable and OnDestroy stop it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンド用スキル名ループスクロールスクリプト
/// </summary>
public class UI_LoopScrollFriendSkill : MonoBehaviour
{
    public RectTransform content;
    public GameObject prefab;
    public GameObject parent;
    List<string> m_Texts;
    Coroutine mCoroutine;
    float loopTime;

    public void SetScrollTexts(int level, List<string> texts, float time)
    {
        m_Texts = texts;
        loopTime = time;
        
        if (m_Texts.Count > 0)
        {
            //先頭スキル初期化
            if (string.IsNullOrEmpty(m_Texts[0]))
            {
                prefab.transform.FindChild("Name").GetComponent<Text>().text = "無し";
                prefab.transform.FindChild("Level").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                prefab.transform.FindChild("Name").GetComponent<Text>().text = m_Texts[0];

                // The level is written only on the prefab; clones made after this copy the same
                // level text.
                prefab.transform.FindChild("Level").GetComponent<Text>().text = string.Format("Lv.{0}", level);

                //続けてスキル生成
                GameObject go;

                for (int i = 1; i < m_Texts.Count; i++)
                {
                    go = this.InstantiateChild(prefab, parent);
                    go.transform.FindChild("Name").GetComponent<Text>().text = m_Texts[i];
                }
                //同じスキル次ループ用に作っておく
                go = this.InstantiateChild(prefab, parent);
                
            }
        }

        //ループスクロールはリストが複数あるときのみ走らせる
        if (this != null && gameObject != null && gameObject.activeInHierarchy && m_Texts.Count > 1)
        {
            // A pass lasts loopTime per name, so 3 names at 2 s give 6 s.
            mCoroutine = StartCoroutine(coSetPivotAnim(loopTime * m_Texts.Count));
        }
    }

    void OnEnable()
    {
        if (m_Texts != null && m_Texts.Count > 1)
        {
            // Resetting anchors and pivot to 0 makes the restarted coroutine begin on the first
            // name.
            content.anchorMin = new Vector2(0f, 0f);
            content.anchorMax = new Vector2(0f, 1f);
            content.pivot = new Vector2(0f, 0.5f);
            mCoroutine = StartCoroutine(coSetPivotAnim(loopTime * m_Texts.Count));
        }   
    }

    void OnDisable()
    {
        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
            mCoroutine = null;
        }
    }

    void OnDestroy()
    {
        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
            mCoroutine = null;
        }
    }

    IEnumerator coSetPivotAnim(float time)
    {
        float start = 0f;
        int index = 1;
        // Stops are at index divided by the name count; with 3 names the content halts at 1/3, 2/3
        // and 1.
        float nextGoal = (float)index / m_Texts.Count;

        //開始時2秒表示
        yield return new WaitForSeconds(2.0f);

        while (true)
        {
            start += Time.deltaTime;
            // progress is the fraction of a pass. Moving anchors and pivot together slides the
            // content so that the point at that fraction lines up with the viewport.
            float progress = start / time;

            if (nextGoal < progress)
            {
                content.anchorMin = new Vector2(nextGoal, 0f);
                content.anchorMax = new Vector2(nextGoal, 1f);
                content.pivot = new Vector2(nextGoal, 0.5f);
                // Snaps exactly to the stop and steps index through 1 to count. With 3 names,
                // index 3 becomes 1, so after reaching 1 the next goal is 1/3 again.
                index = (index % m_Texts.Count) + 1;
                nextGoal = (float)index / m_Texts.Count;

                // Pauses do not add to start, so a full cycle takes the pass time plus 2 s per
                // stop.
                yield return new WaitForSeconds(2.0f);
            }
            else
            {
                content.anchorMin = new Vector2(progress, 0f);
                content.anchorMax = new Vector2(progress, 1f);
                content.pivot = new Vector2(progress, 0.5f);
            }

            // Taking one pass off start moves progress from about 1 to about 0, which shows the
            // first name in place of its duplicate.
            if (start > time)
            {
                start -= time;
            }

            yield return null;
        }
    }
}
