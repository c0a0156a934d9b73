/*
 * Places a curved line and an arrow on the ground at a player's feet, both turned to a Y angle, to
 * show a kick direction. KicklineSetup binds the player, angle and curve size and places both
 * objects at once. Update then keeps them on that player each frame while one is bound, and
 * KickLineResetUp unbinds it.
 */
using UnityEngine;

public class KickLineScript : MonoBehaviour {

	private static readonly float Y_ADDER   = 0.075f;					// 線画像表示位置Ｙ値

	[SerializeField]
	private bool	isWeak;												// 弱シュートのときtrue

	private static readonly Vector3 RED_SIZE		= new Vector3(1.0f, 1.0f, 1.2f);	// 赤線用の大きさ
	private static readonly Vector3 BLUE_SIZE		= new Vector3(1.0f, 1.0f, 0.8f);	// 青線用の大きさ
	[SerializeField]
	private GameObject	Curve;											// カーブ線
	[SerializeField]
	private GameObject	Arrow;											// 矢印線
	private PlayerScript	PlScr;											// 追従するプレイヤースクリプト
	private float	AngY;													// 回転値
	private float	ScaZ;


	/// <summary>
	/// The weak or strong preset holds only until KicklineSetup runs with curveOff false, which
	/// replaces the curve scale.
	/// </summary>
	void Awake ()
	{
		if (isWeak) {
			Curve.transform.localScale = RED_SIZE;
		} else {
			Curve.transform.localScale = BLUE_SIZE;
		}

		AngY			= 0.0f;
	}
		
	void Update ()
	{
		// 回転の処理
		Quaternion qua = Quaternion.Euler( 0f, AngY, 0f );
		// The curve keeps turning to AngY even with no player bound; its position then stays
		// wherever it was last placed.
		Curve.transform.rotation = qua;
		// 追従するキャラが設定されていたら
		if( PlScr != null ) {
			// 自キャラの位置に追従する
			Curve.transform.position = new Vector3(
				PlScr.transform.position.x,
				Y_ADDER,
				PlScr.transform.position.z
			);

			Arrow.transform.rotation = qua;
			Arrow.transform.position = new Vector3(
				PlScr.transform.position.x,
				Y_ADDER,
				PlScr.transform.position.z
			);
		}

	}

	// キックラインセットアップ　（追従キャラ　回転y軸　斜設定）
	public void KicklineSetup( PlayerScript plScr, float angY, float scaY, float scaZ, bool curveOff )
	{
		// plScr's transform is read below in both branches, so it must not be null.
		PlScr = plScr;
		AngY  = angY;

		// 回転の処理
		Quaternion qua = Quaternion.Euler( 0f, AngY, 0f );
		if( ! curveOff ) {
			if( ! Curve.activeSelf ) {
				Curve.SetActive( true );
			}
			Curve.transform.rotation = qua;
			Curve.transform.position = new Vector3(
				PlScr.transform.position.x,
				Y_ADDER,
				PlScr.transform.position.z
			);
			// Example: a player scaled 1.5 wide, with scaY 1 and scaZ 2, gives a curve scale of
			// (1.5, 1, 2).
			Curve.transform.localScale = new Vector3(
				PlScr.transform.localScale.x,		// キャラの横サイズと同じにしておく
				scaY,
				scaZ					// 指定の斜サイズにする
			);
		} else {
			if( Curve.activeSelf ) {
				Curve.SetActive( false );
			}
		}

		Arrow.transform.rotation = qua;
		Arrow.transform.position = new Vector3(
			PlScr.transform.position.x,
			Y_ADDER,
			PlScr.transform.position.z
		);
		Arrow.transform.localScale = new Vector3(
			1.0f,
			1.0f,
			0.8f 
		);
	}

	// キックラインリセットアップ　（追従キャラ）
	public void KickLineResetUp(PlayerScript plScr = null)
	{
		// With an argument, the binding is dropped only if that same player is bound, so resetting
		// for one player leaves another player's line in place; with no argument it is always
		// dropped.
		if (plScr != null) {
			if (PlScr == plScr) {
				PlScr = null;
			}
		} else {
			PlScr = null;
		}

	}

}
