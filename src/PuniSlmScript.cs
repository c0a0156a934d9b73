/*
 * Deforms a grid mesh built by ParametricPlane so it stretches like a slime toward TargetVector,
 * and tweens its material colour. Awake builds the mesh and reads the grid size. Start copies the
 * rest vertices into the NowVectors grid. Each Update runs BlendMesh on that grid and writes it
 * back into the mesh.
 */
using UnityEngine;
using DG.Tweening;

public class PuniSlmScript : MonoBehaviour
{
	private static readonly float BLEND_BEGIN_Y = 0.50f;

	//スケール係数
	private static readonly float SCALE_COEF = 0.0018761726f;

	//スライムサイズ
	private static readonly float DEFAULT_SIZE = 120.0f * SCALE_COEF;
	private static readonly Vector3 DEFAULT_V3_SIZE =
		new Vector3( DEFAULT_SIZE, DEFAULT_SIZE, 1.0f );

	//フィールドの変化量ベクトル（0に戻すために使用）
	private static readonly Vector3 VECTOR3_ZERO = new Vector3( 0.0f, 0.0f, 0.0f );

	//出現・消滅カラー
	private static Color FADE_IN_COLOR  = new Color( 1.0f, 1.0f, 1.0f, PuniPowScript.PUNI_ALPHA );
	private static Color FADE_OUT_COLOR = new Color( 1.0f, 1.0f, 1.0f, 0.00f );

	//参照
	private MeshFilter SlmMeshFilter;
	private Renderer SlmRenderer;

	//メッシュの分割数
	private int SubDivW = 0;
	private int SubDivH = 0;

	//支点（作用点）
	private int PointX;
	private int PointY;

	//スライム変形Mesh
	private Vector3[] Verts;
	private Vector3[] FirstVectors;
	private Vector3[,] NowVectors;

	//ブレンド値
	private float BlendValue;

	//経過時間（フィールドの変化量ベクトルを0にするために使用）
	private float DeltaTime;

	//参照ベクトル
	public Vector3 TargetVector = VECTOR3_ZERO;

	private Tween ColTween;

	void Awake()
	{
		//メッシュの分割数をParametricPlaneから参照し、+1する
		ParametricPlane parametricPlane = GetComponent<ParametricPlane>();
		parametricPlane.CreateMesh();

		// The subdivision counts are segment counts, so +1 gives vertices per row and column. The
		// vertex at row y, column x sits at index y * SubDivW + x.
		SubDivW = parametricPlane._subdivisionsWidth + 1;
		SubDivH = parametricPlane._subdivisionsHeight + 1;

		//参照
		SlmMeshFilter = gameObject.GetComponent<MeshFilter>();
		SlmRenderer = gameObject.GetComponent<Renderer>();
	}

	void Start()
	{
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		
		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		if (null == Verts)
		{
			//メッシュの数の分だけ配列を取り、初期値は”Vector3.zero”
			Verts = new Vector3[meshFilter.mesh.vertices.Length];
		}
		FirstVectors = SlmMeshFilter.mesh.vertices;
		//支点（作用点）は透明板の中央から
		PointX = SubDivW/2;
		PointY = 0;
		
		NowVectors = new Vector3[SubDivH, SubDivW];
		for (int y = 0; y < SubDivH; ++y)
		{
			for (int x = 0; x < SubDivW; ++x)
			{
				int index = y * SubDivW + x;
				NowVectors[y,x] = FirstVectors[index];
			}
		}
		
		//初期表示は透明
		SlmRenderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		
		//初期サイズを設定
		gameObject.transform.localScale = DEFAULT_V3_SIZE;
	}

	//ベクトルをブレンド
	void BlendMesh()
	{
		float HalfPointY = SubDivH * 0.5f;
		float ScaleY = 1 + TargetVector.y * 0.020f;
		Vector3 vNext = VECTOR3_ZERO;
		Vector3 vTmp = VECTOR3_ZERO;

		// BlendValue moves 0.10 per frame, not per second: toward 1 while TargetVector.y is above
		// 0.5, toward 0 otherwise. A full change takes about ten frames.
		if (TargetVector.y > BLEND_BEGIN_Y)
		{
			if ( BlendValue < 1.0f )
			{
				BlendValue += 0.10f;
			}
		}
		else
		{
			if ( BlendValue > 0.0f )
			{
				BlendValue -= 0.10f;
			}
		}
		
		//なめらかな補間が可能になる
		float Par2 = 1.0f - (1.0f - BlendValue) * (Mathf.Cos(BlendValue * Mathf.PI * 2.0f * 1.5f) + 1.0f) / 2.0f;
		float Par1 = 1.0f - Par2;
		
		// With no target, each vertex moves from its current position toward its rest position by
		// DeltaTime, which rises 0.1 per frame. The result is then scaled by Par2.
		if (TargetVector == VECTOR3_ZERO)
		{
			for (int y = 0; y < SubDivH; ++y)
			{
				int line = y * SubDivW;
				for (int x = 0; x < SubDivW; ++x)
				{
					int index = line + x;
					vNext = FirstVectors[index];
					vNext.x = FirstVectors[index].x * DeltaTime + NowVectors[y ,x].x * (1.0f - DeltaTime);
					vNext.y = FirstVectors[index].y * DeltaTime + NowVectors[y ,x].y * (1.0f - DeltaTime);

					vNext.x *= Par2;
					vNext.y *= Par2;
					vNext.z *= Par2;

					NowVectors[y, x] = vNext;
				}
			}
			
			if (DeltaTime <= 1.0)
				DeltaTime += 0.10f;
		}
		else
		{
			for (int y = 0; y < SubDivH; ++y)
			{
				int line = y * SubDivW;

				// With H half the row count, cosA is 8 at row 0, 1 at the middle row and 0 at the
				// last.
				float cosA = 1.0f - (y - HalfPointY) / HalfPointY;
				cosA = cosA * cosA * cosA;
				//支点からのY差分の2乗
				float Dy = PointY - y;
				Dy = Dy*Dy;

				for (int x = 0; x < SubDivW; ++x)
				{
					int index = line + x;
					vNext = FirstVectors[index];
					vTmp.x = vNext.x * 0.10f;
					vTmp.y = vNext.y * 0.10f;
					vTmp.z = vNext.z * 0.10f;

					float ty = TargetVector.y - vNext.y;
					float tx = PointX - x;
					float dist = Mathf.Sqrt(tx*tx + Dy);
					if (1 > dist)
					{
						dist = 1.0f;
					}
					vNext.x *= ScaleY;
					// Vertices nearer the pivot move more of the way to the target height. Because
					// dist is clamped to at least 1, the pivot vertex lands exactly on
					// TargetVector.y, while a vertex at distance 4 moves a quarter of the gap.
					vNext.y += ty / dist;

					// vTmp is the rest shape at 10% size. Rows below the middle are shifted up by
					// the target; rows above are stretched by the gap and widened using cosA.
					if (y < HalfPointY)
					{
						vTmp.y += TargetVector.y;
					}
					else
					{
						vTmp.y *= (1 + ty);
						vTmp.y +=TargetVector.y * cosA;
						vTmp.x *= (1 + ty * 2.0f * (1 - cosA));
					}

					vNext.x *= Par2;
					vNext.x += vTmp.x * Par1;
					
					vNext.y *= Par2;
					vNext.y += vTmp.y * Par1;
					
					vNext.z *= Par2;
					vNext.z += vTmp.z * Par1;
					
					NowVectors[y, x] = vNext;
				}
			}
			// Resetting DeltaTime makes the next relaxation toward rest start from a zero lerp
			// factor.
			DeltaTime = 0.0f;
		}
	}
	
	void Update()
	{
		// Targets below 0.3 count as none, so short drags leave the mesh relaxing toward rest.
		if (TargetVector.y < 0.300f)
		{
			TargetVector.x = 0.0f;
			TargetVector.y = 0.0f;
			TargetVector.z = 0.0f;
		}
		BlendMesh();

		for (int y = 0; y < SubDivH; ++y)
		{
			int line = y * SubDivW;
			for (int x = 0; x < SubDivW; ++x)
			{
				int index = line + x;
				Verts[index] = NowVectors[y,x];
			}
		}

		SlmMeshFilter.mesh.vertices = Verts;
	}

	//出現直後は透明のままで出現
	public void ForceStartSize()
	{
		BlendValue = 0.0f;
	}

	//出現の演出
	public void FadeInAnim()
	{
		ColorAnime(FADE_IN_COLOR, 0.15f);
	}

	//消滅の演出
	public void FadeOutAnim()
	{
		ColorAnime(FADE_OUT_COLOR, 0.15f, true);

	}

	//色アニメーション
	public void ColorAnime( Color reqCol, float dur, bool forceAlpha = false )
	{
		ColTween.Kill( false );

		// Alpha is forced to PUNI_ALPHA unless forceAlpha is set; FadeOutAnim sets it so its zero
		// alpha survives.
		if( !forceAlpha ) reqCol.a = PuniPowScript.PUNI_ALPHA;

		ColTween =
			SlmRenderer
				.material
				.DOColor( reqCol, dur )
				.SetUpdate( true )
				.SetRecyclable()
				.OnComplete(
				() =>
				{
					// Skips the final write if the renderer or material is gone when the tween
					// ends; otherwise it sets the exact target colour.
					if( ( null != SlmRenderer ) && ( null != SlmRenderer.material ) )
					{
						SlmRenderer.material.color = reqCol;
					}
				} );
	}
}
