/*
 * Shows a loading canvas whose text steps from "Loading" through five trailing dots while it is
 * displayed. SetDisplay toggles the canvas and starts the coroutine that animates the text.
 */
using System.Collections;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene
{
  public class UI_BgLoading : MonoBehaviour
  {
    private const int MAX_DOT_DRAW = 6;

    [SerializeField]
    private Text LoadingText;

    private bool m_IsDisplay = default(bool);
    private int m_DotCount = default(int);

    private void Awake()
    {
				var canvas = GetComponent<Canvas>();
				if (canvas != null)
					Singleton<Soccer.UI.Common.UI_CameraManager>.I.ChangeRenderModeCamera(GetComponent<Canvas>(), false);
		}

		private IEnumerator Waiting()
    {
      // The loop ends once SetDisplay(false) clears m_IsDisplay, which is checked after each 0.1
      // second wait.
      while (m_IsDisplay) {
        // The count wraps at 6: count 0 writes "Loading" and counts 1 to 5 each add a dot, so the
        // text resets every 0.6 seconds.
        if (m_DotCount++ == 0) {
          LoadingText.text = "Loading";
        }
        else {
          LoadingText.text += ".";
        }

        m_DotCount %= MAX_DOT_DRAW;

        yield return new WaitForSeconds(0.1f);
      }

      yield break;
    }
    
    public void SetDisplay(bool b)
    {
      m_IsDisplay = b;
      GetComponent<Canvas>().enabled = m_IsDisplay;

      if (m_IsDisplay) {
        m_DotCount = 0;
        StartCoroutine("Waiting");
      }
    }
  }
}
