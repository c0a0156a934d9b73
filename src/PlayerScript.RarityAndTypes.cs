/*
 * Holds rarity-driven random rolls and the nested data types and enums shared across PlayerScript.
 * Each roll method reads Param.rarity, with cases for 1 to 6. plRarityTimerSet draws an integer
 * from 0 to 99 and walks one of two threshold tables to pick a time. The three rate methods draw a
 * float from 0 to 1 and compare it with a fixed chance per rarity, and any other rarity gives 0 or
 * false. AIActPointClass collects a score per AI action: Init clears the scores and GetBestAction
 * returns the highest. The other classes carry kick, pass and buff values as public fields.
 */
using UnityEngine;

public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Signature for a check that takes another PlayerScript and returns a float for dog-fight
	/// comparisons.
	/// </summary>
	private delegate float DogFightParamCheck(PlayerScript enemyScript);
	/// <summary>
	/// Callback type that receives a filled AIActPointClass score set.
	/// </summary>
	public delegate void CreateAICommandDelegate(PlayerScript.AIActPointClass actPts);

	//--------------------
	//
	//--------------------
	private float plRarityTimerSet()
	{
		float resV = 0f;
		// Random.Range with int arguments excludes the maximum, so rnd runs from 0 to 99 and acts
		// as a percentage roll.
		int rnd = UnityEngine.Random.Range(0, 100);
		//
		if(this.PlayerTm == 1 || this.PlEnemyFlag == false )
		{
			// Players with PlayerTm 1, or with the enemy flag off, use the RANDAM_RATE/RANDOM_TIME
			// tables; everyone else uses the PRATE/PTIME tables below. A rarity outside 1 to 6
			// matches no case and leaves resV at 0.
			switch(Param.rarity)
			{
			case 1:
				#region===RARE=1========
				// Thresholds are tested in order, and the first one that rnd is below picks the
				// time, so ascending thresholds form cumulative percentage bands. For rnd = 37,
				// the time paired with the first threshold above 37 wins; a roll at or past RATE13
				// falls through to RANDOM_TIME14.
				if(rnd < RANDAM_RATE10)
				{
					resV = RANDOM_TIME10;
				}
				else if(rnd < RANDAM_RATE11)
				{
					resV = RANDOM_TIME11;
				}
				else if(rnd < RANDAM_RATE12)
				{
					resV = RANDOM_TIME12;
				}
				else if(rnd < RANDAM_RATE13)
				{
					resV = RANDOM_TIME13;
				}
				else
				{
					resV = RANDOM_TIME14;
				}
				#endregion
				break;
			case 2:
				#region===RARE=2========
				// Same five-way cascade with the rarity 2 thresholds; each rarity case has four
				// thresholds plus a fallback time.
				if(rnd < RANDAM_RATE20)
				{
					resV = RANDOM_TIME20;
				}
				else if(rnd < RANDAM_RATE21)
				{
					resV = RANDOM_TIME21;
				}
				else if(rnd < RANDAM_RATE22)
				{
					resV = RANDOM_TIME22;
				}
				else if(rnd < RANDAM_RATE23)
				{
					resV = RANDOM_TIME23;
				}
				else
				{
					resV = RANDOM_TIME24;
				}
				#endregion
				break;
			case 3:
				#region===RARE=3========
				if(rnd < RANDAM_RATE30)
				{
					resV = RANDOM_TIME30;
				}
				else if(rnd < RANDAM_RATE31)
				{
					resV = RANDOM_TIME31;
				}
				else if(rnd < RANDAM_RATE32)
				{
					resV = RANDOM_TIME32;
				}
				else if(rnd < RANDAM_RATE33)
				{
					resV = RANDOM_TIME33;
				}
				else
				{
					resV = RANDOM_TIME34;
				}
				#endregion
				break;
			case 4:
				#region===RARE=4========
				if(rnd < RANDAM_RATE40)
				{
					resV = RANDOM_TIME40;
				}
				else if(rnd < RANDAM_RATE41)
				{
					resV = RANDOM_TIME41;
				}
				else if(rnd < RANDAM_RATE42)
				{
					resV = RANDOM_TIME42;
				}
				else if(rnd < RANDAM_RATE43)
				{
					resV = RANDOM_TIME43;
				}
				else
				{
					resV = RANDOM_TIME44;
				}
				#endregion
				break;
			case 5:
				#region===RARE=5========
				if(rnd < RANDAM_RATE50)
				{
					resV = RANDOM_TIME50;
				}
				else if(rnd < RANDAM_RATE51)
				{
					resV = RANDOM_TIME51;
				}
				else if(rnd < RANDAM_RATE52)
				{
					resV = RANDOM_TIME52;
				}
				else if(rnd < RANDAM_RATE53)
				{
					resV = RANDOM_TIME53;
				}
				else
				{
					resV = RANDOM_TIME54;
				}
				#endregion
				break;
			case 6:
				#region===RARE=6========
				if(rnd < RANDAM_RATE60)
				{
					resV = RANDOM_TIME60;
				}
				else if(rnd < RANDAM_RATE61)
				{
					resV = RANDOM_TIME61;
				}
				else if(rnd < RANDAM_RATE62)
				{
					resV = RANDOM_TIME62;
				}
				else if(rnd < RANDAM_RATE63)
				{
					resV = RANDOM_TIME63;
				}
				else
				{
					resV = RANDOM_TIME64;
				}
				#endregion
				break;
			}
		}
		else
		{
			// Same cascade as the branch above, but it reads the P-prefixed thresholds and times
			// for each rarity.
			switch(Param.rarity)
			{
			case 1:
				#region===RARE=1P========
				if(rnd < RANDAM_PRATE10)
				{
					resV = RANDOM_PTIME10;
				}
				else if(rnd < RANDAM_PRATE11)
				{
					resV = RANDOM_PTIME11;
				}
				else if(rnd < RANDAM_PRATE12)
				{
					resV = RANDOM_PTIME12;
				}
				else if(rnd < RANDAM_PRATE13)
				{
					resV = RANDOM_PTIME13;
				}
				else
				{
					resV = RANDOM_PTIME14;
				}
				#endregion
				break;
			case 2:
				#region===RARE=2P========
				if(rnd < RANDAM_PRATE20)
				{
					resV = RANDOM_PTIME20;
				}
				else if(rnd < RANDAM_PRATE21)
				{
					resV = RANDOM_PTIME21;
				}
				else if(rnd < RANDAM_PRATE22)
				{
					resV = RANDOM_PTIME22;
				}
				else if(rnd < RANDAM_PRATE23)
				{
					resV = RANDOM_PTIME23;
				}
				else
				{
					resV = RANDOM_PTIME24;
				}
				#endregion
				break;
			case 3:
				#region===RARE=3P========
				if(rnd < RANDAM_PRATE30)
				{
					resV = RANDOM_PTIME30;
				}
				else if(rnd < RANDAM_PRATE31)
				{
					resV = RANDOM_PTIME31;
				}
				else if(rnd < RANDAM_PRATE32)
				{
					resV = RANDOM_PTIME32;
				}
				else if(rnd < RANDAM_PRATE33)
				{
					resV = RANDOM_PTIME33;
				}
				else
				{
					resV = RANDOM_PTIME34;
				}
				#endregion
				break;
			case 4:
				#region===RARE=4P========
				if(rnd < RANDAM_PRATE40)
				{
					resV = RANDOM_PTIME40;
				}
				else if(rnd < RANDAM_PRATE41)
				{
					resV = RANDOM_PTIME41;
				}
				else if(rnd < RANDAM_PRATE42)
				{
					resV = RANDOM_PTIME42;
				}
				else if(rnd < RANDAM_PRATE43)
				{
					resV = RANDOM_PTIME43;
				}
				else
				{
					resV = RANDOM_PTIME44;
				}
				#endregion
				break;
			case 5:
				#region===RARE=5P========
				if(rnd < RANDAM_PRATE50)
				{
					resV = RANDOM_PTIME50;
				}
				else if(rnd < RANDAM_PRATE51)
				{
					resV = RANDOM_PTIME51;
				}
				else if(rnd < RANDAM_PRATE52)
				{
					resV = RANDOM_PTIME52;
				}
				else if(rnd < RANDAM_PRATE53)
				{
					resV = RANDOM_PTIME53;
				}
				else
				{
					resV = RANDOM_PTIME54;
				}
				#endregion
				break;
			case 6:
				#region===RARE=6P========
				if(rnd < RANDAM_PRATE60)
				{
					resV = RANDOM_PTIME60;
				}
				else if(rnd < RANDAM_PRATE61)
				{
					resV = RANDOM_PTIME61;
				}
				else if(rnd < RANDAM_PRATE62)
				{
					resV = RANDOM_PTIME62;
				}
				else if(rnd < RANDAM_PRATE63)
				{
					resV = RANDOM_PTIME63;
				}
				else
				{
					resV = RANDOM_PTIME64;
				}
				#endregion
				break;
			}
		}
		// Returns 0 when Param.rarity matched no case in either branch.
		return resV;
	}
	//--------------------
	//
	//--------------------
	private bool plRarityRate()
	{
		bool resV = false;
		// Float Random.Range includes both ends, so rnd lies in [0, 1]. Each rarity's chance is
		// the share of that range below its threshold.
		float rnd = UnityEngine.Random.Range(0f, 1f);
		// The chance of true rises with rarity: 40%, 50%, 60%, 80%, 90% and 95% for rarities 1 to
		// 6. Any other rarity returns false.
		switch(Param.rarity)
		{
		case 1:
			if(rnd < 0.4f)
			{
				resV = true;
			}
			break;
		case 2:
			if(rnd < 0.5f)
			{
				resV = true;
			}
			break;
		case 3:
			if(rnd < 0.6f)
			{
				resV = true;
			}
			break;
		case 4:
			if(rnd < 0.8f/*160626_0*/)
			{
				resV = true;
			}
			break;
		case 5:
			if(rnd < 0.9f/*160128*/)
			{
				resV = true;
			}
			break;
		case 6:
			if(rnd < 0.95f)
			{
				resV = true;
			}
			break;
		}
		return resV;
	}
	//--------------------
	//
	//--------------------
	private bool plRarityGrdCrossRate()
	{
		bool resV = false;
		float rnd = UnityEngine.Random.Range(0f, 1f);
		// Since rnd is never below 0 and never reaches 1.1, rarities 1 and 2 always return false
		// and rarities 4 to 6 always return true. Only rarity 3 is a real roll, at about 50%;
		// other rarities return false.
		switch(Param.rarity)
		{
		case 1:
			if(rnd < 0f)
			{
				resV = true;
			}
			break;
		case 2:
			if(rnd < 0f)
			{
				resV = true;
			}
			break;
		case 3:
			if(rnd < 0.5f)
			{
				resV = true;
			}
			break;
		case 4:
			if(rnd < 1.1f)
			{
				resV = true;
			}
			break;
		case 5:
			if(rnd < 1.1f)
			{
				resV = true;
			}
			break;
		case 6:
			if(rnd < 1.1f)
			{
				resV = true;
			}
			break;
		}
		return resV;
	}
	//--------------------
	//
	//--------------------
	private bool plRarityShootRate()
	{
		bool resV = false;
		float rnd = UnityEngine.Random.Range(0f, 1f);
		// Unlike plRarityRate, the chance falls as rarity rises: 80%, 70%, 60%, 40%, 30% and 30%
		// for rarities 1 to 6, with false for any other value.
		switch(Param.rarity)
		{
		case 1:
			// This is the same 0.8 chance that rarity 4 has in plRarityRate.
			if(rnd < 0.8f/*160626_0*/)
			{
				resV = true;
			}
			break;
		case 2:
			if(rnd < 0.7f)
			{
				resV = true;
			}
			break;
		case 3:
			if(rnd < 0.6f)
			{
				resV = true;
			}
			break;
		case 4:
			if(rnd < 0.4f)
			{
				resV = true;
			}
			break;
		case 5:
			if(rnd < 0.3f)
			{
				resV = true;
			}
			break;
		case 6:
			if(rnd < 0.3f)
			{
				resV = true;
			}
			break;
		}
		return resV;
	}
	/* **************************************** */
	/* 【AI行動点数クラス】                     */
	/* **************************************** */
	public class AIActPointClass
	{
		/* 各々のアクションの必要度を点数で保持 */
		public float	pts_shoot;		//シュート
		public float	pts_pass;		//パス
		public float	pts_charge;		//チャージ
		public float	pts_keepForm;	//フォーム継続（チャージが発生しそうな時に使用する）
		public float	pts_robBall;	//ボール奪取（こぼれ球の処理）
		public float	pts_dribble;	//ドリブル
		public float	pts_defRun;		//ディフェンスラン
		public float	pts_offRun;		//オフェンスラン
		public float	pts_timeWait;	//時間待ち（順番待ち）
		public float	pts_gkGuard;	//ゴールキーパーガード（ボール待機行動）
		public float	pts_gkJump;		//ゴールキーパージャンプ（ボールジャンプ行動 自動かの判定で処理）
		public float	pts_gkJumpR;	//キーパージャンプ右
		public float	pts_gkJumpL;	//キーパージャンプ左
		public float	pts_gkRob;		//ボール取得（ボールの奪取）
		public float	pts_gkCatch;	//キーパーキャッチ
		public float	pts_gkPkJump;	//キーパーＰＫジャンプ
		// 160712 フォーメーションファイル Start
		public float pts_formRunOff;	//フォーメーション攻撃
		public float pts_formRunDef;	//フォーメーション守備
		public float pts_formGK;		//フォーメーション守護
		// 160712 フォーメーションファイル End
		public float	pts_trnRobBall;
		public float	pts_trnDefRun;
		public float	pts_grdCross;	//グランダークロス

		/* ********************************** */
		/* 【初期化】                         */
		/*  引数:無し                         */
		/*  返値:無し                         */
		/* ********************************** */
		public void Init()
		{
			// Resets all 22 scores to 0. On its own, that makes GetBestAction return NONE until
			// some score is raised above 0.
			pts_shoot = 0;
			pts_pass = 0;
			pts_charge = 0;
			pts_keepForm = 0;
			pts_robBall = 0;
			pts_dribble = 0;
			pts_defRun = 0;
			pts_offRun = 0;
			pts_timeWait = 0;
			pts_gkGuard = 0;
			pts_gkJump = 0;
			pts_gkJumpR = 0;
			pts_gkJumpL = 0;
			pts_gkRob = 0;
			pts_gkCatch = 0;
			pts_gkPkJump = 0;
			// 160712 フォーメーションファイル Start
			pts_formRunOff = 0;
			pts_formRunDef = 0;
			pts_formGK = 0;
			// 160712 フォーメーションファイル End
			pts_trnRobBall = 0;
			pts_trnDefRun = 0;
			pts_grdCross = 0;
		}
		//
		public enum PtsAct
		{
			/// <summary>
			/// Values follow the order of the checks in GetBestAction. The three entries after
			/// FORM_GK continue the numbering as 20, 21 and 22.
			/// </summary>
			NONE = 0,		//アクション無し
			SHOOT,			// 1:シュート
			PASS,			// 2:パス
			CHARGE,			// 3:チャージ
			KEEP_FORM,		// 4:フォーム継続（チャージが発生しそうな時に使用する）
			ROB_BALL,		// 5:ボール奪取（こぼれ球の処理）
			DRIBBLE,		// 6:ドリブル
			DEFENCE_RUN,	// 7:ディフェンスラン
			OFFENCE_RUN,	// 8:オフェンスラン
			TIME_WAIT,		// 9:時間待ち（順番待ち）
			GK_GUARD,		// 10:ゴールキーパーガード（ボール待機行動）
			GK_JUMP,		// 11:ゴールキーパージャンプ（ボールジャンプ行動 自動かの判定で処理）
			GK_JUMP_R,		// 12:キーパージャンプ右
			GK_JUMP_L,		// 13:キーパージャンプ左
			GK_ROB,			// 14:ボール取得（ボールの奪取）
			GK_CATCH,		// 15:キーパーキャッチ
			GK_PK_JUMP,		// 16:キーパーＰＫジャンプ
			// 160712 フォーメーションファイル Start
			FORM_RUN_OFF,	// 17:フォーメーション攻撃
			FORM_RUN_DEF,	// 18:フォーメーション守備
			FORM_GK,		// 19:フォーメーション守護
			// 160712 フォーメーションファイル End
			TRN_ROB_BALL,
			TRN_DEFRUN,
			GRD_CROSS,	/*グランダークロス*/
		}
		//一番行動しなくてはならない行動を返す
		/* **************************** */
		public PtsAct GetBestAction()
		{
			// Starting from 0 means only positive scores can be chosen, so all-zero or
			// all-negative scores return NONE.
			float bestPoint = 0;
			PtsAct bestPtsAct = PtsAct.NONE;
			// Each test uses strict <, so on a tie the earlier field keeps the win: shoot 5 with
			// pass 5 returns SHOOT, while shoot 5 with pass 6 returns PASS.
			if(bestPoint < pts_shoot) { bestPtsAct = PtsAct.SHOOT; bestPoint = pts_shoot; }
			if(bestPoint < pts_pass) { bestPtsAct = PtsAct.PASS; bestPoint = pts_pass; }
			if(bestPoint < pts_charge) { bestPtsAct = PtsAct.CHARGE; bestPoint = pts_charge; }
			if(bestPoint < pts_keepForm) { bestPtsAct = PtsAct.KEEP_FORM; bestPoint = pts_keepForm; }
			if(bestPoint < pts_robBall) { bestPtsAct = PtsAct.ROB_BALL; bestPoint = pts_robBall; }
			if(bestPoint < pts_dribble) { bestPtsAct = PtsAct.DRIBBLE; bestPoint = pts_dribble; }
			if(bestPoint < pts_defRun) { bestPtsAct = PtsAct.DEFENCE_RUN; bestPoint = pts_defRun; }
			if(bestPoint < pts_offRun) { bestPtsAct = PtsAct.OFFENCE_RUN; bestPoint = pts_offRun; }
			if(bestPoint < pts_timeWait) { bestPtsAct = PtsAct.TIME_WAIT; bestPoint = pts_timeWait; }
			if(bestPoint < pts_gkGuard) { bestPtsAct = PtsAct.GK_GUARD; bestPoint = pts_gkGuard; }
			if(bestPoint < pts_gkJump) { bestPtsAct = PtsAct.GK_JUMP; bestPoint = pts_gkJump; }
			if(bestPoint < pts_gkJumpR) { bestPtsAct = PtsAct.GK_JUMP_R; bestPoint = pts_gkJumpR; }
			if(bestPoint < pts_gkJumpL) { bestPtsAct = PtsAct.GK_JUMP_L; bestPoint = pts_gkJumpL; }
			if(bestPoint < pts_gkRob) { bestPtsAct = PtsAct.GK_ROB; bestPoint = pts_gkRob; }
			if(bestPoint < pts_gkCatch) { bestPtsAct = PtsAct.GK_CATCH; bestPoint = pts_gkCatch; }
			if(bestPoint < pts_gkPkJump) { bestPtsAct = PtsAct.GK_PK_JUMP; bestPoint = pts_gkPkJump; }
			// 160712 フォーメーションファイル Start
			if(bestPoint < pts_formRunOff) { bestPtsAct = PtsAct.FORM_RUN_OFF; bestPoint = pts_formRunOff; }
			if(bestPoint < pts_formRunDef) { bestPtsAct = PtsAct.FORM_RUN_DEF; bestPoint = pts_formRunDef; }
			if(bestPoint < pts_formGK) { bestPtsAct = PtsAct.FORM_GK; bestPoint = pts_formGK; }
			// 160712 フォーメーションファイル End
			if(bestPoint < pts_trnRobBall) { bestPtsAct = PtsAct.TRN_ROB_BALL; bestPoint = pts_trnRobBall; }
			if(bestPoint < pts_trnDefRun) { bestPtsAct = PtsAct.TRN_DEFRUN; bestPoint = pts_trnDefRun; }
			if(bestPoint < pts_grdCross) { bestPtsAct = PtsAct.GRD_CROSS; bestPoint = pts_grdCross; }
			return bestPtsAct;
		}
	}

	/* **************************************** */
	/* 型                                       */
	/* **************************************** */
	class PassArrowParam
	{
		/// <summary>
		/// Holds an arrow type, an angle, Y and Z scales and a curve-off switch. The empty
		/// constructor leaves every field at its default of 0 or false.
		/// </summary>
		public int	arrowType;
		public float	arrowAngle;
		public float	arrowScaY;
		public float	arrowScaZ;
		public bool	curveOff;
		// コンストラクタ
		public PassArrowParam()
		{
		}
	}

	/* ************************************************************************** */
	/* 型                                         */
	/* ************************************************************************** */
	private class AIPassTargetClass
	{
	//パスターゲットクラス
		public	bool	activeFlag;	//このターゲットの解析をする（has_ballはSIDEのみ有効）
		/// <summary>
		/// One record per candidate receiver. The distance, vector, angle and the 8- and 16-way
		/// direction indices all describe the same target position.
		/// </summary>
		public	int	trgtPlNo;	//ターゲットとなる味方番号
		public	Vector3 trgtPos;	//向き位置（味方のhipの座標＋AddPositionの座標）
		public	float	trgtDst;	//ターゲットとの距離
		public	Vector3 trgtVec;	//ターゲットへのベクトル
		public	float	trgtAng;	//ターゲットの角度
		public	int	trgtDir8;	//参照方向	int
		public	int	trgtDir16;	//参照方向	int
		public	float	trgtGrid8Pts;	//参照方向のポイント値
		public	float	trgtFrontPts;	//前方方向のポイント値
		public	float	trgtFrBkPts;	//前方後方方向のポイント値
		public	float	trgtBlkPts;	//後方方向のポイント値
		public	Vector3 dirXZNml;	// 正規化パス方向
		public	bool contrast;		// 逆足判定
		public	bool tapFlag;		//低グラ中にタッチキック
	}
	/* ************************************************************************** */
	/* 型                                         */
	/* ************************************************************************** */
	private class AIPassKickInfo
	{
		public	bool enable;		// 有効である
		public	bool contrast;		// 逆足
		public	bool	tapPass;	//低グラ中にタッチキック
		public 	Vector3 dirXZNml = VECTOR3_ZERO;	// 正規化パス方向
		//AIキック情報の初期化
		public void Init()
		{
			// Init clears enable, so enable reads true only after SetInfo has run since the last
			// Init.
			enable = false;
			contrast = false;
			tapPass = false;
			dirXZNml = VECTOR3_ZERO;
		}
		//SET AIキック情報の設定
		public void SetInfo( bool _contrast,bool _tapPass,Vector3 _dirXZNml )
		{
			// SetInfo is the only place enable becomes true, and it overwrites all three kick
			// values together.
			enable = true;
			contrast = _contrast;
			tapPass = _tapPass;
			dirXZNml = _dirXZNml;
		}
	}

	/* ************************************************************************** */
	/* 型 kickParamスタック用                                                     */
	/* ************************************************************************** */
	private class KickParamData
	{
	// キックパラメータ生成用
		public			KICKID kickId;
		/// <summary>
		/// This class has no constructor, so unset fields keep C# defaults: false for bools, 0 for
		/// numbers and enums, zero vectors, and null for exParams.
		/// </summary>
		public			bool atrbShoot;
		public			bool atrbGrounder;
		public			int grnCursorDist;	// グランダー カーソル距離
		public			int atrbCentering;	// 中央
		public			bool atrbTechPtsCent;	// 中央
		public			bool atrbVolley;		//ボレーパス
		public			bool atrbNoTrapMiss;	//トラップミスが頻繁に起きないかどうか
		public			ChrAnimNo motNo;		// モーション番号
		public			ChrAnimNo motS2No;		// 2枚目モーションあり時 モーション番号
		public			int kickPhaseType;		// 登録
		public			Vector3 dirXZNml;			// 正規化パス方向
		public			bool isTapXY;			// タッチ位置見る？
		public			Vector3 tapXYPos;		// タッチ位置
		public			float angX;			// X方向
		public			float force;		// 力
		public			bool directFlag;
		public			bool markFlag;
		public			bool soundFlag;		// サウンド再生FALG true=pass or shoot false=nothing
		public			bool offsideCkFlag;
		/// <summary>
		/// An unset ballEf is 0, which is BALL_EFF.NONE_EF.
		/// </summary>
		public 			BALL_EFF ballEf;
		public			Vector3 targetPos;	//Vector3
		public 			float vlDisableTime;
		public			bool missFlag;
		/// <summary>
		/// DrvPer and DrvPow are declared on one line but are two separate public floats.
		/// </summary>
		public							float DrvPer, DrvPow;
		public							float cvAng;
		public							float cvStAng;
		//ふらスペDLC実装
		public							float after_flz_tm;	//イレギュラー効果時間
		// セットプレイ絡み
		public			bool setplayFlag;	//セットプレイ中フラグ
		public			SET_KICK_TYPE setplayType;	//セットプレイタイプ
		public			KICK_AI_SP_TYPE atrbAISp;
		public			bool ballKpFlag;		//ボールキープ攻撃アクションパスフラグ
		public			int actSklNo;		//発動したアクションスキル番号
		public			int actSklLv;		//アクションスキルレベル
		public			float shstop;		//ＢＩレベル差予測後パスの停止時間
		public			int legType;		//利き足フラグ	0=左右に関係ない 1=左←軸足 2=右←軸足
		public			Vector3 jstBallPos;	//BI必中パス時の必中座標
		public			Vector3 jstBallVec;	//BI必中パス時の必中速度ベクトル
		public			int shootRepMode;
		public			float backSpinPow;
		public			bool tapFlag;	//低グラでパス
		public			float noCursorTime;
		public			bool noGoalFlag;
		public			bool contrastFlag;
		//フリック魔法絡み
		public	Vector3 flkDirXZNml;	// 正規化パス方向
		public PASS_RC_ID passRcId;	//パス側レシーブID
		public	bool kpKickFlag;
		//ゴラスペ絡み
		public	float paneDist;
		public	float paneAng;
		public	float paneTime;
		//デジスペ絡み
		public	bool gkNoCatchFlag;
		public	int gkActMode;
		public	float gkActTime;
		public	bool gkActDmgFlag;
		public	int gkActOwnRare;
		public	int gkActGkRare;
		public	float noBallChsTime;
		public	float noBallChsOwnRare;
		//フリーキックpas fkpk
		public	float fkpkRunRate;
		public	bool footLR;
		//壁フリー絡み
		public	int fkWallJmpMode;
		//トラップ阻止関連
		public	int trGotFlag;
		public	int trGotOwnRare;
		public	int trGotOppRare;
		//拡張用
		public	string exParams;
	}
	/* ************************************************************ */
	/* 初期化用                                                     */
	/* ************************************************************ */
	public class ParamBufData
	{
		public	PARAM_BUF_NO name;
		public	float val;
		public	float time;
		/// <summary>
		/// Both the field initializer and the constructor set type to MUL. A new buffer therefore
		/// starts as name NON, val 0, time 0 with the MUL calculation type.
		/// </summary>
		public	PASSIVE_CALK_TYPE type = PASSIVE_CALK_TYPE.MUL;
		//-------
		public	ParamBufData()
		{
			this.name = PARAM_BUF_NO.NON;
			this.val = 0.0f;
			this.time = 0.0f;
			this.type = PASSIVE_CALK_TYPE.MUL;
		}
	}
	/* ************************************************************ */
	/* パラメータバフの種類                                          */
	/* ************************************************************ */
	public enum PARAM_BUF_NO
	{
		/// <summary>
		/// NON is 0 and matches ParamBufData's default name. The PTS_ entries mirror the
		/// AIActPointClass score names.
		/// </summary>
		NON = 0,
		BUF_SHOOT_POW,
		BUF_SHOOT_ABILITY,
		BUF_DRIBBLE_MAX_SPD,
		BUF_DEFENSE,
		BUF_PASS_CUT,
		BUF_SPD_MAX,
		BUF_PASS_BLUR,
		BUF_BALL_KEEP_POW,
		BUF_TENSION,
		BUF_STAMINA_SUB,
		BUF_GK_CATCH_POW,
		BUF_GK_COLLIDER_SIZE,
		BUF_PASS_POW,
		BUF_SHOOT_RANGE,
		BUF_DOG_FIGHT_POW,
		PTS_SHOOT,
		PTS_PASS,
		PTS_CHARGE,
		PTS_KEEP_FORM,
		PTS_ROB_BALL,
		PTS_DRIBBLE,
		PTS_DEF_RUN,
		PTSE_OFF_RUN,
		EX_PASS_GET_LV,
	}
	// パッシブの計算タイプ
	public enum PASSIVE_CALK_TYPE
	{
		ADD = 0,
		/// <summary>
		/// ADD is 0, so an enum field of this type that is never assigned reads as ADD; only
		/// ParamBufData sets MUL explicitly.
		/// </summary>
		MUL,
	}
	// パッシブの状態
	public enum PASSIVE_STATUS
	{
		WAIT = 0,
		INTERVAL,
		INVOCATION,
		SPECIAL,
		ALWAYS,
		/// <summary>
		/// IDLE is an alias of WAIT, so both are 0 and compare equal.
		/// </summary>
		IDLE = WAIT,
	}
	/* ************************************************************ */
	/* タックルの種類                                               */
	/* ************************************************************ */
	// スライディングタックルの種類
	// スライディングタックルで成功した時の瞬間。ダメージ受けるほうがどのようにズッコケるかの種類を示します。
	private enum PL_TKL_TYPE {
		NONE = 0,		// 瞬間で失敗する事がほとんど。(ディフェンス状態から抜け出す時 / 前方にスピードの速いAIキャラが通る時 / OppCharaから切り替える時はここを通る)
		TACKLE,			// タックル。(タックル通常 スライディング通常 アクションスキル 通常タックル / 通常スライディング / アクションスキル) 
		BALL_GET,		// ボールゲット。(一時確保や、タックルした人の前に出す時もここを通る。)
	};
	/* **************************************** */
	/* スライディング中のキック種類              */
	/* **************************************** */
	private enum PL_SLD_TYPE {
		/// <summary>
		/// NONE is 0, so a field of this type left at its default reads as not sliding.
		/// </summary>
		NONE = 0,			// スライディング中ではない
		NORMAL,			// 通常スライディングタックル
		ACTSKL,			// アクションスキル SkillLv>=1のみ
		SHTBLK,			// シュートブロック
		ACTSKL_RUNSLD,	//182 疾風スライディング
		ACTSKL_CLRSLD,	//182 タイミングスライディング
		ACTSKL_ACCORDION_TRAP,	//アコーディオントラップ
		ACTSKL_CONTACT_DEFENSE,	//コンタクトディフェンス
		ACTSKL_DYNAMO_DEFENSE,	// ダイナモディフェンス
		ACTSKL_FLASH_DRIBBLE,	// フラッシュドリブル
		ACTSKL_CONTACT_DEFENSE2,//コンタクトディフェンス改訂版
		ACTSKL_POST_PLAY,		//ポストプレイ
		ACTSKL_SLIDING_TACKLE,	//スライディングタックル
		ACTSKL_MACH_DRIBBLE,	//マッハ―ドリブル
		ACTSKL_BODY_BLOCK,		//ボディーブロック
		ACTSKL_TOSHO_DEFENSE,	//逃床ディフェンス
		ACTSKL_DANGAN_DRIBBLE,	//弾丸ドリブル
	}
	/* **************************************** */
	/* ボール取られた時の種類                    */
	/* **************************************** */
	private enum PL_BGET_ATCK_TYPE { NONE = 0, TACKLE, SLIDING, SHT_SLD, CLR_SLD, CONTACT_TACKLE }
	/* **************************************** */
	/* ボール取られたプレイヤーの状態            */
	/* **************************************** */
	private enum BGET_DMG_TYPE {
		/// <summary>
		/// KEEP is 0, the default value for this type.
		/// </summary>
		KEEP,		// ボールを保持している状態
		LOOSE,		// ボールを離した状態
		DEPPRIVE	// ボールを強制的に剥ぎ取られた状態
	}
	/* **************************************** */
	/* 正面から取られたか、後方から取られた、横から取られたかの種類          */
	/* **************************************** */
	public enum PL_BGET_ATCK_DIR { NONE = 0, DIR_FRONT,DIR_BACK,DIR_LR }	//正面 / 背面 / 横面 からかの種類
	/* **************************************** */
	/* ボール取られた時の結果                    */
	/* **************************************** */
	private enum BGET_RESULT_TYPE {
		RESULT_NONE = 0,
		RESULT_SLIDING,		//スライディング成功でボール奪われたとき
		RESULT_CHARGE		//スライディング失敗でチャージされた時
	}
	/* **************************************** */
	/* ボール取られた時に技術的にナスのかどうか  */
	/* **************************************** */
	private enum BGET_TECH_TYPE {
		TECH_NONE = 0,
		TECH_TKL_GET,		//スライディング成功でナス
		TECH_TKL_GET_PFCT,	//スライディング成功でナスが完成された
		TECH_CHG_GET,		//スライディング失敗でナス
		TECH_CHG_GET_PFCT	//スライディング失敗でナスが完成された
	}
	/* **************************************** */
	/* ダメージタイプ                           */
	/* **************************************** */
	public enum PL_DMG_TYPE
	{
		/// <summary>
		/// NONE is 0, the default for an unassigned damage type; L_BUTTOBI and the later entries
		/// continue numbering from 5.
		/// </summary>
		NONE = 0,
		BUTTOBI,
		YOROMEKI,
		SLD_KOKE,
		SORIKAERI,
		// 180621アイキャッチ
		L_BUTTOBI,
		MISS_STEP_L,
		MISS_STEP_R,
		FP_MISS_STEP_L,
		FP_MISS_STEP_R,
	}

	/* **************************************** */
	/* ドックファイト                           */
	/* **************************************** */
	public enum PL_DOGFIGHT_STS { NONE, WIN, AREA, LOST }

	/* ************************************************************************** */
	/* ゴールキーパーボール取得時 種類 20160108_01                               */
	/* ************************************************************************** */
	private enum GK_AS_SAVE_TYPE {
		/// <summary>
		/// GK_AS_SAVE184 is 0 and GK_AS_SAVE252 is 1.
		/// </summary>
		GK_AS_SAVE184 = 0,	// 184トラピジャンプ類関係
		GK_AS_SAVE252,		// 252シュートジャンプ類関係
	}

	/* ************************************************************************** */
	/* スキルボイスの種類                                                         */
	/* ************************************************************************** */
	public enum SKILL_VOICE
	{
		vic_non = 0,					//無反応
		vic_dribble0000,				//一般ドリブル
		vic_defense0000,				//デフェンス
		vic_defense0001,	
		vic_name0000,
		
	}

	/* ********************************************************************** */
	/* リコイルデータ用 プレイの種類                                          */
	/* ********************************************************************** */
	private enum PL_EX_SKILL_TYPE
	{
		NONE = 0,
		POST_PLAY,				//181020 通常ポストプレイ
		EXQUISITE_POSITION,		//絶妙ポジショニング
		SUSHI_BOMBER,			//鮨ボンバー FW用（JEMアプローチ時発動）
		EXQUISITE_SLD_SHOOT,	//カミソリシュート
		YAMAGUCHI_INTERCEPT_GRN,	//インターセプター（グランダー限定）
		YAMAGUCHI_INTERCEPT_FLY,	//インターセプター（フライ限定）
		ONETWO_PASS_RCV,			//ワンツーパス
		STRIKER_SHOOT,				//ストライカー（シュート）
		SHUNSOKU_SHOOT,				//シュートの速さ
		NUKEMENONAI_SHOOT,			//抜き目のないシュート
		KAKEAGARU_SHOOT,				//駆け上がるシュート
	}

	// アクションスキル168の切り返し方向
	public enum ACT_SKILL_168_REV_DIR
	{
		FRONT = 0,
		RIGHT,
		LEFT,
	}

	// 160428_3 アクションスキルのタイプ
	public enum ACT_SKILL_TYPE {
		NONE = 0,
		/// <summary>
		/// Each value is a distinct power of two, so types combine as bit flags: SHOOT | PASS is 3,
		/// and FK | CK | PK is 896. With no Flags attribute, ToString prints a combined value as a
		/// number.
		/// </summary>
		SHOOT = 1,
		PASS = 2,
		V_SHOOT = 4,
		V_PASS = 8,
		DRIBBLE = 16,
		TACKLE = 32,
		INTERCEPT = 64,
		FK = 128,
		CK = 256,
		PK = 512,
		THROW_IN = 1024,
		GK_KICK = 2048,
		GK_THROW = 4096,
		/// <summary>
		/// EX_AUTO is 8192, the next free bit after GK_THROW.
		/// </summary>
		EX_AUTO = 8192,	// 160711 フォーメーションファイル
	}

	// スキル発動チェックを飛ばすタイプ
	public enum SKIP_SKILL_ON_CHECK_TYPE
	{
		NONE = -1,
		/// <summary>
		/// FK, PK and OFF all equal 0, so they cannot be told apart; only NONE, at -1, differs.
		/// </summary>
		FK = 0,
		PK = 0,
		OFF = 0,	// セットプレー条件の確認をしない
	}

	// AIコマンド
	public enum AI_CMD
	{
		/// <summary>
		/// NONE is -1, PLCMD is 0 and the rest count up, ending with GRD_CROSS at 23. These numbers
		/// differ from PtsAct (SHOOT is 1 there and 3 here), so converting between the two enums
		/// needs a mapping rather than a cast.
		/// </summary>
		NONE = -1,
		PLCMD = 0,
		DRRIBLE,
		PASS,
		SHOOT,
		KEEP_FORM,
		TR_BALL,
		ROB_BALL,
		GK_ROB_BALL,
		GK_KICK,
		GOAL_ACT_WIN,
		GOAL_ACT_LOSE,
		GK_GUARD,
		GK_CATCH,
		DEFENCE_RUN,
		OFFENCE_RUN,
		TIME_WAIT,
		WAIT_IN_GAME,
		GK_PK_JUMP,
		FORM_RUN_OFF,
		FORM_RUN_DEF,
		FORM_GK,
		TRN_ROB_BALL,
		TRN_DEFRUN,
		GRD_CROSS,
	}

	// ポジションのカテゴリ
	public enum CATEGORY
	{
		GK = 0,
		LB,
		CB,
		RB,
		LWB,
		DMF,
		RWB,
		LMF,
		OMF,
		RMF,
		LW,
		CF,
		RW,
		/// <summary>
		/// MAX is 13, the count of positions listed before it, usable as an array size or loop
		/// bound.
		/// </summary>
		MAX,
	}

	// ボールエフェクトの種類
	public enum BALL_EFF
	{
		/// <summary>
		/// NONE_EF is 0, which is the value an unassigned BALL_EFF field holds.
		/// </summary>
		NONE_EF = 0,
		BLUE_LINE_EF,
		ORANGE_LINE_EF,
		GREEN_LINE_EF,
		AQBLUE_LINE_EF,
		RED_LINE_EF,
		OLBGREEN_EF,
		GRN_SHOOT_EF,
		FLY_SHOOT_EF,
		DGRN_SHOOT_EF,
		DFLY_SHOOT_EF,
		AGRN_SHOOT_EF,
		AFLY_SHOOT_EF,
		SCORER_SHOOT_EF,
		A4GRN_PASS_EF,
		A4FLY_PASS_EF,
		A4_SHOOT_EF,
		AGRN_PASS_EF,
		AFLY_PASS_EF,
		A4TAP_SHOOT_EF,
		ATAP_SHOOT_EF,
		A4TAP_PASS_EF,
		ATAP_PASS_EF,
		BEAM_SHOOT_EF,
		VOLLEY_SHOOT_EF,
	}

	// キックの種類
	private enum KICK_RC
	{
		/// <summary>
		/// NO_KICK is 0, the default for this type.
		/// </summary>
		NO_KICK = 0,
		NML_PASS,
		TAP_GRN_PASS,
		CENTER_PASS,
		AS_PASS,
		AS_CPASS,
		NML_SHOOT,
		HEAD_SHOOT,
		VOLLEY_SHOOT,
		AS_NAME,
		AS_SHOOT,
	}

	// GKのパントマイムジャンプのタイプ
	private enum GK_JMP_TYPE {
		/// <summary>
		/// GK_JUMP_NONE is 0, so the default means no jump.
		/// </summary>
		GK_JUMP_NONE = 0,	// ジャンプ無し
		GK_JUMP_UP,			// ジャンプ上
		GK_JUMP_LEFT,		// ジャンプ左
		GK_JUMP_RIGHT,		// ジャンプ右
	}

	// キックAI状態を送るタイプ 150711
	public enum KICK_AI_SP_TYPE
	{
		/// <summary>
		/// NONE is 0 and matches an unset KickParamData.atrbAISp.
		/// </summary>
		NONE = 0,
		ROLLPK,	// ローリングPK
	}

	// キックフェイズのタイプ
	public enum KICK_PHASE_TYPE
	{
		/// <summary>
		/// NORMAL is 0, the default for an unassigned kick phase.
		/// </summary>
		NORMAL = 0,	// 通常のキック
		REVERSAL,	// 切り返し
		STEP_IN,	// ステップイン
		HEEL_LIFT,	// ヒールリフト
		KICK_FEINT,	// 上げるキックフェイント
		TRAP_VOLLEY,//トラップボレー
		REVERSAL_VOLLEY,	// 切り返し
		SLD_SHOOT,	// スライディングシュート
		ONETWO_PASS_SND,	// ワンツーパスの一度目のパス
		DRIBBLE_SHOOT,		//ドリブル中シュート
	}

	// シュートタイプ
	private enum SHOT_TYPE
	{
		LAND_POS = 0,	// 落下位置指定
		DIR_PARAMS,		// 角度、力指定
	}

	// セットキックタイプ
	public enum SET_KICK_TYPE
	{
		NONE = 0,
		THROW,		// ユーティリティー
		PENALTY,	// ペナルティーキック
		FREE,		// フリーキック
		CORNER,		// コーナー
		GOAL,		// ゴールキック
		KICKOFF,		// キックオフ
		/// <summary>
		/// SET_KICK_NONE aliases NONE, so both are 0 and match an unset KickParamData.setplayType.
		/// </summary>
		SET_KICK_NONE = NONE,
	}
	/// <summary>
	/// GP_NONE is 0, with GP_XZ at 1 and GP_XYZ at 2.
	/// </summary>
	private enum GET_POST_DIV
	{
		GP_NONE = 0,
		GP_XZ,
		GP_XYZ,
	}

	// 移動ランの種類
	public enum MVRUN_DTYPE
	{
		/// <summary>
		/// NORMAL is 0, the default run data type.
		/// </summary>
		NORMAL = 0,		/* (予約)通常移動ラン */
		TRACE_BALL,		/* ボールを追いかける移動ラン */
		INST_BALL,		/* ボールのトレースがボールアキュアリティーなど関係なく、いったん停止されても、トラップを予測して動く。 */
		OPP_GOAL,		/* (予約)相手ゴールのトレース移動ラン */
	}
	// 移動ランのアクションタイプ
	public enum MVRUN_ATYPE
	{
		NORMAL = 0,			/* (予約)通常移動ラン */
		KEEPER,				/* GK */
		BACKSTEP,			/* コーナー通常 */
	}
	// ランのターゲットタイプ
	public enum RUN_TYPE
	{
		/// <summary>
		/// TARGET_POS is 0, the default run target type.
		/// </summary>
		TARGET_POS = 0,		/* 通常ターゲット位置 */
		BALL_POS,			/* ボール位置 （トレースの濃い目、パスを受け取れそうなアウトオブタッチでも狙うようにランする。）*/
		BASE_POS,			/* CBの通常位置（ポジション別処理を入れるときの対象） */
		BALL_REAL_POS,		/* ボールが飛んでいるときは、そちらの着弾位置（全然別方向から飛んでいる場合も、それを狙う。） */
		BALL_REAL_POS2,		/* ボールが飛んでいるときは、そちらの着弾位置（全然別方向から飛んでいる場合も、それを狙う。） */
		BALL_OFST_POS,		/* ボールの位置（移動速度/*DEF_RUN_BALL_OFST_RATE）の位置(BALL_POSよりゆっくりボールに近づいてくる) */
		BALL_TRANSFORM_POS,	/* ボールの位置-1（ターゲットがBASE座標、やや外向きの移動ランになる） */
	}
}
