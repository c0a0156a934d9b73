/*
 * Collects one game's result and flattens it into a single pipe-delimited string for sending. The
 * result covers the game type, training settings and counters, registered players, in-game events
 * and play points. Init must run first: the constructor leaves every list and sub-object null, and
 * each Add, Set and GetSendString call uses them. The public AddEvent methods pack their arguments
 * into an int array and pass it to the private AddEvent, which discards it when useGameEvent is
 * false. Training values go to resultTrnCommon and resultTrnCount, play points to playPointData,
 * and GetSendString asks each of them for its own string.
 */
#pragma warning disable 0618

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲームの結果
/// ゲーム結果ポストをするタイミングで保持する
/// </summary>
[Serializable]
public class GameResultData
{
	/// <summary>
	/// Written into the send string as its integer value, so Match is sent as 0 and Training as 1.
	/// </summary>
	public enum GameType
	{
		Match,
		Training,
	}

	private GameType gameType;
    private List<ResultMember> resultMembers;
    private List<ResultInGameEvent> resultInGameEvents;
	/// <summary>
	/// When false, AddEvent stores nothing, so the events field of the send string is empty, while
	/// play points are still recorded.
	/// </summary>
	private bool useGameEvent;
	
	private ResultTrnCommon resultTrnCommon;
	private ResultTrnCount resultTrnCount;
	private PlayPointData playPointData;

	public GameResultData()
	{
	}

	/// <summary>
	/// Builds seven fields separated by six '|' characters: game type, common training data,
	/// training count data, members, events, play points, and the send time in Unix seconds. An
	/// empty list still leaves its field, so two pipes end up side by side.
	/// </summary>
	public string GetSendString()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// ゲーム識別
		sb.Append((int) gameType);
		sb.Append( '|' );
		
		// 調整設定
		sb.Append(resultTrnCommon.GetDataString());
		sb.Append( '|' );
		sb.Append(resultTrnCount.GetDataString());
		sb.Append( '|' );
		
		// 選手登録
		for (int i = 0, m = resultMembers.Count; i < m; i++)
		{
			sb.Append(resultMembers[i].GetDataString());
			// A comma goes only between entries and never after the last, so three members give
			// "a,b,c" and a single member gives just "a".
			if (i < m - 1)
			{
				sb.Append( ',' );
			}
		}
		sb.Append( '|' );
		
		// ゲームイベント
		for (int i = 0, m = resultInGameEvents.Count; i < m; i++)
		{
			sb.Append(resultInGameEvents[i].GetDataString());
			if (i < m - 1)
			{
				sb.Append(',');
			}
		}
		sb.Append('|');
		
		// プレーポイント
		sb.Append(playPointData.GetDataString());

		// 送信時のunix時間(utc)を取得し格納
		DateTime nowTime = DateTime.UtcNow;
		// Ticks count 100-nanosecond units, so there are 10,000,000 per second, and the division
		// truncates to whole seconds. For example, 15,000,000 ticks after the epoch becomes 1.
		long ticks = nowTime.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, 0).Ticks;
		ticks /= 10000000;
		sb.Append( '|' );
		sb.Append( ticks.ToString() );

		return sb.ToString();
	}
	
	/// <summary>
	/// Replaces every list and sub-object with a new one, so calling it again discards all data
	/// collected before. Events are stored unless useGameEvent is passed as false.
	/// </summary>
	public void Init( GameType gameType, bool useGameEvent = true )
    {
        this.gameType = gameType;
		this.useGameEvent = useGameEvent;
        resultMembers = new List<ResultMember>();
        resultInGameEvents = new List<ResultInGameEvent>();
		resultTrnCommon = new ResultTrnCommon();
		resultTrnCount = new ResultTrnCount();
		playPointData = new PlayPointData();
	}

	/// <summary>
	/// The numeric value of this enum is sent as the second parameter of a Setplay event.
	/// </summary>
	public enum SetPlayType
	{
		KickOff		= 0,	// キックオフ
		GoalKick	= 1,	// ゴールキック
		CornerKick  = 2,	// コーナーキック
		ThrowIn		= 3,	// スローイン
		PenaltyKick = 4,	// ペナルティキック
		FreeKick	= 5,	// フリーキック
	}

	/// <summary>
	/// 選手追加用
	/// </summary>
	/// <param name="side">どちらのチームか</param>
	/// <param name="indexNo">プレイヤー番号</param>
	/// <param name="isStartingMember">スタメンメンバーかどうか</param>
	/// <param name="cardId">カードID</param>
	/// <param name="userCardId">持っているカードならUserCard_id、持っていないカードなら0、フレンドは0</param>
	/// <param name="isFriend">フレンドのカードかどうか</param>
	public void AddMember(GameSide side, PlayerIndexNo indexNo, bool isStartingMember, int cardId, int userCardId = 0, bool isFriend = false)
	{
		ResultMember member = new ResultMember();

		member.indexNo = indexNo;
		member.side = side;
		member.userCardId = userCardId;
		member.cardId = cardId;
		member.isStartingMember = isStartingMember;

		// Members are kept in the order they are added, and that order is used in the send string.
		// Duplicates are not checked.
		resultMembers.Add( member );
	}

	/// <summary>
	/// イベント追加用
	/// </summary>
	/// <param name="eventType">イベント種類</param>
	/// <param name="period">前後半ごと</param>
	/// <param name="second">前後半ごと</param>
	/// <param name="side">どちらのチームか</param>
	private void AddEvent(ResultInGameEvent.EventType eventType, ResultInGameEvent.Period period, int second, GameSide side, int[] param)
	{
		// イベントを格納しない設定の場合
		if (!useGameEvent)
		{
			return;
		}

		// The caller's param array is stored by reference in the event, and events are appended in
		// call order.
		ResultInGameEvent evt = new ResultInGameEvent();

		evt.eventType = eventType;
		evt.period = period;
		evt.second = second;
		evt.side = side;
		evt.param = param;

		resultInGameEvents.Add( evt );
	}

	public void AddEventGoal(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo, int shootId, bool isGoal, bool isOwn)
	{
		// Parameter order is player index, shootId, isGoal, then isOwn, with each bool encoded as
		// 1 or 0.
		int[] param = new int[]{(int)indexNo, shootId, isGoal ? 1 : 0 , isOwn ? 1 : 0};
		AddEvent(ResultInGameEvent.EventType.Goal, period, second, side, param);
	}

	public void AddEventShoot(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo, int shootId, bool isPa)
	{
		// Encoded as 1 or 0 and sent as the third parameter, after the player index and shootId.
		int isPaHex = isPa ? 1 : 0;
		int[] param = new int[]{(int)indexNo, shootId, isPaHex};
		AddEvent(ResultInGameEvent.EventType.Shoot, period, second, side, param);
	}

	public void AddEventFoul(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo, ResultInGameEvent.FoulType foulType)
	{
		int[] param = new int[]{(int)indexNo, (int)foulType};
		AddEvent(ResultInGameEvent.EventType.Foul, period, second, side, param);
	}

	public void AddEventSetplay(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo, SetPlayType setPlayType)
	{
		int[] param = new int[]{(int)indexNo, (int)setPlayType};
		AddEvent(ResultInGameEvent.EventType.Setplay, period, second, side, param);
	}

	public void AddEventMemberChange(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo outIndexNo, PlayerIndexNo inIndexNo)
	{
		int[] param = new int[]{(int)outIndexNo, (int)inIndexNo};
		AddEvent(ResultInGameEvent.EventType.MemberChange, period, second, side, param );
	}
	
	public void AddEventPlayPts( PLPTS ptsKindId, int cmbType, int cmbCtr, int plIndexNo, int addPts = 0 )
	{
		// プレイヤーインデックス番号（-1：自チーム・敵チーム全体,-2：相手チーム全体）
		if (!Singleton<GameManagerScript>.I.IsMatchGame())
		{
			// Outside a match game, any player index the caller passes is replaced with -1, the
			// whole-team value described above.
			plIndexNo = -1;
		}

		playPointData.SetPlayPointList( (int)ptsKindId, cmbType, cmbCtr, plIndexNo, addPts );
	}

	public void AddEventTklBallGet(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo)
	{
		int[] param = new int[]{(int)indexNo};
		AddEvent(ResultInGameEvent.EventType.TklBallGet, period, second, side, param );
	}

	public void AddEventChgBallGet(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo )
	{
		int[] param = new int[]{(int)indexNo};
		AddEvent(ResultInGameEvent.EventType.ChgBallGet, period, second, side, param );
	}

	/// <summary>
	/// パワーがある選手がキーパー以外の敵アクションとバックパスの時にイベントを格納する
	/// EVENT_TBL_EVPERH
	/// </summary>
	/// <param name="period">前半後半</param>
	/// <param name="second">半期毎の時間（秒）</param>
	/// <param name="side">自チームか相手チームか</param>
	public void AddEventPerH(ResultInGameEvent.Period period, int second, GameSide side, int pp)
	{
		// Splits pp into its remainder and quotient by 16. For example, pp = 37 gives num 5 and
		// act 2, sent in that order.
		int num = pp % 16;
		int act = pp / 16;
		
		int[] param = new int[]{num, act};
		AddEvent(ResultInGameEvent.EventType.PerH, period, second, side, param );
	}

	// EVENT_TBL_AUTO
	public void AddEventAuto(ResultInGameEvent.Period period, int second, GameSide side, int isAuto, int useAuto, int autoRate)
	{
		// The three values are passed through unchanged, in the order isAuto, useAuto, autoRate.
		int[] param = new int[]{isAuto, useAuto, autoRate};
		AddEvent(ResultInGameEvent.EventType.Auto, period, second, side, param );
	}

	/// <summary>
	/// 監督指示獲得イベントを格納する
	/// </summary>
	/// <param name="period">前半後半</param>
	/// <param name="second">半期毎の時間（秒）</param>
	/// <param name="side">自チームか相手チームか</param>
	/// <param name="supervisionOrderId">監督指示のマスターID</param>
	public void AddEventSupervisionOrder(ResultInGameEvent.Period period, int second, GameSide side, int supervisionOrderId)
	{
		int[] param = new int[]{supervisionOrderId};
		AddEvent(ResultInGameEvent.EventType.SupervisionOrder, period, second, side, param );
	}

	public void AddEventSkill(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo, int skillId)
	{
		int[] param = new int[]{(int)indexNo, skillId};
		AddEvent(ResultInGameEvent.EventType.Skill, period, second, side, param );
	}

	public void AddEventShortStamina(ResultInGameEvent.Period period, int second, GameSide side, PlayerIndexNo indexNo)
	{
		int[] param = new int[]{(int)indexNo};
		AddEvent(ResultInGameEvent.EventType.ShortStamina, period, second, side, param );
	}

	// EVENT_TBL_LINEOUT
	public void AddEventLineOut(ResultInGameEvent.Period period, int second, GameSide side, FieldLine fieldLine)
	{
		int[] param = new int[]{(int)fieldLine};
		AddEvent(ResultInGameEvent.EventType.LineOut, period, second, side, param);
	}

	// 調整設定の格納
	public void SetTrnOutputParam(Training.OutputParam outputParam, int point)
	{
		// Overwrites point and four results taken from outputParam. The counters raised by the
		// AddTrnCommon methods are separate fields and are left as they are.
		resultTrnCommon.point = point;
		resultTrnCommon.successCount = outputParam.successCount;
		resultTrnCommon.failureCount = outputParam.failureCount;
		resultTrnCommon.playerScore = outputParam.playerScore;
		resultTrnCommon.enemyScore = outputParam.enemyScore;
	}

	// ゴールキーパーのエリアタッチ回数
	public void AddTrnCommonTouchGk()
	{
		// Each call adds one to the counter. The starting value is whatever ResultTrnCommon sets.
		resultTrnCommon.countTouchGk++;
	}

	// リカバリー使用回数
	public void AddTrnCommonUseRecovery()
	{
		resultTrnCommon.countUseRecovery++;
	}

	// Sオーブ獲得回数
	public void AddTrnCommonGetSOrb()
	{
		resultTrnCommon.countGetSOrb++;
	}

	// Lオーブ獲得回数
	public void AddTrnCommonGetLOrb()
	{
		resultTrnCommon.countGetLOrb++;
	}

	// フィールド外移動回数
	public void AddTrnCommonOutArea()
	{
		resultTrnCommon.countOutArea++;
	}

	public void SetBaseball(int index, ResultBaseball baseball)
	{
		// An index at or past the end of baseballs is ignored silently, without storing anything.
		if (index < resultTrnCommon.baseballs.Length)
		{
			resultTrnCommon.baseballs[index] = baseball;
		}
	}

	// tr_cnt

	public void AddTrnCountList(ResultTrnCount.Type type, int count, int time)
	{
		// Delegates directly to resultTrnCount, which keeps its own list and produces its own
		// section of the send string.
		resultTrnCount.AddInfoList(type, count, time);
	}

	public void NewTrnCount(ResultTrnCount.Type type)
	{
		// Passes fixed values of 0 and -1 as the count and time arguments.
		resultTrnCount.New(type, 0, -1);
	}

	public void NextTrnCount(ResultTrnCount.Type type)
	{
		// Uses the same fixed 0 and -1 arguments as NewTrnCount, but calls Next instead of New on
		// resultTrnCount.
		resultTrnCount.Next(type, 0, -1);
	}
}
