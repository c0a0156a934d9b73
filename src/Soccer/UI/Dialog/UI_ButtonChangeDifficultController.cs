/*
 * A two-state difficulty switch: a plate and a knob are slid sideways with DOTween to show normal
 * or hard. Init snaps both to the given state with no animation or callback,
 * OnButtonChangeDifficult animates to the other state, flips mIsNormal and tells
 * onChangeDifficult, and ButtonChangeDifficultCancel animates and flips the same way but does not
 * notify. Both presses play the tap sound.
 */
using UnityEngine;
using DG.Tweening;
using Soccer.Common.Util;

namespace Soccer.UI.Dialog
{
  public class UI_ButtonChangeDifficultController : MonoBehaviour
  {
    /// <summary>
    /// Normal puts the plate at x 0 and the knob at 200; hard puts the plate at -209 and the knob
    /// at 2.
    /// </summary>
    private readonly float PLATE_POS_X_HARD = -209f;
    private readonly float KNOB_POS_X_NORMAL = 200f;
    private readonly float KNOB_POS_X_HARD = 2f;

    private RectTransform mDifficultPlate;
    private RectTransform mDifficultKnob;
    /// <summary>
    /// Starts true in Awake; Init or each press replaces it, and each tween is picked from its
    /// value before the flip.
    /// </summary>
    private bool mIsNormal;

    /// <summary>
    /// Receives the new value of mIsNormal, true meaning normal.
    /// </summary>
    public System.Action<bool> onChangeDifficult;


    void Awake()
    {
      var tr = this.transform;
      // The child paths must exist, or Awake fails when it reads their RectTransforms.
      mDifficultPlate = tr.FindChild("DifficultPlate/Plates").GetComponent<RectTransform>();
      mDifficultKnob = tr.FindChild("Knob").GetComponent<RectTransform>();
      mIsNormal = true;
    }

    //===================================================================================
    // 初期化
    //===================================================================================
    public void Init(bool is_normal)
    {
      mIsNormal = is_normal;
        // Moves by calling the tween setters directly, so the pieces land at once. Example:
        // is_normal false puts the plate at -209 and the knob at 2.
        float _plate_x = mIsNormal ? 0f : PLATE_POS_X_HARD;
        OnMovePlate(_plate_x);

        float _knob_x = mIsNormal ? KNOB_POS_X_NORMAL : KNOB_POS_X_HARD;
        OnMoveKnob(_knob_x);
    }

    //===================================================================================
    // 難易度切り替えボタン
    //===================================================================================
    public void OnButtonChangeDifficult()
    {
        float _start_plate_x = mIsNormal? 0f : PLATE_POS_X_HARD;
        float _end_plate_x = mIsNormal ? PLATE_POS_X_HARD : 0f;
        float _start_knob_x = mIsNormal ? KNOB_POS_X_NORMAL : KNOB_POS_X_HARD;
        float _end_knob_x = mIsNormal ? KNOB_POS_X_HARD : KNOB_POS_X_NORMAL;
		
        // Both tweens run for one second and write through OnMovePlate and OnMoveKnob; they are
        // not kept or killed, so a quick second press starts new tweens on top of the old ones.
        var tweener_plate = DOTween.To(OnMovePlate, _start_plate_x, _end_plate_x, 1f);
        var tweener_knob = DOTween.To(OnMoveKnob, _start_knob_x, _end_knob_x, 1f);

        // The flag flips as the animation starts, so listeners hear the new state a second before
        // the slide ends.
        mIsNormal = !mIsNormal;
        Action.Call(onChangeDifficult, this.mIsNormal);

        Singleton<SoundUtil>.I.CallSysSE_Tap();
    }




    /// <summary>
    /// Changes only the x of the anchored position, leaving y as it was.
    /// </summary>
    void OnMovePlate(float val)
    {
      var target_pos = mDifficultPlate.anchoredPosition;
      target_pos.x = val;
      mDifficultPlate.anchoredPosition = target_pos;
    }

    void OnMoveKnob(float val)
    {
      var target_pos = mDifficultKnob.anchoredPosition;
      target_pos.x = val;
      mDifficultKnob.anchoredPosition = target_pos;
    }



    //===================================================================================
    // 難易度切り替えをキャンセル
    //===================================================================================
    public void ButtonChangeDifficultCancel()
    {
      // Same slide as a normal press, from the state in mIsNormal to the other one.
      float _start_plate_x = mIsNormal? 0f : PLATE_POS_X_HARD;
      float _end_plate_x = mIsNormal ? PLATE_POS_X_HARD : 0f;
      float _start_knob_x = mIsNormal ? KNOB_POS_X_NORMAL : KNOB_POS_X_HARD;
      float _end_knob_x = mIsNormal ? KNOB_POS_X_HARD : KNOB_POS_X_NORMAL;

      var tweener_plate = DOTween.To(OnMovePlate, _start_plate_x, _end_plate_x, 1f);
      var tweener_knob = DOTween.To(OnMoveKnob, _start_knob_x, _end_knob_x, 1f);

      // Flips the state with no callback, so a caller that undoes a change must call this after a
      // press has already reported it.
      mIsNormal = !mIsNormal;

      Singleton<SoundUtil>.I.CallSysSE_Tap();
    }


  }
}
