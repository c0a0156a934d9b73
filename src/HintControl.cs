/*
 * Drives tutorial speech-bubble hints that float over a 3D soccer field and react to player input.
 * A scene appends entries to hints through one of the SetHint* methods, which may also swap the
 * per-state delegates, and then calls HelpStart to create one panel per entry, so hintsObjs[i]
 * always belongs to hints[i]. Update then dispatches on nowState: HELP waits for a tap-to-start,
 * INGAME_WAIT pauses briefly, INGAME counts idle time, and INGAME_DISPHELP shows hints until input
 * hides them. Init resets the delegates to their defaults, so calling it after a SetHint* method
 * discards that method's delegate swap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using Soccer.Common;

public class HintControl : MonoBehaviour {

  /// <summary>
  /// Hint Parts
  /// </summary>
  [Serializable]
  public class HintParts {
    /// <summary>
    /// Only read by HelpStart, and only when target is still null there; it is then resolved once
    /// with GameObject.Find.
    /// </summary>
    public string       targetName;       //  obj name
    /// <summary>
    /// When null, offset3D is treated as an absolute world position instead of an offset from this
    /// object.
    /// </summary>
    public GameObject   target;       //  obj
    /// <summary>
    /// Added to target's world position when positioning the panel, or used alone as the world
    /// position when target is null.
    /// </summary>
    public Vector3      offset3D;     //  offset 3d
    public Vector2      offset2D;     //  offset 2d
    public string       text;         //  text
    /// <summary>
    /// If width or height is positive, HelpStart resizes the panel, substituting 100 for a
    /// non-positive width and 30 for a non-positive height.
    /// </summary>
    public float        width;        //  Width
    public float        height;       //  Height
    /// <summary>
    /// HintShow scales up only panels with this flag set; the pass, dribble and relay modes rewrite
    /// it every frame to pick which bubbles appear.
    /// </summary>
    public bool         isDispWait;   //  Wait and display
    /// <summary>
    /// When HelpStart runs with is_first, a panel with this flag is not animated in and stays at
    /// scale zero.
    /// </summary>
    public bool         isSkipFirst;  //  Skip first animation

    /// <summary>
    /// Constructor
    /// </summary>
    public HintParts(string tgtname, GameObject tgtobj, Vector3 ofst3d, Vector2 ofst2d, string txt,
                     float w, float h, bool isWait, bool isFirst = false) {
      targetName    = tgtname;
      target        = tgtobj;
      offset3D      = ofst3d;
      offset2D      = ofst2d;
      text          = txt;
      width         = w;
      height        = h;
      isDispWait    = isWait;
      isSkipFirst   = isFirst;
    }
  }

  /// <summary>
  /// Update has no case for BEFORE_HELP, so nothing runs per frame until HelpStart moves to HELP or
  /// INGAME.
  /// </summary>
  enum StateID {
    BEFORE_HELP,
    HELP,
    INGAME_WAIT,
    INGAME,
    INGAME_DISPHELP,
    END_GAME,
    STOP,
  }

  //  Delegate
  delegate void UpdateInGame();
  /// <summary>
  /// Each mode's SetHint* method may replace these three delegates; Init restores the Default*
  /// versions.
  /// </summary>
  delegate void UpdateInGameDispHelp();
  delegate void LeaveHelp();

  //  Parameter
  [SerializeField]
  List<HintParts>   hints;           //  Hints
  /// <summary>
  /// HelpStart expects this prefab to have a child "Base" with an Image and RectTransform, and
  /// "Base/Text" with a Text component.
  /// </summary>
  [SerializeField]
  GameObject        hintsObjPrefab;  //  Hint prefab
  /// <summary>
  /// Seconds the first help stays up before the tap-to-start prompt appears; stored in the float
  /// inTimer.
  /// </summary>
  [SerializeField]
  int FirstHelpAppearCount = 1;
  /// <summary>
  /// Duration in seconds of every scale-in and scale-out tween on the panels.
  /// </summary>
  [SerializeField]
  float waitHelpAppear = 0.5f;
  /// <summary>
  /// Seconds without input during play before the hints are shown again.
  /// </summary>
  [SerializeField]
  float waitInput = 5.0f;
	/// <summary>
	/// Seconds between the tap that closes the first help and the switch to INGAME.
	/// </summary>
	[SerializeField]
	float waitInGameTime = 1.0f;
  /// <summary>
  /// HelpStart replaces this with the scene camera named "Camera" if one exists; all screen mapping
  /// goes through it.
  /// </summary>
  [SerializeField]
  Camera            fieldCamera;    //  Camera
  UpdateInGame      updateInGame;             //  Update
  UpdateInGameDispHelp updateInGameDispHelp;  //  Update to help show
  LeaveHelp         leaveHelp;                //  Hide in game help
  Training.UI.TrainingUI mTrainingUI;

  //  Parameter
  //      default
  StateID           nowState;
  GameManagerScript gameMgrScr;
  PlayerManagerScript plMgrScr;
  /// <summary>
  /// Shared by several states and reloaded on every transition: time to the tap prompt in HELP,
  /// delay in INGAME_WAIT, idle countdown in INGAME, and the player-input timer in the dribble
  /// modes.
  /// </summary>
  float             inTimer;        //  Input timer
  /// <summary>
  /// Used only by the dribble modes as the countdown since the player last kept the ball.
  /// </summary>
  float             inTimerSecond;  //  Input timer second
  float             inTimerThird;  //  Input timer third
  /// <summary>
  /// Guards HintShow and HintHide so they only act on a change, which keeps repeated per-frame
  /// calls from restarting the tweens.
  /// </summary>
  bool              isShow;         //  Appear flag
  /// <summary>
  /// Parallel to hints: index i holds the panel created for hints[i].
  /// </summary>
  List<GameObject>  hintsObjs;      //  Instanciated objects
  /// <summary>
  /// Enemy players searched by CheckDefenseTarget to find the panel target.
  /// </summary>
  PlayerScript[]    emenyList;
  
  /// <summary>
  /// Reports input that is held, not just newly pressed, so a held touch or mouse button is true on
  /// every frame; mobile checks touches, other platforms the left or right mouse button.
  /// </summary>
  bool CheckInput() {
    if (UnityEngine.Application.platform == RuntimePlatform.Android ||
        UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
      if (UnityEngine.Input.touchCount > 0) return true;

    } else {
      if (UnityEngine.Input.GetMouseButton(0)) return true;
      if (UnityEngine.Input.GetMouseButton(1)) return true;
    }
    return false;
  }

  /// <summary>
  /// True when any UI element lies under the given screen position, using the current EventSystem.
  /// </summary>
  bool CheckUIRaycast(Vector2 pos) {
    PointerEventData eventdata = new PointerEventData(EventSystem.current);
    eventdata.position = pos;
    List<RaycastResult> raycast_result = new List<RaycastResult>();
    EventSystem.current.RaycastAll(eventdata, raycast_result);
    if (raycast_result.Count > 0) return true;
    return false;
  }

  /// <summary>
  /// Same check as the Vector2 overload; assigning to PointerEventData.position drops the z
  /// component.
  /// </summary>
  bool CheckUIRaycast(Vector3 pos) {
    PointerEventData eventdata = new PointerEventData(EventSystem.current);
    eventdata.position = pos;
    List<RaycastResult> raycast_result = new List<RaycastResult>();
    EventSystem.current.RaycastAll(eventdata, raycast_result);
    if (raycast_result.Count > 0) return true;
    return false;
  }

  /// <summary>
  /// Initialize
  /// </summary>
  public void Init() {

    // Resets the state machine; HelpStart must follow before Update does anything.
    nowState = StateID.BEFORE_HELP;
    inTimer = waitInput;

    // Allows a scene with no serialized hints to add them later through the SetHint* methods.
    if (hints == null) hints = new List<HintParts>();

    // These defaults give the generic flow: show after idle time, hide on input.
    updateInGame = DefaultUpdateInGame;
    updateInGameDispHelp = DefaultUpdateInGameDispHelp;
    leaveHelp = DefaultLeaveHelp;
  }

  /// <summary>
  /// Set panel parent
  /// </summary>
  public void SetPanelParent(int id, GameObject target) {

    //  Error Check
    if (id < 0 || id >= hints.Count) return;

    // Out-of-range ids are ignored; the target is read every frame, so a change takes effect even
    // after HelpStart.
    hints[id].target = target;
  }

  /// <summary>
  /// Start help
  /// </summary>
  public void HelpStart(bool is_first) {

    // Create the object.
    hintsObjs = new List<GameObject>(hints.Count);

    // Count the hints shown while waiting.
    int cnt = 0;
    for (int i = 0; i < hints.Count; i++) if (hints[i].isDispWait == true) cnt++;
		
		// Every camera named "Camera" overwrites the field, so the last one wins; with none, the
		// serialized camera is kept.
		Camera[] cams=Camera.allCameras;
		for (int i=0; i<cams.Length; i++) {
			if(cams[i].name=="Camera"){
				fieldCamera=cams[i];
			}
		}
    // Builds the panels in hints order so index i lines up between hints and hintsObjs.
    for (int i = 0; i < hints.Count; i++) {
			
      // Create the object.
      GameObject _hintsPanelObj = Instantiate(hintsObjPrefab);

      // Sort the hierarchy.
      _hintsPanelObj.transform.SetParent(gameObject.transform);

      //  For ease of access
      HintControl.HintParts _hintParts = hints[i];
			// A target given in code takes precedence; the name lookup only fills a missing
			// target.
			if(hints[i].target==null){
      	if(!string.IsNullOrEmpty(hints[i].targetName)) hints[i].target = GameObject.Find(hints[i].targetName);
			}
      // Transform.FindChild looks up the child by path relative to the panel root.
      Text _hintText = _hintsPanelObj.transform.FindChild(@"Base/Text").GetComponent<Text>();
      _hintText.text = hints[i].text;

			//Adjustment of size
			if (_hintParts.width > 0 || _hintParts.height > 0) {
				// Example: width 200 and height 0 give a 200 x 30 text area and base.
				var sizeX = _hintParts.width;
				var sizeY = _hintParts.height;
				if (sizeX <= 0) sizeX = 100;
				if (sizeY <= 0) sizeY = 30;
				_hintText.gameObject.GetComponent <RectTransform>().sizeDelta = new Vector2(sizeX, sizeY);
				Image _base = _hintsPanelObj.transform.FindChild(@"Base").GetComponent<Image>();
				_base.gameObject.GetComponent <RectTransform>().sizeDelta = new Vector2(sizeX, sizeY);
			}
      //  Hidden until shown
      _hintsPanelObj.GetComponent<RectTransform>().localScale = Vector3.zero;

      // Only the first help animates panels in here; later hints wait for HintShow.
      if (is_first) {
        // Set even if no panel is animated, so a later HintShow does nothing until HintHide has
        // cleared it.
        isShow = true;
        if (!_hintParts.isSkipFirst) {
          // The on-screen test uses the target position without offset3D, unlike
          // UpdateFukidashiPosition, which adds it.
          Vector3 pos = Vector3.zero;
          if (hints[i].target == null) pos = hints[i].offset3D;
          else pos = hints[i].target.transform.position;
          // A hint whose point lies outside the camera view stays at scale zero.
          if (!IsOutOfScreen(pos)){
            _hintsPanelObj.GetComponent<RectTransform>().DOScale(Vector3.one,waitHelpAppear).SetEase(Ease.InOutBack);
          }
        }
      }

        // The inner Base pulses between scale 1 and 0.9 every half second forever, independent of
        // the show and hide scaling of the panel root.
        RectTransform rtBase = _hintsPanelObj.transform.FindChild(@"Base").GetComponent<RectTransform>();
        if(rtBase != null)
        {
          rtBase.DOScale(0.9f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }


      //  enter
      hintsObjs.Add(_hintsPanelObj);

    }

    //  Setting a state
    if (is_first) {
      // First help: the integer count becomes the seconds before the tap prompt.
      inTimer = FirstHelpAppearCount;
      nowState = StateID.HELP;
    } else {
      // Not first: skip the tap step and start the idle countdown directly.
      nowState = StateID.INGAME;
      inTimer = waitInput;
    }

  }

  /// <summary>
  /// Viewport coordinates run from 0 to 1 across the view, and points exactly on an edge also count
  /// as outside.
  /// </summary>
  bool IsOutOfScreen(Vector3 pos) {
    Vector3 p = fieldCamera.WorldToViewportPoint(pos);
    p.z = pos.z;
    if (p.x <= 0.0f || p.x >= 1.0f || p.y <= 0.0f || p.y >= 1.0f) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Only INGAME counts; INGAME_WAIT, INGAME_DISPHELP and END_GAME all return false.
  /// </summary>
  public bool IsHelpEnd() {
    if (nowState == StateID.INGAME) return true;
    return false;
  }

  /// <summary>
  /// Hides an open help through the mode's leave delegate first; its state change is then
  /// overwritten by END_GAME.
  /// </summary>
  public void EndGame() {
    if (nowState == StateID.INGAME_DISPHELP) leaveHelp();
    nowState = StateID.END_GAME;
  }

  /// <summary>
  /// Hides all panels and freezes the state machine until HelpRestart.
  /// </summary>
  public void HelpStop() {
    HintHide();
    nowState = StateID.STOP;
  }
  
  /// <summary>
  /// Resumes play without resetting inTimer, so the idle countdown continues from its last value.
  /// </summary>
  public void HelpRestart() {
    nowState = StateID.INGAME;
  }
  
  /// <summary>
  /// Start
  /// </summary>
  void Start() {
    // Requires a Training.UI.TrainingUI on the same GameObject; updateHelp calls it without a null
    // check.
    mTrainingUI = GetComponent<Training.UI.TrainingUI>();
    gameMgrScr = Singleton<GameManagerScript>.I;
    plMgrScr = Singleton<PlayerManagerScript>.I;
  }

  /// <summary>
  /// Update
  /// </summary>
  void Update() {

    // END_GAME keeps inTimer at waitInput each frame, so play that resumes later starts a full
    // idle countdown.
    switch (nowState) {

    case StateID.END_GAME:
      inTimer = waitInput;
      break;

    case StateID.INGAME_WAIT:
      updateInGameWait();
      break;

    case StateID.INGAME:
      updateInGame();
      break;

    case StateID.INGAME_DISPHELP:
      updateInGameDispHelp();
      break;

    case StateID.HELP:
      updateHelp();
      break;
    case StateID.STOP:
      updateStop();
      break;
    }

  }

  void updateStop() {
    return;
  }

  /// <summary>
  /// After waitInGameTime seconds, enters INGAME with a full idle countdown.
  /// </summary>
  void updateInGameWait() {

    inTimer -= Time.deltaTime;
    if (inTimer <= 0.0f) {
      inTimer = waitInput;
      nowState = StateID.INGAME;
    }

  }

  /// <summary>
  /// Keeps the first-help bubbles attached to their targets, then runs the tap-to-start sequence.
  /// </summary>
  void updateHelp() {
    //  Update fukidashi position
    UpdateFukidashiPosition();

    // Example: FirstHelpAppearCount 1 shows the tap prompt after about one second; clamping to
    // exactly 0 is what lets the next check match.
    if (inTimer > 0.0f) {
      inTimer -= Time.deltaTime;
      if (inTimer <= 0.0f) {
        inTimer = 0.0f;
        mTrainingUI.SetTapToStart(true);
      }
    }

    // Input is ignored until the prompt is up, so a touch held from before cannot skip the help.
    if (inTimer == 0.0f) {
      if (CheckInput() == true) {
        mTrainingUI.SetTapToStart(false);
				// Hides the bubbles and waits waitInGameTime seconds in INGAME_WAIT before play
				// logic starts.
				inTimer = waitInGameTime;
        nowState = StateID.INGAME_WAIT;
        HintHide();
        Singleton<SoundUtil>.I.CallSysSE_Tap();
      }
    }
  }

  /// <summary>
  /// Any held input reloads the countdown; example: with waitInput 5, the hints appear after five
  /// seconds with no touch.
  /// </summary>
  void DefaultUpdateInGame() {

    inTimer -= Time.deltaTime;
    if (CheckInput() == true) {
      inTimer = waitInput;
    }

    if (inTimer <= 0.0f) {
      HintShow();
      nowState = StateID.INGAME_DISPHELP;
    }

  }

  /// <summary>
  /// Display help
  /// </summary>
  public void HintShow() {
    // Grows only panels whose isDispWait is set; the others stay at whatever scale they have.
    if (isShow == false) {
      isShow = true;
      for (int i = 0; i < hintsObjs.Count; i++) {
        if (hints[i].isDispWait == true) {
          hintsObjs[i].GetComponent<RectTransform>().DOScale(Vector3.one, waitHelpAppear).SetEase(Ease.InOutBack);
        }
      }
    }
  }

  /// <summary>
  /// Non-help display
  /// </summary>
  public void HintHide() {
    // Shrinks every panel regardless of isDispWait, so all bubbles hide together.
    if (isShow == true) {
      isShow = false;
      for (int i = 0; i < hintsObjs.Count; i++) {
        hintsObjs[i].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
      }
    }
  }

  /// <summary>
  /// Tracks targets while hints are up; any input leaves through the mode's leave delegate.
  /// </summary>
  void DefaultUpdateInGameDispHelp() {

    UpdateFukidashiPosition();
    if (CheckInput() == true) {
      leaveHelp();
    }
  }

  /// <summary>
  /// Both timers are reloaded so the next idle countdown starts fresh.
  /// </summary>
  void DefaultLeaveHelp() {
    HintHide();
    nowState = StateID.INGAME;
    inTimer = waitInput;
    inTimerSecond = waitInput;
  }

  /// <summary>
  /// Fukidashi position update
  /// </summary>
  void UpdateFukidashiPosition() {
    //  Update position
    for (int i = 0; i < hintsObjs.Count; i++) {
      // hints and hintsObjs must have matching indices; entries added after HelpStart have no
      // panel.
      HintParts hintParts = hints[i];
      GameObject panelObj = hintsObjs[i];

      //  Calculate Position
      if(fieldCamera!=null){
        // With no camera, panels keep their previous positions.
        Vector3 pos;
        if (hintParts.target != null) {
          pos = fieldCamera.WorldToViewportPoint(hintParts.target.transform.position + hintParts.offset3D);
        } else {
          pos = fieldCamera.WorldToViewportPoint(hintParts.offset3D);
        }
        // Maps viewport coordinates to a 1136-high layout whose width follows the screen aspect;
        // example: 1536 x 2048 gives fwdth about 1.331, so viewport (0.5, 0.5) lands at about
        // (426, 568).
        float fwdth = Screen.width / ((640.0f * Screen.height) / 1136.0f);
        panelObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x * 640.0f * fwdth, pos.y * 1136.0f);
      }
    }
  }

  /// <summary>
  /// Passground help
  /// </summary>
  public void SetHintPass(HintInfo hintInfo, PlayerScript[] mPlayers, Vector3 linePos) {

    // Update hint
    hints.Add(new HintParts(null, mPlayers[0].gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, true));

    // Hints 0 and 1 are the two players, sharing hintDatas[0]; hint 2 marks linePos with
    // hintDatas[1]. Only hint 0 skips the first animation.
    hints.Add(new HintParts(null, mPlayers[1].gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, false));

    hints.Add(new HintParts(null, null, linePos, Vector2.zero, hintInfo.hintDatas[1].text,
                            hintInfo.hintDatas[1].sizex, hintInfo.hintDatas[1].sizey, false));

    //  enter
    updateInGame = updateInGamePass;
    // The pass-mode delegates index hints 0 and 1 as the players, which holds when this method
    // adds the first entries.
    updateInGameDispHelp = updateInGameDispHelpPass;
  }

  /// <summary>
  /// Passground help(Tap)
  /// </summary>
  public void SetHintPassTap(HintInfo hintInfo, PlayerScript mPlayer) {

    // Update hint
    hints.Add(new HintParts(null, mPlayer.gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, true));
    //  enter
    updateInGame = updateInGamePassTap;
    // Both delegates only move bubbles, so this mode never changes state or reveals hints on its
    // own.
    updateInGameDispHelp = updateInGameDispHelpPassTap;
  }

  /// <summary>
  /// Only the player who is not keeping the ball gets its bubble flagged, so the hint points at the
  /// pass receiver.
  /// </summary>
  void updateInGamePass() {

    GameObject ballKeepGo = Singleton<PlayerManagerScript>.I.GetBallKeepPlayerGo();
    for (int i = 0; i < 2; i++) {
      if (hints[i].target == ballKeepGo) {
        hints[i].isDispWait = false;
      } else {
        hints[i].isDispWait = true;
      }
    }
    DefaultUpdateInGame();

  }

  /// <summary>
  /// Uses the last ball keeper; if a flag flips, all panels are hidden so HintShow can redisplay
  /// them with the new flags.
  /// </summary>
  void updateInGameDispHelpPass() {

    GameObject ballKeepGo = plMgrScr.GetLastBallKeepPlayerGo();
    for (int i = 0; i < 2; i++) {
      if (hints[i].target == ballKeepGo) {
        if (hints[i].isDispWait == true) HintHide();
        hints[i].isDispWait = false;
      } else {
        if (hints[i].isDispWait == false) HintHide();
        hints[i].isDispWait = true;
      }
    }

    HintShow();

    DefaultUpdateInGameDispHelp();

  }

  /// <summary>
  /// Only moves bubbles; visibility stays as HelpStart or outside calls left it.
  /// </summary>
  void updateInGamePassTap() {
    UpdateFukidashiPosition();
  }

  void updateInGameDispHelpPassTap() {
    UpdateFukidashiPosition();
  }


  //-----------------------------------
  // Passing 4vs1
  //-----------------------------------
  /// <summary>
  /// Passground help
  /// </summary>
  public void SetHintPass4vs1(HintInfo hintInfo, PlayerScript[] mPlayers, Vector3 linePos) {

    // Update hint
    hints.Add(new HintParts(null, mPlayers[0].gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, true));

    // Players 0 to 3 each get a bubble with hintDatas[0], and hint 4 marks linePos; mPlayers needs
    // at least four entries.
    hints.Add(new HintParts(null, mPlayers[1].gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, false));

    hints.Add(new HintParts(null, mPlayers[2].gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, false));

    hints.Add(new HintParts(null, mPlayers[3].gameObject, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true, false));

    hints.Add(new HintParts(null, null, linePos, Vector2.zero, hintInfo.hintDatas[1].text,
                            hintInfo.hintDatas[1].sizex, hintInfo.hintDatas[1].sizey, false));

    //  enter
    updateInGame = updateInGamePass4vs1;
    // Same scheme as the two-player pass, looping over the first four hints.
    updateInGameDispHelp = updateInGameDispHelpPass4vs1;
  }

  /// <summary>
  /// Flags every player except the one keeping the ball.
  /// </summary>
  void updateInGamePass4vs1() {

    GameObject ballKeepGo = Singleton<PlayerManagerScript>.I.GetBallKeepPlayerGo();
    for (int i = 0; i < 4; i++) {
      if (hints[i].target == ballKeepGo) {
        hints[i].isDispWait = false;
      } else {
        hints[i].isDispWait = true;
      }
    }
    DefaultUpdateInGame();
  }

  /// <summary>
  /// As in two-player pass mode: a changed flag hides all panels before HintShow reshows them.
  /// </summary>
  void updateInGameDispHelpPass4vs1() {

    GameObject ballKeepGo = plMgrScr.GetLastBallKeepPlayerGo();
    for (int i = 0; i < 4; i++) {
      if (hints[i].target == ballKeepGo) {
        if (hints[i].isDispWait == true) HintHide();
        hints[i].isDispWait = false;
      } else {
        if (hints[i].isDispWait == false) HintHide();
        hints[i].isDispWait = true;
      }
    }

    HintShow();

    DefaultUpdateInGameDispHelp();
  }

  /// <summary>
  /// Shooting guidance
  /// </summary>
  public void SetHintShoot(HintInfo hintInfo) {
    //  Update hint
    //  0 -> ball
    hints.Add(new HintParts(null, null, new Vector3(0.0f, 4.0f, 47.5f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true));

  }

  /// <summary>
  /// Dribble help
  /// </summary>
  public void SetHintDribble(HintInfo hintInfo, GameObject player, GameObject cone, GameObject heal, GameObject ball) {

    // Update hint
    // 0     -> player
    hints.Add(new HintParts(null, player, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero, 
      hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true));
    // 1     -> cone
    hints.Add(new HintParts(null, cone, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
      hintInfo.hintDatas[1].text, hintInfo.hintDatas[1].sizex, hintInfo.hintDatas[1].sizey, false));
    // 2     -> heal
    hints.Add(new HintParts(null, heal, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
      hintInfo.hintDatas[2].text, hintInfo.hintDatas[2].sizex, hintInfo.hintDatas[2].sizey, false));
    // 3     -> ball or Top
    hints.Add(new HintParts(null, ball, Vector3.zero, Vector2.zero,
      hintInfo.hintDatas[3].text, hintInfo.hintDatas[3].sizex, hintInfo.hintDatas[3].sizey, false, true));

    //  enter
    updateInGame = UpdateInGameDribble;
    // One method runs in both INGAME and INGAME_DISPHELP and picks the next state itself each
    // frame.
    updateInGameDispHelp = UpdateInGameDribble;
    // This mode's update never calls leaveHelp, so this runs only through EndGame.
    leaveHelp = LeaveHelpDribble;
  }

  public void SetHintDribbleRelay(HintInfo hintInfo, GameObject player, GameObject cone, GameObject heal, GameObject ball, GameObject goal) {

    // Update hint
    // 0     -> player
    hints.Add(new HintParts(null, player, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
      hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true));
    // 1     -> cone
    hints.Add(new HintParts(null, cone, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
      hintInfo.hintDatas[1].text, hintInfo.hintDatas[1].sizex, hintInfo.hintDatas[1].sizey, false));
    // 2     -> heal
    hints.Add(new HintParts(null, heal, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
      hintInfo.hintDatas[2].text, hintInfo.hintDatas[2].sizex, hintInfo.hintDatas[2].sizey, false));
    // 3     -> ball or Top
    hints.Add(new HintParts(null, ball, Vector3.zero, Vector2.zero,
      hintInfo.hintDatas[3].text, hintInfo.hintDatas[3].sizex, hintInfo.hintDatas[3].sizey, false, true));

    // 4     -> goal
    if (goal != null) {
      // The goal bubble has fixed text and a 100 x 60 size, and skips the first animation.
      hints.Add(new HintParts(null, goal, Vector3.zero, Vector2.zero,
        "GOAL!!", 100.0f, 60.0f, false, true));
    }

    //  enter
    updateInGame = UpdateInGameDribbleRelay;
    updateInGameDispHelp = UpdateInGameDribbleRelay;
    // As in plain dribble mode, leaveHelp is reached only through EndGame.
    leaveHelp = LeaveHelpDribbleRelay;
  }

  /// <summary>
  /// Dribble help
  /// </summary>
  public void ChangeHintDribblePlayer(GameObject player) {
    // Retargets hint 0, which the dribble modes treat as the player bubble.
    if (hints.Count > 0) hints[0].target = player;
  }

  /// <summary>
  /// Toggles panel 0 and panel 3 directly through their isDispWait flags; state becomes
  /// INGAME_DISPHELP while either bubble is due.
  /// </summary>
  void UpdateInGameDribble() {
    bool isWait = false;

    UpdateFukidashiPosition();

    //  0     -> player
    PlayerScript plScr = hints[0].target.GetComponent<PlayerScript>();
    // Input reloads a fixed one-second countdown and hides the player bubble.
    if (CheckInput() == true) {
      inTimer = 1.0f;
      if (hints[0].isDispWait == true) {
        hintsObjs[0].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
      }
      hints[0].isDispWait = false;
    } else {

      // Example: one second with no input shows the player bubble again.
      inTimer -= Time.deltaTime;
      if (inTimer <= 0.0f) {
        if (hints[0].isDispWait == false) {
          hintsObjs[0].GetComponent<RectTransform>().DOScale(Vector3.one, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[0].isDispWait = true;
        isWait = true;
      } else {
        if (hints[0].isDispWait == true) {
          hintsObjs[0].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[0].isDispWait = false;
      }
    }

    // Hint 3 follows ball possession: while the player keeps the ball its bubble hides; about one
    // second without the ball, it reappears.
    if (plScr.IsBallKeep() == true) {
      inTimerSecond = 1.0f;
      if (hints[3].isDispWait == true) {
        hintsObjs[3].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
      }
      hints[3].isDispWait = false;
    } else {

      inTimerSecond -= Time.deltaTime;
      if (inTimerSecond <= 0.0f) {
        if (hints[3].isDispWait == false) {
          hintsObjs[3].GetComponent<RectTransform>().DOScale(Vector3.one, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[3].isDispWait = true;
        isWait = true;
      } else {
        if (hints[3].isDispWait == true) {
          hintsObjs[3].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[3].isDispWait = false;
      }
    }

    // Either timer running out counts as help being shown.
    if (isWait == true) {
      nowState = StateID.INGAME_DISPHELP;

    } else {
      nowState = StateID.INGAME;
    }
  }

  /// <summary>
  /// Also restores the default delegates, so later frames use the generic idle-show behavior.
  /// </summary>
  void LeaveHelpDribble() {
    HintHide();
    nowState = StateID.INGAME;
    inTimer = waitInput;
    inTimerSecond = waitInput;

    updateInGame = DefaultUpdateInGame;
    updateInGameDispHelp = DefaultUpdateInGameDispHelp;
  }

  /// <summary>
  /// Same logic as UpdateInGameDribble, plus the optional goal bubble at index 4.
  /// </summary>
  void UpdateInGameDribbleRelay() {
    bool isWait = false;

    UpdateFukidashiPosition();

    //  0     -> player
    PlayerScript plScr = hints[0].target.GetComponent<PlayerScript>();
    if (CheckInput() == true) {
      inTimer = 1.0f;
      if (hints[0].isDispWait == true) {
        hintsObjs[0].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
      }
      hints[0].isDispWait = false;
    } else {

      inTimer -= Time.deltaTime;
      if (inTimer <= 0.0f) {
        if (hints[0].isDispWait == false) {
          hintsObjs[0].GetComponent<RectTransform>().DOScale(Vector3.one, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[0].isDispWait = true;
        isWait = true;
      } else {
        if (hints[0].isDispWait == true) {
          hintsObjs[0].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[0].isDispWait = false;
      }
    }

    if (plScr.IsBallKeep() == true) {
      inTimerSecond = 1.0f;
      if (hints[3].isDispWait == true) {
        hintsObjs[3].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
      }
      hints[3].isDispWait = false;
    } else {

      inTimerSecond -= Time.deltaTime;
      if (inTimerSecond <= 0.0f) {
        if (hints[3].isDispWait == false) {
          hintsObjs[3].GetComponent<RectTransform>().DOScale(Vector3.one, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[3].isDispWait = true;
        isWait = true;
      } else {
        if (hints[3].isDispWait == true) {
          hintsObjs[3].GetComponent<RectTransform>().DOScale(Vector3.zero, waitHelpAppear).SetEase(Ease.InOutBack);
        }
        hints[3].isDispWait = false;
      }
    }

    // The goal bubble is shown once and kept; moving it to sibling 0 draws it behind the other
    // panels.
    if (hints.Count > 4) {
      //  goal
      if (hints[4].isDispWait == false) {
        hintsObjs[4].GetComponent<RectTransform>().DOScale(Vector3.one, waitHelpAppear).SetEase(Ease.InOutBack);

        // relay merber prior before goal
        hintsObjs[4].transform.SetSiblingIndex(0);

      }
      hints[4].isDispWait = true;
    }

    if (isWait == true) {
      nowState = StateID.INGAME_DISPHELP;
    } else {
      nowState = StateID.INGAME;
    }
  }

  /// <summary>
  /// Restores the default delegates, like LeaveHelpDribble.
  /// </summary>
  void LeaveHelpDribbleRelay() {
    HintHide();
    nowState = StateID.INGAME;
    inTimer = waitInput;
    inTimerSecond = waitInput;

    updateInGame = DefaultUpdateInGame;
    updateInGameDispHelp = DefaultUpdateInGameDispHelp;
  }

  /// <summary>
  /// Volley help
  /// </summary>
  public void SetHintVolley(HintInfo hintInfo, Vector3 machinePos0, Vector3 machinePos1) {

    // Update hint
    // 0
    hints.Add(new HintParts(null, null, machinePos0, Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, false));
    //  1
    hints.Add(new HintParts(null, null, machinePos1, Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, false));
    //  2
    hints.Add(new HintParts(null, null, new Vector3(0.0f, 4.0f, 47.5f), Vector2.zero,
                            hintInfo.hintDatas[1].text, hintInfo.hintDatas[1].sizex, hintInfo.hintDatas[1].sizey, true));

  }

  /// <summary>
  /// Defense help
  /// </summary>
  public void SetHintDefense(HintInfo hintInfo, Vector3 linePos, GameObject enemy, PlayerScript[] enemys) {
    // Hint 0 marks linePos and starts hidden; hint 1 follows an enemy and is the only one HintShow
    // grows.
    hints.Add(new HintParts(null, null, linePos, Vector2.zero,
      hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, false));

    hints.Add(new HintParts(null, enemy, new Vector3(0.0f, 2.0f, 0.0f), Vector2.zero,
      hintInfo.hintDatas[1].text, hintInfo.hintDatas[1].sizex, hintInfo.hintDatas[0].sizey, true));

    // Stored for CheckDefenseTarget.
    emenyList = enemys;

    // In play the generic idle countdown applies; only the displayed phase is customized.
    updateInGame = UpdateInGameDefense;
    updateInGameDispHelp = updateInGameDispHelpDefense;
  }

  /// <summary>
  /// Keeps the default idle countdown unchanged.
  /// </summary>
  void UpdateInGameDefense() {
    DefaultUpdateInGame();
  }

  /// <summary>
  /// Retargets before the default input check, so the bubble follows the current ball carrier.
  /// </summary>
  void updateInGameDispHelpDefense() {
    CheckDefenseTarget();
    DefaultUpdateInGameDispHelp();
  }

  /// <summary>
  /// Picks the enemy from emenyList whose player number matches the current ball keeper, only while
  /// the ball object is active and team 1 holds it.
  /// </summary>
  void CheckDefenseTarget() {
    GameObject target = null;
    GameObject ball = gameMgrScr.GetBallGo();

    //  Only while the ball is active
    if (ball.activeInHierarchy == true) {

      //  Which team have a ball to obtain
      //    Accept 1 only
      int mainTeam = plMgrScr.GetBallKeepTeam();
      // Player numbers are compared only within team 1; no match leaves target null.
      int no = plMgrScr.GetBallKeepPlayer();
      if (mainTeam == 1) {
        for (int i = 0; i < emenyList.Length; i++) {
          if (emenyList[i].GetPlayerNo() == no) {
            target = emenyList[i].gameObject;
            break;
          }
        }
      }
    }

    // A found carrier gets the enemy bubble; otherwise all bubbles hide until the next frame finds
    // one.
    if (target != null) {
      hints[1].target = target;
      HintShow();
    } else {
      HintHide();
    }

  }

  //-----------------------------------
  // Set-play
  //-----------------------------------
  public void SetHintSetplay(HintInfo hintInfo) {

    //  Max
    hints.Add(new HintParts(null, null, new Vector3(0.0f, 4.0f, 47.5f), Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true));
  }

  //-----------------------------------------------
  // Formation
  //-----------------------------------------------
  public void SetHintFormation(HintInfo hintInfo, Vector3 pos) {

    //  Max
    hints.Add(new HintParts(null, null, pos, Vector2.zero,
                            hintInfo.hintDatas[0].text, hintInfo.hintDatas[0].sizex, hintInfo.hintDatas[0].sizey, true));
  }
}
