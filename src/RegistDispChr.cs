/*
 * Shows one loaded character model through its own off-screen camera. AddModel takes over the
 * model, puts it on layer 11, turns it, places it at this object and attaches TeamChrAnim. The
 * M_Camera property builds a child camera on first access; that camera draws only layer 11 into a
 * temporary 512x512 RenderTexture. DeleteCharacter frees what AddModel set up, and Close also
 * frees the camera's texture and destroys this object.
 */
using UnityEngine;

public class RegistDispChr : MonoBehaviour {
	Camera mCam;
	GameObject mChr;
	TeamChrAnim mAnim;


	//モデルを入れる。
	public void AddModel( GameObject character , bool is_gk , float angle_bias)
	{
		//すでに追加してたら消去 &&、Nullだったら無視
		if (mChr != null) {
			// Adding a model first destroys any previous one, so each display holds at most one
			// character.
			DeleteCharacter ();
		}

		//ロード失敗してたら戻る。
		if (character == null) {
			return;
		}

		// 画面遷移中で表示していなくても呼ばれることがあるため、
		// 破棄済みなら何もしない
		if( this == null || this.gameObject == null )
		{
			// Unity's overloaded == treats a destroyed component as null, so a model that arrives
			// after this display is gone is not attached.
			return;
		}

		//ロードしたのをくっつける
		mChr = character;
		mChr.SetActive (true);
		

		// unity5の場合、Rendererの子オブジェクトにするとレンダーテクスチャに
		// マテリアルの色が反映されないので、レイヤー番号を使ってカメラに撮らせる
		TransformTool.SetLayerNo ( mChr.transform , 11 );

			
		//回転をさせる
		mChr.transform.rotation = Quaternion.AngleAxis(180f+angle_bias ,Vector3.up);

		//位置あわせ
		mChr.transform.position = this.gameObject.transform.position;

		//アニメーションを付ける
		mAnim = mChr.AddComponent<TeamChrAnim> ();

		if (is_gk) {
			mAnim.SetGKAnimation();
		} else {
			mAnim.SetPlayerAnimation();
		}
	}

	//z移動
	public void ChangeCamZ( float z )
	{
		// Reading M_Camera creates the camera if it does not exist yet. Only the local z changes,
		// and it starts at -2.5.
		var cur = M_Camera.gameObject.transform.localPosition;
		M_Camera.gameObject.transform.localPosition = new Vector3( cur.x , cur.y , z );
	}

	//RenderTextureを取ってくる
	public RenderTexture GetRenderTexture()
	{
		// The first read creates the camera and its texture, so the texture exists before any
		// model is added.
		return M_Camera.targetTexture;
	}


	//レベルが上がった
	public void LevelUp()
	{
		if (mAnim != null) {
			mAnim.SetAnimLevelUpOnce();
		}
	}

	/// <summary>
	/// レンダーテクスチャを撮るためのカメラを作る。
	/// </summary>
	/// <value>The M_ camera.</value>
	public Camera M_Camera
	{
		get{
			//カメラ不在なら作る
			if (mCam == null) {
				// The camera sits 1 unit up and 2.5 units back from this object and looks along
				// its forward axis.
				GameObject t = new GameObject ("CharacterCam");
				t.transform.SetParent (this.transform,false);

				t.transform.localPosition = new Vector3 (0f, 1f, -2.5f);
				t.transform.localRotation = Quaternion.identity;
				mCam = t.AddComponent<Camera> ();

				//カリングに11番のマスク。
				mCam.cullingMask = 1 << 11; 

				//レンダーテクスチャ作る。

				mCam.targetTexture = RenderTexture.GetTemporary (512,512,24);
				// A solid clear with alpha 0 leaves the background around the model transparent in
				// the texture.
				mCam.backgroundColor = new Color (1f, 1f, 1f, 0.0f);
				mCam.clearFlags = CameraClearFlags.SolidColor;

			}

			return mCam;
		}
	}

	public void DeleteCharacter()
	{
		//キャラロードしてたら消去
		if (mChr != null) {
			// Passing true also includes renderers on inactive children.
			Renderer[] rs = mChr.GetComponentsInChildren<Renderer> (true);
			bool is_delete_render_texture = false;
			foreach (var r in rs) {
				foreach(var m in r.materials )
				{
					if ( m != null && m.mainTexture != null)
					{
						var rt = m.mainTexture as RenderTexture;
						// Only the first RenderTexture found is released, but the main texture is
						// cleared on every material that has one.
						if( rt != null && is_delete_render_texture == false )
						{
							//前一枚だけ消せばいい
							RenderTexture.ReleaseTemporary( rt );
							is_delete_render_texture = true;
						}
						m.mainTexture = null;
					}
				}
			}
			Destroy ( mChr );
		}
		mChr = null;
	}

	//キャラ消して、すぐに再ロードを確認するための処理
	public void OffCharacter()
	{
		if (mChr != null) {
			mChr.SetActive (false);
		}
	 }

	//破棄
	public void Close()
	{
		DeleteCharacter ();
		mChr = null;

		if (mCam != null) {
			if (mCam.targetTexture != null) {
				// The temporary texture goes back to Unity's pool before the camera is destroyed.
				RenderTexture.ReleaseTemporary (mCam.targetTexture);
			}
			mCam.targetTexture = null;
		}
		Destroy (mCam);
		mCam = null;

		Destroy (this.gameObject);
	}
}
