/*
 * Shows an offside flag over one tracked player and keeps a name marker positioned above that
 * player. Setup or ReSetup binds the camera, player object and PlayerScript. UpdateOffside is then
 * called from outside: it first hides the flag in cases where offside is not judged, then asks
 * UpdateOffsideFlag whether to show it, and finally projects the player's position through the
 * icon camera onto NameMasterTrans. OffsideFlagDrawOn runs a small phase machine that holds the
 * flag at full opacity and then fades it, and OffsideFlagDrawOff resets that machine so the next
 * showing starts over.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// オフサイドアイコン制御.
/// </summary>
public class PlOffsideIconScript : MonoBehaviour
{
    //オフサイドの表示時間(秒) // Total draw time of offside flag (sec.)
    private static readonly float OFFSIDE_DRAWTIME = 1.0f;

    // 画面縦サイズに対する横サイズの比率を元に出す横の表示最大/最小位置 
    // Max / Min Position in Width Esitmated from the ratio of the width to the height of the screen.
    private static readonly float SCREEN_ASPECT_RATIO_MUL2 = 2.0f * (Screen.width / (float)Screen.height);
    /// <summary>
    /// With that 1920x1080 ratio the right edge position is about 1.71 and the left about -1.67.
    /// </summary>
    private static readonly float OUTSIDE_RIGHT_POS_X = 0.48f * SCREEN_ASPECT_RATIO_MUL2;
    private static readonly float OUTSIDE_LEFT_POS_X = -0.47f * SCREEN_ASPECT_RATIO_MUL2;

    [SerializeField] private GameObject OffsideFlagGo = null;
    [SerializeField] private GameObject NameMasterGo = null;

    private GameManagerScript GameMgrScr = null;
    private Camera IconCameraScr = null;
    private GameObject PlayerGo = null;
    private PlayerScript PlayerScr = null;
    private Vector3 NameScale = Vector3.zero;
    private Image OffsideFlagImg = null;
    /// <summary>
    /// Phase of the flag animation: 0 start, 1 hold, 2 fade, 3 finished and fully transparent.
    /// </summary>
    private int OffsidePhase = 0;
    private float OffsideTimer = 0.0f;
    private PlayerManagerScript PlMgrScr = null;
    private int PlayerTeam = 0;
    private int PlayerNo = 0;
    private Transform PlayerTrans = null;
    private GameObject PlayerScrGo = null;
    private Transform NameMasterTrans = null;

    void Start()
    {
        // Cached once; while the game manager is missing, UpdateOffside only hides the flag.
        GameMgrScr = Singleton<GameManagerScript>.I;
        OffsideFlagImg = OffsideFlagGo.GetComponent<Image>();
        PlMgrScr = Singleton<PlayerManagerScript>.I;
        NameMasterTrans = NameMasterGo.transform;
    }

    /// <summary>
    /// オフサイドの更新.
    /// </summary>
    public void UpdateOffside()
    {
        // Without a bound, active player, for instance before Setup has been called, the flag is
        // hidden.
        if (!PlayerGo || !PlayerGo.activeSelf)
        {
            OffsideFlagDrawOff();
            return;
        }
        //試合用ゲーム処理を検索できていなかったら処理しない
        if (GameMgrScr == null)
        {
            OffsideFlagDrawOff();
            return;
        }
        //チュートリアル時は処理しない
        if (GameMgrScr.IsTutorialGame())
        {
            OffsideFlagDrawOff();
            return;
        }
        //マッチ戦でオフサイドにしてはいけない演出の場合は処理しない
        if (GameMgrScr.IsMatchGame() && GameMgrScr.mtcCkOffsideFlag)
        {
            OffsideFlagDrawOff();
            return;
        }

        //オフサイドフラグを更新
        UpdateOffsideFlag();

        //以下の変数が用意できていない場合は速やかに処理を抜ける
        if (!OffsideFlagGo || !PlayerTrans || !NameMasterTrans || !IconCameraScr)
        {
            OffsideFlagDrawOff();
            return;
        }
        //フラグが非アクティブの場合は処理を抜ける
        if (!OffsideFlagGo.activeInHierarchy) { return; }

        //マーカーの座標を計算
        //ワールド座標で求める場合は、プレイヤーの座標に補正値を足す
        Vector3 dispPos = PlayerTrans.position;
        // Lifts the anchor 2.4 world units above the player's position before projecting it.
        dispPos.y += 2.4f;

        //プレイヤーの座標がスクリーン上のどこにいるかを求める
        dispPos = IconCameraScr.WorldToViewportPoint(dispPos);

        //X座標補正
        if (dispPos.x < 0.03f)
        {
            dispPos.x = OUTSIDE_LEFT_POS_X;
        }
        else if (dispPos.x > 0.98f)
        {
            dispPos.x = OUTSIDE_RIGHT_POS_X;
        }
        else
        {
            dispPos.x = SCREEN_ASPECT_RATIO_MUL2 * (dispPos.x - 0.5f);
        }

        //y座標補正
        dispPos.y = (dispPos.y - 0.5f) * 2.0f;
        dispPos.z = 0;
        NameMasterTrans.position = dispPos;
    }


    /// <summary> オフサイドフラグを描画するか調べる. </summary>
    private void UpdateOffsideFlag()
    {
        bool isOffside = false;
        // A single-pass loop so each failed condition can break out with isOffside still false.
        for (int i = 0; i < 1; i++)
        {
            //オフサイドを検査しないゲームモードようにリターン
            if (PlMgrScr == null) { break; }
            if (!PlMgrScr.GetOffsideEnable()) { break; }
            if (PlayerScr == null) { break; }

            //オフサイドが許可されていなかったら以下メソッドを検査する
            if (!PlayerScr.IsOffsideEnable())
            {
                //プレイヤーGoが有効になっていなければオフサイドしない
                if (!PlayerScrGo.activeInHierarchy) { break; }
                //ボールに最後に触れた選手が自分だったらオフサイドしない
                int keepTeam = PlMgrScr.IsBallKeepPlayer() ?
                                PlMgrScr.GetBallKeepTeam() : PlMgrScr.GetLastBallKickTeam();
                int keepPlay = PlMgrScr.IsBallKeepPlayer() ?
                                PlMgrScr.GetBallKeepPlayer() : PlMgrScr.GetLastBallKickPlayer();
                if (PlayerTeam == keepTeam && PlayerNo == keepPlay) { break; }
                //ボールの保持がない場合はオフサイドしない
                if (!PlMgrScr.IsKeepBall(PlayerTeam)) { break; }
                //オフサイドじゃない場合は以下処理しない
                if (!PlMgrScr.CheckOffsidePlayer(PlayerScr, false)) { break; }
            }

            isOffside = true;
        }

        //オフサイドならフラグ表示、そうでなければ止める
        if (isOffside)
        {
            OffsideFlagDrawOn();
        }
        else
        {
            OffsideFlagDrawOff();
        }
    }

    /// <summary> オフサイドフラグを描画しない. </summary>
    private void OffsideFlagDrawOff()
    {
        if (!OffsideFlagGo) { return; }
        if (OffsideFlagGo.activeSelf)
        {
            OffsideFlagGo.SetActive(false);
            // The phase is reset only when the flag was visible, so the next showing restarts the
            // whole animation.
            OffsidePhase = 0;
        }
    }

    /// <summary> オフサイドフラグを描画する. </summary>
    private void OffsideFlagDrawOn()
    {
        if (!OffsideFlagGo || !OffsideFlagImg) { return; }
        if (!OffsideFlagGo.activeSelf)
        {
            OffsideFlagGo.SetActive(true);
        }

        switch (OffsidePhase)
        {
            //動作開始
            case 0:
                OffsidePhase++;
                OffsideTimer = 0.0f;
                Color color = OffsideFlagImg.color;
                color.a = 1.0f;
                OffsideFlagImg.color = color;
                break;

            //動作中
            case 1:
                // Hold phase: once more than 1 second of DeltaTime3D has accumulated, the fade
                // starts.
                OffsideTimer += Singleton<TimeManager>.I.DeltaTime3D;
                if (OFFSIDE_DRAWTIME < OffsideTimer)
                {
                    OffsidePhase++;
                    OffsideTimer = 0.0f;
                }
                break;
            case 2:
                color = OffsideFlagImg.color;
                // Alpha falls by each frame's DeltaTime3D, so fading from 1 to 0 takes about one
                // second.
                color.a -= Singleton<TimeManager>.I.DeltaTime3D;
                if (color.a <= 0.0f)
                {
                    color.a = 0.0f;
                    OffsidePhase++;
                }
                OffsideFlagImg.color = color;
                break;

            //終了
            case 3:
                // Stays here with the flag active but transparent until OffsideFlagDrawOff resets
                // the phase.
                break;
        }
    }

    /// <summary> セットアップ. </summary>
    public void Setup(Camera iconCam, GameObject plGo, PlayerScript plScr)
    {
        // Team and number are read from plScr right away, so plScr and plGo must be non-null.
        IconCameraScr = iconCam;
        PlayerGo = plGo;
        PlayerScr = plScr;
        PlayerTeam = PlayerScr.GetPlayerTm();
        PlayerNo = PlayerScr.GetPlayerNo();
        PlayerScrGo = PlayerScr.gameObject;
        PlayerTrans = PlayerGo.transform;
    }

    /// <summary> 再セットアップ. </summary>
    public void ReSetup(GameObject plGo, PlayerScript plScr)
    {
        // Same as Setup but keeps the icon camera that is already set.
        PlayerGo = plGo;
        PlayerScr = plScr;
        PlayerTeam = PlayerScr.GetPlayerTm();
        PlayerNo = PlayerScr.GetPlayerNo();
        PlayerScrGo = PlayerScr.gameObject;
        PlayerTrans = PlayerGo.transform;
    }
}
