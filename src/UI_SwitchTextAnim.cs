/*
 * Cycles a Text through a list of messages. The first shows at once; then every 2 seconds the text
 * is squashed vertically over 0.2 seconds, swapped for the next message (wrapping after the last),
 * and stretched back. SetText and OnEnable start the coroutine only when none is running and the
 * object is active. OnDisable stops it, and an empty or null list stops it and clears the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UI_SwitchTextAnim : MonoBehaviour
{
    private UnityEngine.UI.Text _Text;
    UnityEngine.UI.Text m_Text
    {
        get
        {
            if (_Text == null)
            {
                _Text = this.GetComponent<Text>();
            }
            return _Text;
        }
    }
    int index;
    private List<string> m_msgs;

    public void SetText(List<string> msgs)
    {
        if (msgs != null && msgs.Count > 0)
        {
            // While the cycle runs, a new list only replaces the messages; the index carries on
            // and the current text stays until the next swap.
            m_msgs = msgs;

            if (this.gameObject.activeInHierarchy && m_Coroutine == null)
            {
                index = 0;
                m_Text.text = m_msgs[index];
                this.m_Coroutine = StartCoroutine(this.ChangeText());
            }
        }
        else
        {
            if (this.m_Coroutine != null)
            {
                this.StopCoroutine(this.m_Coroutine);
                this.m_Coroutine = null;
            }
            m_Text.text = string.Empty;
        }
    }

    Coroutine m_Coroutine;
    /// <summary>
    /// Restarts from the first message each time the object becomes active, because OnDisable
    /// dropped the coroutine.
    /// </summary>
    void OnEnable()
    {
        if (this.m_msgs != null && this.m_msgs.Count > 0 && m_Coroutine == null)
        {
            index = 0;
            m_Text.text = m_msgs[index];
            this.m_Coroutine = StartCoroutine(this.ChangeText());
        }
    }
    void OnDisable()
    {
        if (this.m_Coroutine != null)
        {
            this.StopCoroutine(this.m_Coroutine);
            this.m_Coroutine = null;
        }
    }

    IEnumerator ChangeText()
    {
        while (true)
        {
            // One full cycle takes about 2.4 seconds: 2 shown, 0.2 to shrink and 0.2 to grow back.
            yield return new WaitForSeconds(2f);
            m_Text.transform.DOScaleY(0f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            // Advances and wraps in one step: with 3 messages, index 2 becomes 0.
            index = ++index % m_msgs.Count;
            m_Text.text = m_msgs[index];
            m_Text.transform.DOScaleY(1f, 0.2f);

            yield return new WaitForSeconds(0.2f);
        }
    }

}
