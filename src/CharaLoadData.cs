/*
 * Holds the parameters needed to load a character; nothing is loaded here. The base class carries
 * the character kind, the animation control mode, a loaded flag and optional override animation
 * names. Each subclass adds the fields for one kind of character, and its constructors set chrType
 * to match. Code that receives a CharaLoadData can therefore branch on chrType and cast to the
 * subclass. The goalkeeper class reuses the player fields and differs only in its type and in
 * which person fields it reads.
 */
using UnityEngine;
using Soccer.Common;

/// <summary>
/// キャラクターの読み込み用データ
/// </summary>
public class CharaLoadData {

	/// <summary>
	/// キャラクターのタイプ
	/// </summary>
	public enum CharaType{
		/// <summary>
		/// Player is the first member and so has the value 0, which chrType keeps when no
		/// constructor sets it, as with the parameterless player constructor.
		/// </summary>
		Player,			// 選手
		GK,				// GK
		Referee,		// 審判
		Coach,			// 監督
		Mascot,			// マスコット
		CheerLeader,	// チアリーダー
	}

	/// <summary>
	/// アニメーションの制御タイプ
	/// </summary>
	public enum CharaAnimType{
		/// <summary>
		/// InGame is 0, and TYPE_PL below is an alias for it, so default(CharaAnimType) equals
		/// both.
		/// </summary>
		InGame,		// 試合中
		Town,		// 街
		Cheer,		// 応援
		Coach,		// 監督
		Referee,	// 審判
		Mascot,		// マスコット
		InGameOpening,	// 試合中 オープニング
		InGameResult,	// 試合中 リザルト
		CheerHalfTime, // フェイス切替
		League,		// LM
		Story,		// Story
		GachaTop,	// GachaTop
		/// <summary>
		/// The last three entries add no new values: Opening equals InGameOpening, HalfTime equals
		/// CheerHalfTime and TYPE_PL equals InGame. Comparisons treat each pair as the same, and a
		/// switch cannot list an alias and its original as separate cases.
		/// </summary>
		Opening = InGameOpening,	// 試合中 オープニング
		HalfTime = CheerHalfTime,	// ハーフタイム
		TYPE_PL = InGame,	// 選手
	};
	
	public CharaType chrType;
	public CharaAnimType animCtrlType;
	/// <summary>
	/// No constructor here sets this, so it starts false.
	/// </summary>
	public bool isLoaded;
	/// <summary>
	/// These three fields are null unless passed in; the goalkeeper constructor that takes a person
	/// accepts none of them, so they stay null there.
	/// </summary>
	public string[] animOverrideNames;
	public string goalAnimOverrideName;
	public string enemyGoalAnimOverrideName;
}


/// <summary>
/// プレイヤーの読み込みデータ
/// </summary>
public class CharaLoadDataPlayer : CharaLoadData {

	/// <summary>
	///  ユニフォームのタイプ
	/// </summary>
	public enum ModelType{
		/// <summary>
		/// Members start at 1, so an unset modelType, as after the parameterless constructor, is 0
		/// and matches no named member.
		/// </summary>
		Inner = 1,		// インナー
		Short = 2,		// 半袖
		Long = 3,			// 長袖
		Medium = 4,		// 中襟
	}

	public ModelType modelType;
	public int modelId;
	public int uniformId;
	public string gloveName;
	public string spikeName;
	public int numNo;
	public int markNo;
	public bool hqModel;
	public int headId;

	/// <summary>
	/// Leaves every field at its default, so chrType is Player, modelType is 0 and the strings are
	/// null.
	/// </summary>
	public CharaLoadDataPlayer(){}

	/// <summary>
	/// インジェクション
	/// </summary>
	public CharaLoadDataPlayer(CharaLoadDataPlayer.ModelType mdlType, int modelId, int uniformId, string gloveName, string spikeName, int numNo, int markNo, bool hqModel = false, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.InGame, string[] animOverride = null, string goalAnimOverride = null, string enemyGoalAnimOverride = null, int headId = 0)
	{
		this.modelType = mdlType;
		this.modelId = modelId;
		this.uniformId = uniformId;
		this.gloveName = gloveName;
		this.spikeName = spikeName;
		this.numNo = numNo;
		this.markNo = markNo;
		this.hqModel = hqModel;
		this.headId = headId;
		this.animCtrlType = animCtrlType;
		this.chrType = CharaLoadData.CharaType.Player;
		this.animOverrideNames = animOverride;
		this.goalAnimOverrideName = goalAnimOverride;
		this.enemyGoalAnimOverrideName = enemyGoalAnimOverride;
	}

	/// <summary>
	/// Reads the field-player variants of the person data (ModelTypeFP, UniformIdFP) together with
	/// the fixed glove and spike names. headId is not taken from the person and is set to 0.
	/// </summary>
	public CharaLoadDataPlayer(Soccer.Common.PersonCustomModel.Param person, int markNo, bool hqModel = false, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.InGame, string[] animOverride = null, string goalAnimOverride = null, string enemyGoalAnimOverride = null)
	{
		modelType = person.ModelTypeFP;
		modelId = person.ModelId;
		uniformId = person.UniformIdFP;
		gloveName = person.GloveNameFix;
		spikeName = person.SpikeNameFix;
		numNo = person.UniformNumber;
		this.markNo = markNo;
		this.hqModel = hqModel;
		headId = 0;
		this.animCtrlType = animCtrlType;
		this.chrType = CharaLoadData.CharaType.Player;
		this.animOverrideNames = animOverride;
		this.goalAnimOverrideName = goalAnimOverride;
		this.enemyGoalAnimOverrideName = enemyGoalAnimOverride;
	}
}

/// <summary>
/// ゴールキーパーの読み込みデータ
/// </summary>
public class CharaLoadDataGK : CharaLoadDataPlayer{
	/// <summary>
	/// The base player constructor runs first and sets chrType to Player; the body then overwrites
	/// it with GK, so that assignment must stay after the base call.
	/// </summary>
	public CharaLoadDataGK(CharaLoadDataPlayer.ModelType modelType, int playerId, int uniNo, string gloveName, string spikeName, int numNo, int markNo, bool hqModel = false, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.InGame, string[] animOverride = null, string goalAnimOverride = null, string enemyGoalAnimOverride = null, int headId = 0) :
		base(modelType, playerId, uniNo, gloveName, spikeName, numNo, markNo, hqModel, animCtrlType, animOverride, goalAnimOverride, enemyGoalAnimOverride, headId)
	{
		this.chrType = CharaLoadData.CharaType.GK;
	}
	/// <summary>
	/// Implicitly runs the parameterless player constructor first. It then reads the goalkeeper
	/// variants of the person data (ModelTypeGK, UniformIdGK) and sets chrType to GK.
	/// </summary>
	public CharaLoadDataGK(Soccer.Common.PersonCustomModel.Param person, int markNo, bool hqModel = false, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.InGame)
	{
		chrType = CharaLoadData.CharaType.GK;
		modelType = person.ModelTypeGK;
		modelId = person.ModelId;
		uniformId = person.UniformIdGK;
		gloveName = person.GloveNameFix;
		spikeName = person.SpikeNameFix;
		numNo = person.UniformNumber;
		this.markNo = markNo;
		this.hqModel = hqModel;
		this.animCtrlType = animCtrlType;
		headId = 0;
	}
}

/// <summary>
/// 監督の読み込みデータ
/// </summary>
public class CharaLoadDataCoach : CharaLoadData {
	
	/// <summary>
	/// 体のタイプ
	/// </summary>
	public enum BodyType{
		/// <summary>
		/// Members start at 1, so a bodyType of 0 matches no named member.
		/// </summary>
		Shirt = 1, // シャツ
		Suit = 2, // スーツ
		Tie = 3, // ネクタイ
		jersey = 4, // jersey(インゲーム)
	}
	public BodyType bodyType;
	public int headNo;		// 頭番号
	public int bodyTexId;	// 身体テクスチャ番号

	/// <summary>
	/// インジェクション
	/// </summary>
	public CharaLoadDataCoach(CharaLoadDataCoach.BodyType bodyType, int headNo, int bodyTexId = 0, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.Coach)
	{
		this.bodyType = bodyType;
		this.headNo = headNo;
		this.bodyTexId = bodyTexId;
		this.animCtrlType = animCtrlType;
		this.chrType = CharaLoadData.CharaType.Coach;
	}
}

/// <summary>
/// 審判の読み込みデータ
/// </summary>
public class CharaLoadDataReferee : CharaLoadData{
	public enum BodyType{
		Short = 1, // 半袖
		Long = 2, // 長袖
	}
	public enum ColorType{
		Green = 1, // 緑
		Yellow = 2, // 黄
		Red = 3,		// 赤
		Navy = 4,		// 紺
	}

	public BodyType bodyType;
	public int headNo;		// 頭番号
	/// <summary>
	/// Both constructors store the colour here as a plain int; the ColorType overload stores the
	/// enum's number, for example Red gives 3.
	/// </summary>
	public int colorType;	// カラータイプ

	/// <summary>
	/// インジェクション
	/// </summary>
	public CharaLoadDataReferee(CharaLoadDataReferee.BodyType bodyType, int headNo, int colorType, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.Referee)
	{
		this.bodyType = bodyType;
		this.headNo = headNo;
		this.colorType = colorType;
		this.animCtrlType = animCtrlType;
		this.chrType = CharaLoadData.CharaType.Referee;
	}

	/// <summary>
	/// Works like the int constructor but casts the enum to int. An int argument binds to the other
	/// overload, because int values do not convert implicitly to ColorType.
	/// </summary>
	public CharaLoadDataReferee(CharaLoadDataReferee.BodyType bodyType, int headNo, CharaLoadDataReferee.ColorType colorType, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.Referee)
	{
		this.bodyType = bodyType;
		this.headNo = headNo;
		this.colorType = (int)colorType;
		this.animCtrlType = animCtrlType;
		this.chrType = CharaLoadData.CharaType.Referee;
	}

}

/// <summary>
/// マスコットの読み込みデータ
/// </summary>
public class ChrLdDataMas : CharaLoadData{
	public int bodyNo;

	/// <summary>
	/// インジェクション
	/// </summary>
	public ChrLdDataMas(int bodyNo, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.Mascot){
		this.bodyNo = bodyNo;
		this.animCtrlType = animCtrlType;
		this.chrType = CharaLoadData.CharaType.Mascot;
	}
}

/// <summary>
/// チアリーダーの読み込みデータ
/// </summary>
public class CharaLoadDataCheerLeader : CharaLoadData{
	public int teamNo;
	public int cheerNo;
	public int unifomShapeNo;

	/// <summary>
	/// チアリーダーの読み込みデータ 
	/// </summary>
	/// <param name='teamNo'>
	/// チームID
	/// </param>
	/// <param name='cheerNo'>
	/// 応援ID
	/// </param>
	/// <param name='uniformShapeNo'>
	/// ユニフォーム形状ID
	/// </param>
	public CharaLoadDataCheerLeader(int teamNo = 1, int cheerNo = 1, int uniformShapeNo = 1, CharaLoadData.CharaAnimType animCtrlType = CharaLoadData.CharaAnimType.Cheer){
		// Every argument has a default, so new CharaLoadDataCheerLeader() gives team 1, cheer 1,
		// shape 1 and Cheer animation control. The shape number is stored in unifomShapeNo.
		this.chrType = CharaLoadData.CharaType.CheerLeader;
		this.teamNo = teamNo;
		this.cheerNo = cheerNo;
		this.unifomShapeNo = uniformShapeNo;
		this.animCtrlType = animCtrlType;
	}
}
