/*
 * Draws one or more arc bands as a UI graphic, each sweeping from angleStart to angleEnd between a
 * minimum and a maximum radius. Callers clear the list with ResetKicks, add bands with AddKick,
 * then call Refresh so OnPopulateMesh rebuilds the mesh. Each band is cut into divideCount
 * segments of two triangles each, and every vertex is clamped into the rect. A band is either
 * filled with its own colour or drawn white with UVs mapped from each vertex position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// フリーレーダーチャートコントローラー.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public class UI_RaderFreeChartController : Graphic
	{
		/// <summary>
		/// 蹴り出しのデータ.
		/// </summary>
		[System.Serializable]
		public struct KickData
		{
			/// <summary>
			/// テクスチャを使うかどうか.
			/// </summary>
			public bool useTexture;

			/// <summary>
			/// 左側の最小半径.
			/// </summary>
			public float minDist;

			/// <summary>
			/// 右側の最大半径.
			/// </summary>
			public float maxDist;

			/// <summary>
			/// カラー.
			/// </summary>
			public Color color;

			/// <summary>
			/// カーブ補正率.
			/// </summary>
			public float curveRate;
		}

		/// <summary>
		/// 使用テクスチャ.
		/// </summary>
		[SerializeField]
		private Texture m_tex; public override Texture mainTexture { get { return this.m_tex; } }

		/// <summary>
		/// 分割数.
		/// </summary>
		[Range(3, 32)]
		[SerializeField]
		private int divideCount;

		/// <summary>
		/// 描画距離を補正係数.
		/// </summary>
		[SerializeField]
		private float distMulti;

		/// <summary>
		/// 開始角度.
		/// </summary>
		[SerializeField]
		private float angleStart;

		/// <summary>
		/// 終了角度.
		/// </summary>
		[SerializeField]
		private float angleEnd;

		/// <summary>
		/// Filled by RT on first access and reused afterwards.
		/// </summary>
		private RectTransform m_Rect;
		public RectTransform RT
		{
			get
			{
				if (m_Rect == null)
				{ m_Rect = this.GetComponent<RectTransform>(); }
				return m_Rect;
			}
		}

		/// <summary>
		/// 蹴り出しデータ.
		/// </summary>
		[SerializeField]
		private readonly List<KickData> m_KickData = new List<KickData>();

		/// <summary>
		/// 蹴り出し初期化.
		/// </summary>
		public void ResetKicks()
		{
			this.m_KickData.Clear();
		}

		/// <summary>
		/// 蹴り出しの追加.
		/// </summary>
		/// <param name="uTex"></param>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <param name="col"></param>
		/// <param name="curve"></param>
		public void AddKick(bool uTex, float min, float max, Color col, float curve)
		{
			// Bands go into the mesh in the order they were added.
			this.m_KickData.Add(new KickData() { useTexture = uTex, minDist = min, maxDist = max, color = col, curveRate = curve });
		}

		/// <summary>
		/// 三角形の作成.
		/// </summary>
		/// <param name="vbo"></param>
		/// <param name="one_pos"></param>
		/// <param name="two_pos"></param>
		/// <param name="three_pos"></param>
		private void CreateTriangle(VertexHelper vbo, Vector3 one_pos, Vector3 two_pos, Vector3 three_pos, Color col, bool useTexture, RectTransform rt)
		{
			var rect = rt.rect;
			UIVertex[] verticies = new UIVertex[4];
			// Clamping each corner into the rect flattens any part of a band that reaches past the
			// rect edges instead of dropping it.
			one_pos.x = Mathf.Clamp(one_pos.x, rect.xMin, rect.xMax);
			two_pos.x = Mathf.Clamp(two_pos.x, rect.xMin, rect.xMax);
			three_pos.x = Mathf.Clamp(three_pos.x, rect.xMin, rect.xMax);
			one_pos.y = Mathf.Clamp(one_pos.y, rect.yMin, rect.yMax);
			two_pos.y = Mathf.Clamp(two_pos.y, rect.yMin, rect.yMax);
			three_pos.y = Mathf.Clamp(three_pos.y, rect.yMin, rect.yMax);

			verticies[0].position = one_pos;
			verticies[1].position = two_pos;
			// The doubled middle vertex collapses the quad into a triangle.
			verticies[2].position = two_pos;
			verticies[3].position = three_pos;

			// Textured bands use white vertices so the texture shows unchanged; untextured bands
			// sample only the centre texel at (0.5, 0.5) and take their colour from col.
			if(useTexture)
			{
				verticies[0].color = Color.white;
				verticies[1].color = Color.white;
				verticies[2].color = Color.white;
				verticies[3].color = Color.white;

				verticies[0].uv0 = GetUVFromRect(rect, one_pos, rt.pivot);
				verticies[1].uv0 = GetUVFromRect(rect, two_pos, rt.pivot);
				verticies[2].uv0 = GetUVFromRect(rect, two_pos, rt.pivot);
				verticies[3].uv0 = GetUVFromRect(rect, three_pos, rt.pivot);
			}
			else
			{
				verticies[0].color = col;
				verticies[1].color = col;
				verticies[2].color = col;
				verticies[3].color = col;
				verticies[0].uv0 = Vector2.one / 2;
				verticies[1].uv0 = Vector2.one / 2;
				verticies[2].uv0 = Vector2.one / 2;
				verticies[3].uv0 = Vector2.one / 2;
			}
			vbo.AddUIVertexQuad(verticies);
		}

		/// <summary>
		/// Rect情報からUVに変換する.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="pos"></param>
		/// <returns></returns>
		private static Vector2 GetUVFromRect(Rect rect, Vector2 pos, Vector2 pivot)
		{
			// A RectTransform rect has xMin = -pivot.x × width, so this reduces to x / width +
			// 0.5, centring the texture on the local origin whatever the pivot; with width 200, x
			// = 50 gives u = 0.75.
			float u = Mathf.Clamp((pos.x - rect.xMin) / rect.width - pivot.x + 0.5f, 0f, 1f);
			float v = Mathf.Clamp((pos.y - rect.yMin) / rect.height - pivot.y + 0.5f, 0f, 1f);
			return new Vector2(u, v);
		}

		protected override void OnPopulateMesh(VertexHelper vbo)
		{
			vbo.Clear();
			// Fewer than three divisions draws nothing; the Range attribute limits only the
			// Inspector.
			if (this.divideCount < 3)
				return;
			// Segments split the sweep evenly: start 30, end 150 and divideCount 4 give 30° steps
			// (30–60, 60–90, 90–120, 120–150); a negative sweep runs the other way.
			var addAngle = this.angleEnd - this.angleStart;
			for (int i = 0; i < this.m_KickData.Count; i++ )
			{
				for (int j = 0; j < divideCount; j++)
				{
					var startAngle = Mathf.Deg2Rad * (angleStart + j * addAngle / this.divideCount);
					var endAngle = Mathf.Deg2Rad * (angleStart + (j + 1) * addAngle / this.divideCount);
					// The cosine is scaled by curveRate, which stretches or squeezes the band
					// horizontally (0.5 halves its width), and the radius is minDist or maxDist
					// times distMulti. This triangle spans inner start, outer start and outer end.
					CreateTriangle(vbo,
						new Vector3(Mathf.Cos(startAngle) * this.m_KickData[i].curveRate, Mathf.Sin(startAngle), 0) * this.m_KickData[i].minDist * this.distMulti,
						new Vector3(Mathf.Cos(startAngle) * this.m_KickData[i].curveRate, Mathf.Sin(startAngle), 0) * this.m_KickData[i].maxDist * this.distMulti,
						new Vector3(Mathf.Cos(endAngle) * this.m_KickData[i].curveRate, Mathf.Sin(endAngle), 0) * this.m_KickData[i].maxDist * this.distMulti,
						this.m_KickData[i].color,
						this.m_KickData[i].useTexture,
						this.RT);

					// Inner start, outer end and inner end; together with the previous triangle
					// this fills one segment between the two radii.
					CreateTriangle(vbo,
						new Vector3(Mathf.Cos(startAngle) * this.m_KickData[i].curveRate, Mathf.Sin(startAngle), 0) * this.m_KickData[i].minDist * this.distMulti,
						new Vector3(Mathf.Cos(endAngle) * this.m_KickData[i].curveRate, Mathf.Sin(endAngle), 0) * this.m_KickData[i].maxDist * this.distMulti,
						new Vector3(Mathf.Cos(endAngle) * this.m_KickData[i].curveRate, Mathf.Sin(endAngle), 0) * this.m_KickData[i].minDist * this.distMulti,
						this.m_KickData[i].color,
						this.m_KickData[i].useTexture,
						this.RT);
				}
			}
		}

		/// <summary>
		/// 再構築.
		/// </summary>
		public void Refresh()
		{
			// Needed after AddKick or ResetKicks, since neither one rebuilds the mesh.
			this.SetVerticesDirty();
		}
	}
}
