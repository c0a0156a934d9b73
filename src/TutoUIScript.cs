/*
 * Keeps tutorial UI in step with GameManagerScript. Each frame the pause button is shown or hidden
 * to match TutoGetPauseEnable. The object named Explan is held active or inactive according to the
 * flag set by SetExplan. Both objects are found by name in Start, so they must exist by then.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.UI.Common;

/// <summary>
/// `[jOÌUIXNvg
/// </summary>
public class TutoUIScript : Singleton<TutoUIScript>
{
    GameObject PauseGo;
    bool PausePhase;

    GameObject ExpGo;
    bool ExpPhase;

    Text TextExp;

    protected override void Init()
    {
        //LuCù©çL
        Canvas c = GetComponent<Canvas>();
        if (c != null)
        {
            UI_CameraManager.I.ChangeRenderModeCamera(GetComponent<Canvas>());
        }
    }

    // nbVOÜÅ
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        PauseGo = GameObject.Find("BtnPause");
        PausePhase = false;

        ExpGo = GameObject.Find("Explan");
        ExpPhase = false;
    }

    // XVO
    void Update()
    {
        //|[Y{^ÌÂ«ØèÔJn
        if (PausePhase == false)
        {
            // PausePhase records the last visibility applied, so SetActive is called only when the
            // flag changes.
            if (GameManagerScript.I.TutoGetPauseEnable() == true)
            {
                PauseGo.SetActive(true);
                PausePhase = true;
            }
        }
        else
        {
            if (GameManagerScript.I.TutoGetPauseEnable() == false)
            {
                PauseGo.SetActive(false);
                PausePhase = false;
            }
        }

        //³æÌÂ«ØèÔJn
        if (ExpPhase == false)
        {
            // Checked against activeSelf every frame, so anything else that toggles Explan is
            // reverted on the next Update.
            if (ExpGo.activeSelf == true)
            {
                ExpGo.SetActive(false);
            }
        }
        else
        {
            if (ExpGo.activeSelf == false)
            {
                ExpGo.SetActive(true);
            }
        }
    }

    //³æðÂ«Ø»
    public void SetExplan(bool flag)
    {
        ExpPhase = flag;
    }

    //|[YÉANZXÅ«È¢Æ«É\ñ·éêÖóÆµÄ
    public void OnPauseButton()
    {
        // A click while pausing is disabled is ignored.
        if (GameManagerScript.I.TutoGetPauseEnable() == false)
        {
            return;
        }
        GameManagerScript.I.TutoPauseBtn();
    }
}
