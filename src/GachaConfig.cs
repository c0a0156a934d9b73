/*
 * Holds gacha tuning values as a ScriptableObject asset. The shown scripts read gachaTopCharSpeed
 * for character walks, gachaTopCardSpeed for card slides, and the three gachaTopKira values for
 * the highlight sweep. Each Header string is a label shown in the Unity Inspector. The field
 * initializers only seed new asset instances, and the values saved in the asset take precedence at
 * runtime.
 */
using UnityEngine;

/// <summary>
/// ガチャコンフィグ
/// </summary>
public class GachaConfig : ScriptableObject
{

	[Header("TOP:全般調整")]
	
	//初回タッチで右回りする(サンプル)までの猶予時間
	[Header("TOP:初回タッチで右回りするまでの猶予時間")]
	public float gachaUIChrChangeTime = 10.0f ;
	
	//初期位置はサンプル顔部分（曖昧値)
	[Header("TOP:初回表示はサンプル顔部分から(°値)")]
	public float gachaUIChrAngleFirst = 240.0f ;
	
	//通常の強 準備中と待機中は同じ
	[Header("TOP:回転スピード通常")]
	public float gachaUIChrRotateSpeed = 15.0f ;
	
	
	
	//Atkボール変身時簡易システムシートへのステップアップ割合（1.0f:100%)
	[Header("DRAW:は射出ボール簡易システムから金色への変身確率　(0.0-1.0)　(0から1)")]
	public float gachaDrawSilverToGoldStepupRate = 0.3f ;
	
	//Atkボール変身時簡易システムシートへのステップアップ明滅時間
	[Header("DRAW:ボールら金変身時間 (秒)")]
	public float gachaDrawSilverToGoldStepupTime = 3.0f ;
	
	//Plz以外の初回出現演出時のみ、ResultUI起動時にかぶせのキャラ(Gk以外)とフェードウェイトを設定可能
	//現行Actが無くなり簡易射出専用
	[Header("DRAW:WR-02フェードイン・フェードアウトウェイト時間 Gk以外のかぶせ(デフォルト0.5f)(秒)")]
	public float[] gachaDrawWaitTimeArray = new float[]{0.5f ,0.2f ,1.0f ,1.0f ,1.0f};
	
	//Gkかぶせと残り時間
	[Header("DRAW:TankFake-01フェードイン・フェードアウトウェイト時間 Gkかぶせ（デフォルト2.6f）(秒)")]
	public float gachaDrawKaburiWaitTime = 0.5f ;
	
	
	//初回4人以上高レアキャラ射出スキップ可能になるまでのウェイト時間
	[Header("DRAW:初回装備入手と表示スキップ可能になるまで(0-5)(秒)")]
	public float gachaDrawFirstChrSkipWait = 0.5f ;
	
	//初回に限り、安心最終オンか？ bool配列
	[Header("DRAW:初回射出シュートスキップ可能にするか? (安心はfalse)")]
	public bool[] gachaDrawNewChrSkipArray = new bool[]{true ,true ,false ,false};
	
	//初回4人以上高レアキャラ射出スキップ時の両開き終了とチテイ出現タイミング待機ウエイト時間
	[Header("DRAW:初回動画演出スキップ後正体射影まで(最大5秒)")]
	public float gachaDrawFirstDemoSkipWait = 0.5f ;
	
	
	[Header("DRAW:レアボールタッチで自動射出FADE-MAIN(Button) 初回ガチャ2レベル基準ぶれOK超レアボールは要らない")]
	public bool gachaDrawNoAutoSkipRare4 = true ;
	
	
	
	[Header("TOP:回り世界の光筋太さ")]
	public float gachaTopKiraThin = 0.05f; //Shaderの明度調整

	[Header("TOP:回り世界の光筋移動時間")]
	public float gachaTopKiraInterval = 4.0f; //キラが光ってまた回り出すまでのインターバル

	[Header("TOP:光筋スライド速さ")]
	public float gachaTopKiraSpeed = 3.0f; //キラが光る速度

	[Header("TOP:立ち絵移動スピード")]
	public float gachaTopCharSpeed = 12f; //ちびが出てくる速度
	
	[Header("TOP:カード移動スピード")]
	public float gachaTopCardSpeed = 12f; //カードが飛んでくる速度
	
	[Header("TOP:デカールをキラに進行方向に制限回転させる")]

	public float gachaAdjst0 = 1.0f;
	[Header("TOP:デカールを進行方向反対向きに制限回転させる")]
	public float gachaAdjst1 = 1.0f;
	[Header("TOP:世界モデルのロゴarea反対点まで移動(不要)")]
	public float gachaAdjst2 = 1.0f;
	[Header("TOP:世界モデルのサイドバナー表面")]
	public float gachaAdjst3 = 1.0f;
	[Header("TOP:シェファリング速度(前後割合)")]
	public float gachaAdjst4 = 1.0f;
	[Header("TOP:無視")]
	public float gachaAdjst5 = 1.0f;
	
	
	
}
