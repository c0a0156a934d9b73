/*
 * Builds a player info node from prefabs in Awake and exposes write-only properties that fill its
 * child texts and images. Awake instantiates the info node under this object and wires its
 * IconButton to the serialized OnClick event. When the matching prefabs are assigned, it also adds
 * a battle result overlay and a league rank block inside the node. Each setter looks up its child
 * by name on every call, so the prefab hierarchy names must match. The score, auto-state, rank and
 * point setters require the matching optional prefab to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerInfoNodeController : MonoBehaviour
{
    public GameObject playerInfoNodePrefab;
    public GameObject battleResultOverlayPrefab;
    public GameObject leagueRankPrefab;

    /// <summary>
    /// This event object is handed to the icon button in Awake. Because the button holds the same
    /// object, listeners added to it later still fire.
    /// </summary>
    public Button.ButtonClickedEvent OnClick;


    private int mBattleNum;
    private int mBattleWinNum;
    private int mPlayerPoint;
    private int mEnemyPoint;
    private GameObject mPlayerInfoNodeObj = null;
    private GameObject mBattleResultOverlayObj = null;
    private GameObject mLeagueRankObj = null;

    // 勝敗
    private enum RESULT
    {
        WIN,
        LOSE,
        DRAW,
    }

    void Awake()
    {
        mPlayerInfoNodeObj = this.InstantiateChild(playerInfoNodePrefab, gameObject);
        mPlayerInfoNodeObj.name = playerInfoNodePrefab.name;

        Button btn = mPlayerInfoNodeObj.transform.FindChild("IconButton").GetComponent<Button>();
        // Assigning the event replaces the button's own onClick, so a click runs this component's
        // OnClick listeners.
        btn.onClick = OnClick;

        if (battleResultOverlayPrefab)
        {
            mBattleResultOverlayObj = this.InstantiateChild(battleResultOverlayPrefab, mPlayerInfoNodeObj);
            mBattleResultOverlayObj.name = battleResultOverlayPrefab.name;
            // The overlay starts hidden until a caller shows it.
            isVisibleBattleResultOverray = false;
        }

        if (leagueRankPrefab)
        {
            mLeagueRankObj = this.InstantiateChild(leagueRankPrefab, mPlayerInfoNodeObj);
            mLeagueRankObj.name = leagueRankPrefab.name;
        }

        // The win-streak marker starts hidden.
        isContinueWin = false;
    }

    public Sprite icon
    {
        set
        {
            Image icon = mPlayerInfoNodeObj.transform.FindChild("IconButton").GetComponent<Image>();
            icon.sprite = value;
        }
    }

    public string clubName
    {
        set
        {
            Text club_name_text = mPlayerInfoNodeObj.transform.FindChild("ClubNameText").GetComponent<Text>();
            club_name_text.text = value;
        }
    }

    public int teamLevel
    {
        set
        {
            Text team_level_text = mPlayerInfoNodeObj.transform.FindChild("TeamLevelText").GetComponent<Text>();
            team_level_text.text = string.Format("チームLv {0}", value);
        }
    }

    public int totalPower
    {
        set
        {
            Text total_power_text = mPlayerInfoNodeObj.transform.FindChild("TotalPowerText").GetComponent<Text>();
            total_power_text.text = string.Format("総合力 {0}", value);
        }
    }

    public int battleNum
    {
        set
        {
            // battleNum and battleWinNum are each cached, so setting either one redraws the record
            // with the other's last value. For example, battleNum=10 followed by battleWinNum=7
            // shows 10戦7勝.
            mBattleNum = value;
            SetBattleRecode(mBattleNum, mBattleWinNum);
        }
    }

    public int battleWinNum
    {
        set
        {
            mBattleWinNum = value;
            SetBattleRecode(mBattleNum, mBattleWinNum);
        }
    }

    public bool isContinueWin
    {
        set
        {
            GameObject state = mPlayerInfoNodeObj.transform.FindChild("ContinueWinState").gameObject;
            state.SetActive(value);
        }
    }

    public bool isVisibleBattleResultOverray
    {
        set
        {
            // Does nothing when no overlay prefab was assigned.
            if (mBattleResultOverlayObj)
            {
                mBattleResultOverlayObj.SetActive(value);
            }
        }
    }

    public int playerPoint
    {
        set
        {
            // Points are cached the same way, so either setter refreshes the score text and the
            // win/lose label. A value that has not been set yet counts as 0.
            mPlayerPoint = value;
            SetBattleResult(mPlayerPoint, mEnemyPoint);
        }
    }

    public int enemyPoint
    {
        set
        {
            mEnemyPoint = value;
            SetBattleResult(mPlayerPoint, mEnemyPoint);
        }
    }

    public bool isAutoBattle
    {
        set
        {
            GameObject state = mBattleResultOverlayObj.transform.FindChild("AutoState").gameObject;
            state.SetActive(value);
        }
    }

    public int rank
    {
        set
        {
            Text rankText = mLeagueRankObj.transform.FindChild("RankText").GetComponent<Text>();
            rankText.text = string.Format("{0}", value);
        }
    }

    public int point
    {
        set
        {
            Text pointText = mLeagueRankObj.transform.FindChild("PointText").GetComponent<Text>();
            pointText.text = string.Format("{0}", value);
        }
    }



    public void DestroyChildren()
    {
        if (mPlayerInfoNodeObj)
        {
            // Destroy removes the object at the end of the frame. The overlay and rank block are
            // children of the info node, so they go with it as well.
            Destroy(mPlayerInfoNodeObj);
        }
        if (mBattleResultOverlayObj)
        {
            Destroy(mBattleResultOverlayObj);
        }
        if (mLeagueRankObj)
        {
            Destroy(mLeagueRankObj);
        }
    }

    public void DestroyImmediateChildren()
    {
        if (mPlayerInfoNodeObj)
        {
            // DestroyImmediate removes the info node at once, along with its children. The checks
            // that follow then treat the overlay and rank block as null through Unity's object
            // comparison, so those calls are skipped.
            DestroyImmediate(mPlayerInfoNodeObj);
        }
        if (mBattleResultOverlayObj)
        {
            DestroyImmediate(mBattleResultOverlayObj);
        }
        if (mLeagueRankObj)
        {
            DestroyImmediate(mLeagueRankObj);
        }
    }

    public void SetTeamInfo(Sprite icon, string club_name, int team_level, int total_power, int battle_num, int battle_win_num)
    {
        this.icon = icon;
        this.clubName = club_name;
        this.teamLevel = team_level;
        this.totalPower = total_power;
        this.battleNum = battle_num;
        // battle_win_num is drawn directly and is not stored in mBattleWinNum. A later battleNum
        // set therefore redraws the record with the previously stored win count.
        SetBattleRecode(battle_num, battle_win_num);
    }

    private void SetBattleRecode(int total, int win)
    {
        Text recode = mPlayerInfoNodeObj.transform.FindChild("BattleRecodeText").GetComponent<Text>();
        // The record reads total first, then wins: 12 matches and 8 wins show as 12戦8勝.
        recode.text = string.Format("{0}戦{1}勝", total, win);
    }

    private void SetBattleResult(int player_point, int enemy_point)
    {
        Text point_text = mBattleResultOverlayObj.transform.FindChild("ResultPointText").GetComponent<Text>();
        // The score shows the player's points first, for example 2 - 1. A higher player score
        // selects WIN, a lower one LOSE, and an equal score DRAW.
        point_text.text = string.Format("{0} - {1}", player_point, enemy_point);

        // 勝敗結果
        if (player_point > enemy_point)
        {
            SetResult(RESULT.WIN);
        }
        else if (player_point < enemy_point)
        {
            SetResult(RESULT.LOSE);
        }
        else
        {
            SetResult(RESULT.DRAW);
        }
    }

    //　勝敗結果
    private void SetResult(RESULT result)
    {
        Transform resultNode = mBattleResultOverlayObj.transform.FindChild("Result");
        GameObject win = resultNode.FindChild("WinLabel").gameObject;
        GameObject lose = resultNode.FindChild("LoseLabel").gameObject;
        GameObject draw = resultNode.FindChild("DrawLabel").gameObject;

        // After each call exactly one of the three labels is active.
        win.SetActive(result == RESULT.WIN);
        lose.SetActive(result == RESULT.LOSE);
        draw.SetActive(result == RESULT.DRAW);
    }
}
