/*
 * Holds one user's leader card as a serializable Param: user and card ids, a run of int ability
 * values for shooting, passing, tackling, ball handling, speed, stamina and goalkeeping, six
 * passive skill ids, per-category skill-up counts and a limit break count. A map pairs every long
 * column name with its short Param field. Where two column names shorten to the same letters, the
 * later one carries a numeric suffix, so the field names stay unique. Properties are bare
 * pass-throughs with no range checks.
 */
using System.Collections.Generic;
namespace Soccer.Common
{
	public abstract class UserLeaderCardModelAbstract : BaseModel 
	{
		/// <summary>
		/// result starts as null; no member of this class assigns it, so code reading it has to
		/// allow for null.
		/// </summary>
		public Param result;
		
		/// <summary>
		/// Protected, so only derived classes can call it; the class is abstract and cannot be
		/// created directly anyway.
		/// </summary>
		protected UserLeaderCardModelAbstract(){}
		
		public override Dictionary<string,string> GetColumnNameConverterDictionary()
		{
			// Built anew on each call with one entry per Param field; Add throws on a repeated
			// key, but nothing stops two keys from sharing a value, so a new column needs a short
			// name no other entry uses.
			Dictionary<string,string> dict = new Dictionary<string, string>();
			dict.Add("userId","ui");
			dict.Add("userCardId","uci");
			dict.Add("cardId","ci");
			// The shoot entries take sp, sb and sa, so later speed and stamina entries that
			// shorten to the same letters carry suffixes.
			dict.Add("shootPower","sp");
			dict.Add("shootBlur","sb");
			dict.Add("shootVolleyBlur","svb");
			dict.Add("shootHeadPower","shp");
			dict.Add("shootHeadBlur","shb");
			// shootAbility takes sa; staminaAdd further down would shorten the same way, so it
			// gets sa2.
			dict.Add("shootAbility","sa");
			dict.Add("shootRange","sr");
			dict.Add("dribbleMaxSpeed","dms");
			dict.Add("tacklePower","tp");
			dict.Add("tackleFreezeTime","tft");
			dict.Add("tackleFoulRate","tfr");
			// passCutPower takes pcp; powerChargePower shortens the same way and becomes pcp0.
			dict.Add("passCutPower","pcp");
			dict.Add("passCutRange","pcr");
			dict.Add("passPower","pp");
			dict.Add("passBlur","pb");
			dict.Add("passBlurRange","pbr");
			dict.Add("passVolleyBlur","pvb");
			dict.Add("passHeadBlur","phb");
			dict.Add("ballTrapFailRate","btfr");
			dict.Add("ballTrapResponse","btr");
			dict.Add("ballKeepPower","bkp");
			// pcp0, not pcp, since pcp already names the PassCutPower field; the two stats need
			// distinct Param fields to be held at once.
			dict.Add("powerChargePower","pcp0");
			dict.Add("powerDogFightPower","pdfp");
			dict.Add("powerThrowIn","pti");
			// speedMax takes sm; staminaMax shortens the same way and becomes sm1.
			dict.Add("speedMax","sm");
			dict.Add("speedRunResponse","srr");
			dict.Add("speedBallChaseRate","sbcr");
			// sm1 keeps staminaMax apart from speedMax, which owns sm.
			dict.Add("staminaMax","sm1");
			dict.Add("staminaSub","ss");
			// sa2 keeps staminaAdd apart from shootAbility, which owns sa.
			dict.Add("staminaAdd","sa2");
			dict.Add("gkFlyOutMaxSpeed","gfoms");
			dict.Add("gkFlyOutRange","gfor");
			dict.Add("gkResponseMaxSpeed","grms");
			dict.Add("gkResponse","gr");
			dict.Add("gkResponseFreezeTime","grft");
			dict.Add("gkCatchRange","gcr");
			dict.Add("gkCatchPower","gcp");
			dict.Add("gkHighPower","ghp");
			dict.Add("gkHighResponse","ghr");
			dict.Add("gkPowerThrow","gpt");
			// Only the first passive skill gets the bare psi; the other five run psi3 to psi7, so
			// from the second on the field number is one above the skill number, e.g.
			// passiveSkillId4 maps to psi5.
			dict.Add("passiveSkillId1","psi");
			dict.Add("passiveSkillId2","psi3");
			dict.Add("passiveSkillId3","psi4");
			dict.Add("passiveSkillId4","psi5");
			dict.Add("passiveSkillId5","psi6");
			dict.Add("passiveSkillId6","psi7");
			dict.Add("skillUpCountOffense","suco");
			dict.Add("skillUpCountDefense","sucd");
			dict.Add("skillUpCountTechnique","suct");
			dict.Add("skillUpCountPower","sucp");
			// skillUpCountSpeed takes sucs; skillUpCountStamina shortens the same way and becomes
			// sucs8.
			dict.Add("skillUpCountSpeed","sucs");
			dict.Add("skillUpCountStamina","sucs8");
			dict.Add("skillUpCountActionSkill","sucas");
			dict.Add("limitBreakCount","lbc");
			
			return dict;
		}
		
		/// <summary>
		/// The Serializable attribute applies to Param only; the outer model class is not marked
		/// with it.
		/// </summary>
		[System.Serializable]
		public class Param : BaseParam 
		{
			///<summary>
			/// ユーザID
			///</summary>
			public int ui;   // UserId
			///<summary>
			/// ユーザカードID
			///</summary>
			public long uci;   // UserCardId
			///<summary>
			/// カードID マスターデータID
			///</summary>
			public int ci;   // CardId
			///<summary>
			/// シュートパワー
			///</summary>
			public int sp;   // ShootPower
			///<summary>
			/// シュートブレ
			///</summary>
			public int sb;   // ShootBlur
			///<summary>
			/// ボレーシュートブレ
			///</summary>
			public int svb;   // ShootVolleyBlur
			///<summary>
			/// ヘディングシュートのパワー
			///</summary>
			public int shp;   // ShootHeadPower
			///<summary>
			/// ヘディングシュートのブレ
			///</summary>
			public int shb;   // ShootHeadBlur
			///<summary>
			/// シュート能力値
			///</summary>
			public int sa;   // ShootAbility
			///<summary>
			/// シュートレンジ
			///</summary>
			public int sr;   // ShootRange
			///<summary>
			/// ドリブル最大速度
			///</summary>
			public int dms;   // DribbleMaxSpeed
			///<summary>
			/// タックルの強さ
			///</summary>
			public int tp;   // TacklePower
			///<summary>
			/// タックル後の硬直時間
			///</summary>
			public int tft;   // TackleFreezeTime
			///<summary>
			/// ファール率
			///</summary>
			public int tfr;   // TackleFoulRate
			///<summary>
			/// パスカットパワー
			///</summary>
			public int pcp;   // PassCutPower
			///<summary>
			/// パスカットレンジ
			///</summary>
			public int pcr;   // PassCutRange
			///<summary>
			/// パスパワー
			///</summary>
			public int pp;   // PassPower
			///<summary>
			/// パスブレ
			///</summary>
			public int pb;   // PassBlur
			///<summary>
			/// パスブレ±範囲
			///</summary>
			public int pbr;   // PassBlurRange
			///<summary>
			/// ボレーパスブレ
			///</summary>
			public int pvb;   // PassVolleyBlur
			///<summary>
			/// ヘディングパスブレ
			///</summary>
			public int phb;   // PassHeadBlur
			///<summary>
			/// トラッピング失敗率
			///</summary>
			public int btfr;   // BallTrapFailRate
			///<summary>
			/// トラッピング反応速度
			///</summary>
			public int btr;   // BallTrapResponse
			///<summary>
			/// ボールキープ能力
			///</summary>
			public int bkp;   // BallKeepPower
			///<summary>
			/// パワーチャージ能力
			///</summary>
			public int pcp0;   // PowerChargePower
			///<summary>
			/// ドッグファイトパワー
			///</summary>
			public int pdfp;   // PowerDogFightPower
			///<summary>
			/// スローインパワー
			///</summary>
			public int pti;   // PowerThrowIn
			///<summary>
			/// 走力最大スピード
			///</summary>
			public int sm;   // SpeedMax
			///<summary>
			/// 走力反応速度
			///</summary>
			public int srr;   // SpeedRunResponse
			///<summary>
			/// ボール追いかけ率
			///</summary>
			public int sbcr;   // SpeedBallChaseRate
			///<summary>
			/// スタミナ
			///</summary>
			public int sm1;   // StaminaMax
			///<summary>
			/// スタミナ消費率
			///</summary>
			public int ss;   // StaminaSub
			///<summary>
			/// スタミナ回復率
			///</summary>
			public int sa2;   // StaminaAdd
			///<summary>
			/// GK飛び出し最大速度
			///</summary>
			public int gfoms;   // GkFlyOutMaxSpeed
			///<summary>
			/// GK飛び出しレンジ
			///</summary>
			public int gfor;   // GkFlyOutRange
			///<summary>
			/// GK通常反応最大速度
			///</summary>
			public int grms;   // GkResponseMaxSpeed
			///<summary>
			/// GK通常反応速度
			///</summary>
			public int gr;   // GkResponse
			///<summary>
			/// GK通常反応硬直フレーム
			///</summary>
			public int grft;   // GkResponseFreezeTime
			///<summary>
			/// GKキャッチ反応レンジ（DF距離
			///</summary>
			public int gcr;   // GkCatchRange
			///<summary>
			/// GKキャッチ能力
			///</summary>
			public int gcp;   // GkCatchPower
			///<summary>
			/// GK高速シュートパワー
			///</summary>
			public int ghp;   // GkHighPower
			///<summary>
			/// GK高速シュート反応確率
			///</summary>
			public int ghr;   // GkHighResponse
			///<summary>
			///GKスローイングパワー
			///</summary>
			public int gpt;   // GkPowerThrow
			///<summary>
			/// パッシブスキルID
			///</summary>
			public int psi;   // PassiveSkillId1
			///<summary>
			/// パッシブスキルID
			///</summary>
			public int psi3;   // PassiveSkillId2
			///<summary>
			/// パッシブスキルID
			///</summary>
			public int psi4;   // PassiveSkillId3
			///<summary>
			/// パッシブスキルID
			///</summary>
			public int psi5;   // PassiveSkillId4
			///<summary>
			/// パッシブスキルID
			///</summary>
			public int psi6;   // PassiveSkillId5
			///<summary>
			/// パッシブスキルID
			///</summary>
			public int psi7;   // PassiveSkillId6
			///<summary>
			/// スキルアップ回数（攻撃スキル）
			///</summary>
			public int suco;   // SkillUpCountOffense
			///<summary>
			/// スキルアップ回数（守備スキル）
			///</summary>
			public int sucd;   // SkillUpCountDefense
			///<summary>
			/// スキルアップ回数（技巧スキル）
			///</summary>
			public int suct;   // SkillUpCountTechnique
			///<summary>
			/// スキルアップ回数（力）
			///</summary>
			public int sucp;   // SkillUpCountPower
			///<summary>
			/// スキルアップ回数（速）
			///</summary>
			public int sucs;   // SkillUpCountSpeed
			///<summary>
			/// スキルアップ回数（持）
			///</summary>
			public int sucs8;   // SkillUpCountStamina
			///<summary>
			/// スキルアップ回数（アクション）
			///</summary>
			public int sucas;   // SkillUpCountActionSkill
			///<summary>
			/// 限界突破回数
			///</summary>
			public int lbc;   // LimitBreakCount
			
			/// <summary>
			/// UserId reads ui, the same field name every user model in this namespace uses for the
			/// user id.
			/// </summary>
			public int UserId
			{
				get
				{
				    return this.ui;
				}
				set
				{
				    this.ui = value;
				}
			}

			/// <summary>
			/// UserCardId is the one long among the ids, so it can exceed the int range; CardId
			/// beside it is an int.
			/// </summary>
			public long UserCardId
			{
				get
				{
				    return this.uci;
				}
				set
				{
				    this.uci = value;
				}
			}

			/// <summary>
			/// An int widens to long implicitly but a long needs a cast, so assigning CardId's
			/// value to UserCardId compiles while the reverse does not.
			/// </summary>
			public int CardId
			{
				get
				{
				    return this.ci;
				}
				set
				{
				    this.ci = value;
				}
			}

			/// <summary>
			/// Each ability property from here to GkPowerThrow reads or writes its int field
			/// unchanged; there is no clamping or range check, so negative values are stored as
			/// given.
			/// </summary>
			public int ShootPower
			{
				get
				{
				    return this.sp;
				}
				set
				{
				    this.sp = value;
				}
			}

			public int ShootBlur
			{
				get
				{
				    return this.sb;
				}
				set
				{
				    this.sb = value;
				}
			}

			public int ShootVolleyBlur
			{
				get
				{
				    return this.svb;
				}
				set
				{
				    this.svb = value;
				}
			}

			public int ShootHeadPower
			{
				get
				{
				    return this.shp;
				}
				set
				{
				    this.shp = value;
				}
			}

			public int ShootHeadBlur
			{
				get
				{
				    return this.shb;
				}
				set
				{
				    this.shb = value;
				}
			}

			public int ShootAbility
			{
				get
				{
				    return this.sa;
				}
				set
				{
				    this.sa = value;
				}
			}

			public int ShootRange
			{
				get
				{
				    return this.sr;
				}
				set
				{
				    this.sr = value;
				}
			}

			public int DribbleMaxSpeed
			{
				get
				{
				    return this.dms;
				}
				set
				{
				    this.dms = value;
				}
			}

			public int TacklePower
			{
				get
				{
				    return this.tp;
				}
				set
				{
				    this.tp = value;
				}
			}

			/// <summary>
			/// TackleFreezeTime is a plain int; nothing here converts it to a time span.
			/// </summary>
			public int TackleFreezeTime
			{
				get
				{
				    return this.tft;
				}
				set
				{
				    this.tft = value;
				}
			}

			/// <summary>
			/// TackleFoulRate, like the other rate properties, is an int with no range check.
			/// </summary>
			public int TackleFoulRate
			{
				get
				{
				    return this.tfr;
				}
				set
				{
				    this.tfr = value;
				}
			}

			public int PassCutPower
			{
				get
				{
				    return this.pcp;
				}
				set
				{
				    this.pcp = value;
				}
			}

			public int PassCutRange
			{
				get
				{
				    return this.pcr;
				}
				set
				{
				    this.pcr = value;
				}
			}

			public int PassPower
			{
				get
				{
				    return this.pp;
				}
				set
				{
				    this.pp = value;
				}
			}

			public int PassBlur
			{
				get
				{
				    return this.pb;
				}
				set
				{
				    this.pb = value;
				}
			}

			/// <summary>
			/// PassBlurRange is stored apart from PassBlur; the setters keep the two in no relation
			/// to each other.
			/// </summary>
			public int PassBlurRange
			{
				get
				{
				    return this.pbr;
				}
				set
				{
				    this.pbr = value;
				}
			}

			public int PassVolleyBlur
			{
				get
				{
				    return this.pvb;
				}
				set
				{
				    this.pvb = value;
				}
			}

			public int PassHeadBlur
			{
				get
				{
				    return this.phb;
				}
				set
				{
				    this.phb = value;
				}
			}

			/// <summary>
			/// BallTrapFailRate takes any int; nothing here limits it to a percentage range.
			/// </summary>
			public int BallTrapFailRate
			{
				get
				{
				    return this.btfr;
				}
				set
				{
				    this.btfr = value;
				}
			}

			public int BallTrapResponse
			{
				get
				{
				    return this.btr;
				}
				set
				{
				    this.btr = value;
				}
			}

			public int BallKeepPower
			{
				get
				{
				    return this.bkp;
				}
				set
				{
				    this.bkp = value;
				}
			}

			/// <summary>
			/// PowerChargePower reads pcp0, while PassCutPower above reads pcp, so editing the
			/// wrong field changes the other stat.
			/// </summary>
			public int PowerChargePower
			{
				get
				{
				    return this.pcp0;
				}
				set
				{
				    this.pcp0 = value;
				}
			}

			/// <summary>
			/// PowerDogFightPower reads pdfp, a short name no other column shares, so it needs no
			/// suffix.
			/// </summary>
			public int PowerDogFightPower
			{
				get
				{
				    return this.pdfp;
				}
				set
				{
				    this.pdfp = value;
				}
			}

			public int PowerThrowIn
			{
				get
				{
				    return this.pti;
				}
				set
				{
				    this.pti = value;
				}
			}

			/// <summary>
			/// SpeedMax reads sm, while StaminaMax below reads sm1; the two field names differ only
			/// by that suffix.
			/// </summary>
			public int SpeedMax
			{
				get
				{
				    return this.sm;
				}
				set
				{
				    this.sm = value;
				}
			}

			public int SpeedRunResponse
			{
				get
				{
				    return this.srr;
				}
				set
				{
				    this.srr = value;
				}
			}

			public int SpeedBallChaseRate
			{
				get
				{
				    return this.sbcr;
				}
				set
				{
				    this.sbcr = value;
				}
			}

			/// <summary>
			/// StaminaMax reads sm1, not sm, which SpeedMax owns.
			/// </summary>
			public int StaminaMax
			{
				get
				{
				    return this.sm1;
				}
				set
				{
				    this.sm1 = value;
				}
			}

			public int StaminaSub
			{
				get
				{
				    return this.ss;
				}
				set
				{
				    this.ss = value;
				}
			}

			/// <summary>
			/// StaminaAdd reads sa2, not sa, which ShootAbility owns.
			/// </summary>
			public int StaminaAdd
			{
				get
				{
				    return this.sa2;
				}
				set
				{
				    this.sa2 = value;
				}
			}

			/// <summary>
			/// The goalkeeper properties from here to GkPowerThrow all read fields starting with g;
			/// none share a name, so none needs a suffix.
			/// </summary>
			public int GkFlyOutMaxSpeed
			{
				get
				{
				    return this.gfoms;
				}
				set
				{
				    this.gfoms = value;
				}
			}

			public int GkFlyOutRange
			{
				get
				{
				    return this.gfor;
				}
				set
				{
				    this.gfor = value;
				}
			}

			public int GkResponseMaxSpeed
			{
				get
				{
				    return this.grms;
				}
				set
				{
				    this.grms = value;
				}
			}

			public int GkResponse
			{
				get
				{
				    return this.gr;
				}
				set
				{
				    this.gr = value;
				}
			}

			public int GkResponseFreezeTime
			{
				get
				{
				    return this.grft;
				}
				set
				{
				    this.grft = value;
				}
			}

			public int GkCatchRange
			{
				get
				{
				    return this.gcr;
				}
				set
				{
				    this.gcr = value;
				}
			}

			public int GkCatchPower
			{
				get
				{
				    return this.gcp;
				}
				set
				{
				    this.gcp = value;
				}
			}

			public int GkHighPower
			{
				get
				{
				    return this.ghp;
				}
				set
				{
				    this.ghp = value;
				}
			}

			public int GkHighResponse
			{
				get
				{
				    return this.ghr;
				}
				set
				{
				    this.ghr = value;
				}
			}

			public int GkPowerThrow
			{
				get
				{
				    return this.gpt;
				}
				set
				{
				    this.gpt = value;
				}
			}

			/// <summary>
			/// PassiveSkillId1 to PassiveSkillId6 read psi, psi3, psi4, psi5, psi6 and psi7 in
			/// turn; there is no psi1 or psi2 field.
			/// </summary>
			public int PassiveSkillId1
			{
				get
				{
				    return this.psi;
				}
				set
				{
				    this.psi = value;
				}
			}

			/// <summary>
			/// Reads psi3, not psi2; see the numbering note on PassiveSkillId1.
			/// </summary>
			public int PassiveSkillId2
			{
				get
				{
				    return this.psi3;
				}
				set
				{
				    this.psi3 = value;
				}
			}

			public int PassiveSkillId3
			{
				get
				{
				    return this.psi4;
				}
				set
				{
				    this.psi4 = value;
				}
			}

			public int PassiveSkillId4
			{
				get
				{
				    return this.psi5;
				}
				set
				{
				    this.psi5 = value;
				}
			}

			public int PassiveSkillId5
			{
				get
				{
				    return this.psi6;
				}
				set
				{
				    this.psi6 = value;
				}
			}

			/// <summary>
			/// PassiveSkillId6 reads psi7, the last of the passive skill fields.
			/// </summary>
			public int PassiveSkillId6
			{
				get
				{
				    return this.psi7;
				}
				set
				{
				    this.psi7 = value;
				}
			}

			/// <summary>
			/// The seven skill-up counters from here on are independent ints; the setters do not
			/// add to, cap or link them.
			/// </summary>
			public int SkillUpCountOffense
			{
				get
				{
				    return this.suco;
				}
				set
				{
				    this.suco = value;
				}
			}

			public int SkillUpCountDefense
			{
				get
				{
				    return this.sucd;
				}
				set
				{
				    this.sucd = value;
				}
			}

			public int SkillUpCountTechnique
			{
				get
				{
				    return this.suct;
				}
				set
				{
				    this.suct = value;
				}
			}

			public int SkillUpCountPower
			{
				get
				{
				    return this.sucp;
				}
				set
				{
				    this.sucp = value;
				}
			}

			public int SkillUpCountSpeed
			{
				get
				{
				    return this.sucs;
				}
				set
				{
				    this.sucs = value;
				}
			}

			/// <summary>
			/// SkillUpCountStamina reads sucs8, because sucs belongs to SkillUpCountSpeed above.
			/// </summary>
			public int SkillUpCountStamina
			{
				get
				{
				    return this.sucs8;
				}
				set
				{
				    this.sucs8 = value;
				}
			}

			public int SkillUpCountActionSkill
			{
				get
				{
				    return this.sucas;
				}
				set
				{
				    this.sucas = value;
				}
			}

			/// <summary>
			/// LimitBreakCount is the map's last entry and the Param's last field; a new column
			/// added after it needs a field, a property and a map entry.
			/// </summary>
			public int LimitBreakCount
			{
				get
				{
				    return this.lbc;
				}
				set
				{
				    this.lbc = value;
				}
			}
		}
	}
}
