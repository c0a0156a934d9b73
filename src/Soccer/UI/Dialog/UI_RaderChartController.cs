/*
 * Draws a six-axis radar chart as a UI graphic, each axis length scaled by a 0 to 1 ratio from
 * valueList. OnPopulateMesh builds six wedges, each joining the local origin to two neighbouring
 * axis tips, and Refresh marks the vertices dirty so Unity rebuilds the mesh after valueList
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// レーダーチャートコントローラー.
	/// </summary>
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	public class UI_RaderChartController : Graphic
	{
		/// <summary>
		/// チャートパラメータ種別.
		/// </summary>
		public enum CHART_POINT
		{
			OFFENSE,
			DEFENSE,
			TECHNIQUE,
			SPEED,
			POWER,
			/// <summary>
			/// STAMINA must stay last, because valueList is sized as STAMINA + 1.
			/// </summary>
			STAMINA,
		}

		/// <summary>
		/// 外色.
		/// </summary>
		public Color outColor = new Color(1, 1, 0);

		/// <summary>
		/// 内色.
		/// </summary>
		public Color inColor = new Color(1.0f, 0.5f, 0.0f);

		/// <summary>
		/// パラメータ比率リスト.
		/// </summary>
		[Range(0.0f, 1.0f)]
		public float[] valueList = new float[(int)CHART_POINT.STAMINA + 1];

		/// <summary>
		/// Emits one triangle as a quad whose two middle vertices coincide; the outer tips get
		/// outColor and the centre gets inColor, so the colour blends from the centre outwards.
		/// </summary>
		private void CreateTriangle(VertexHelper vbo, Vector3 one_pos, Vector3 two_pos, Vector3 three_pos)
		{
			UIVertex[] verticies = new UIVertex[4];

			verticies[0].position = one_pos;
			verticies[0].color = outColor;
			verticies[1].position = two_pos;
			verticies[1].color = inColor;
			verticies[2].position = two_pos;
			verticies[2].color = inColor;
			verticies[3].position = three_pos;
			verticies[3].color = outColor;
			vbo.AddUIVertexQuad(verticies);
		}

		protected override void OnPopulateMesh(VertexHelper vbo)
		{
			// Half the rect size is the axis length at ratio 1, measured from the local origin at
			// the pivot, so the chart is centred only when the pivot is centred.
			Vector2 size = this.rectTransform.sizeDelta * 0.5f;
			int up = (int)CHART_POINT.OFFENSE;
			int right_up = (int)CHART_POINT.DEFENSE;
			int right_down = (int)CHART_POINT.TECHNIQUE;
			int down = (int)CHART_POINT.SPEED;
			int left_down = (int)CHART_POINT.POWER;
			int left_up = (int)CHART_POINT.STAMINA;

			vbo.Clear();

			// Axes run clockwise from the top, and the four diagonal tips sit at half height; with
			// a sizeDelta of 200×200 and ratio 1, the DEFENSE tip lands at (100, 50).
			CreateTriangle(vbo, new Vector3(0, size.y * valueList[up]), Vector3.zero, new Vector3(size.x * valueList[right_up], size.y * 0.5f * valueList[right_up]));
			CreateTriangle(vbo, new Vector3(size.x * valueList[right_up], size.y * 0.5f * valueList[right_up]), Vector3.zero, new Vector3(size.x * valueList[right_down], -size.y * 0.5f * valueList[right_down]));
			CreateTriangle(vbo, new Vector3(size.x * valueList[right_down], -size.y * 0.5f * valueList[right_down]), Vector3.zero, new Vector3(0, -size.y * valueList[down]));
			CreateTriangle(vbo, new Vector3(0, -size.y * valueList[down]), Vector3.zero, new Vector3(-size.x * valueList[left_down], -size.y * 0.5f * valueList[left_down]));
			CreateTriangle(vbo, new Vector3(-size.x * valueList[left_down], -size.y * 0.5f * valueList[left_down]), Vector3.zero, new Vector3(-size.x * valueList[left_up], size.y * 0.5f * valueList[left_up]));
			CreateTriangle(vbo, new Vector3(-size.x * valueList[left_up], size.y * 0.5f * valueList[left_up]), Vector3.zero, new Vector3(0, size.y * valueList[up]));
		}

		/// <summary>
		/// 再構築.
		/// </summary>
		public void Refresh()
		{
			// Needed after editing valueList, since changing the array alone does not rebuild the
			// mesh.
			this.SetVerticesDirty();
		}
	}
}
