/*
 * Runs the same looping sideways scroll of skill names, but can be refilled. SetScrollTexts
 * removes earlier clones, stops a running scroll, and pins the content at the start when there is
 * nothing to scroll. OnDisable also forgets the names, so after a disable the scroll resumes only
 * once SetScrollTexts is called again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スキル名ループスクロールスクリプト
/// </summary>
public class UI_LoopScrollSkillname : MonoBehaviour
{
    public RectTransform content;
    public GameObject prefab;
    public GameObject parent;
    List<string> m_Texts;
    Coroutine mCoroutine;
    float loopTime;

    public void SetScrollTexts(List<string> texts, float time)
    {
        var oldChildren = parent.transform;
        // Iterating parent.transform visits its direct children, and every one except the prefab
        // is a clone from an earlier call. Destroy takes effect at the end of the frame, so old
        // clones are still present while new ones are added.
        foreach (Transform tf in oldChildren)
        {
            //自分の子でProfabでなければ削除
            if (tf == oldChildren || tf == prefab.transform)
            {
                continue;
            }
            Destroy(tf.gameObject);
        }

        m_Texts = texts;
        loopTime = time;

        if (m_Texts.Count > 0)
        {
            //先頭スキル初期化
            prefab.transform.FindChild("Name").GetComponent<Text>().text = m_Texts[0];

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
        else
        {
            prefab.transform.FindChild("Name").GetComponent<Text>().text = string.Empty;
        }

        // Stopping any running pass first keeps two coroutines from driving the same content.
        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
            mCoroutine = null;
        }

        //ループスクロールはリストが複数あるときのみ走らせる
        if (this != null && gameObject != null && gameObject.activeInHierarchy && m_Texts.Count > 1)
        {
            // A pass lasts loopTime times the name count; 4 names at 1.5 s give 6 s, plus a 2 s
            // pause at each stop.
            mCoroutine = StartCoroutine(coSetPivotAnim(loopTime * m_Texts.Count));
        }
        else  //スキルなし or スクロールなしの際は中段固定
        {
            // With zero or one name, or an inactive object, the content is held at position 0.
            content.anchorMin = new Vector2(0f, 0f);
            content.anchorMax = new Vector2(0f, 1f);
            content.pivot = new Vector2(0f, 0.5f);
        }
    }

    void OnEnable()
    {
        if (m_Texts != null && m_Texts.Count > 1)
        {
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
        if (m_Texts != null)
        {
            // m_Texts holds the list the caller passed in, so Clear empties that list object too.
            // Once m_Texts is null, OnEnable does not restart the scroll.
            m_Texts.Clear();
            m_Texts = null;
        }
        // Leaves the content at the start for the next SetScrollTexts.
        content.anchorMin = new Vector2(0f, 0f);
        content.anchorMax = new Vector2(0f, 1f);
        content.pivot = new Vector2(0f, 0.5f);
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
        // Stops are at index divided by the count; 4 names give 0.25, 0.5, 0.75 and 1, and the
        // last shows the duplicate of the first name.
        float nextGoal = (float)index / m_Texts.Count;

        //開始時2秒表示
        yield return new WaitForSeconds(2.0f);

        while (true)
        {
            start += Time.deltaTime;
            float progress = start / time;

            if (nextGoal < progress)
            {
                content.anchorMin = new Vector2(nextGoal, 0f);
                content.anchorMax = new Vector2(nextGoal, 1f);
                content.pivot = new Vector2(nextGoal, 0.5f);
                // With 4 names, index 4 wraps to 1, so the goal after 1 is 0.25 again.
                index = (index % m_Texts.Count) + 1;
                nextGoal = (float)index / m_Texts.Count;

                yield return new WaitForSeconds(2.0f);
            }
            else
            {
                content.anchorMin = new Vector2(progress, 0f);
                content.anchorMax = new Vector2(progress, 1f);
                content.pivot = new Vector2(progress, 0.5f);
            }

            // Taking one pass off start returns progress to near 0, the same view as the duplicate
            // at 1, so the loop looks continuous.
            if (start > time)
            {
                start -= time;
            }

            yield return null;
        }


    }
}
