/*
 * Builds a grid of (subdivisions + 1) by (subdivisions + 1) vertices, with UVs from 0 to 1. It
 * assigns the mesh to this object's MeshFilter and adds a MeshFilter if there is none.
 */
using UnityEngine;

/// <summary>
/// 分割数を指定した平面メッシュの頂点（XZ平面、中心が原点、幅・高さ1、行ごとに並ぶ）を作って MeshFilter に入れる。
/// </summary>
public class ParametricPlane : MonoBehaviour
{
	public int _subdivisionsWidth = 10;
	public int _subdivisionsHeight = 10;
	public float _width = 1f;
	public float _height = 1f;

	public void CreateMesh()
	{
		int w = _subdivisionsWidth + 1;
		int h = _subdivisionsHeight + 1;
		Vector3[] vertices = new Vector3[w * h];
		Vector2[] uv = new Vector2[w * h];
		for (int y = 0; y < h; ++y)
		{
			for (int x = 0; x < w; ++x)
			{
				// With _subdivisionsWidth 10 and _width 2, x = 0 gives u 0 and vertex x -1, and x
				// = 10 gives u 1 and vertex x 1.
				float u = (float)x / _subdivisionsWidth;
				float v = (float)y / _subdivisionsHeight;
				vertices[y * w + x] = new Vector3((u - 0.5f) * _width, 0f, (v - 0.5f) * _height);
				uv[y * w + x] = new Vector2(u, v);
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		filter.mesh = mesh;
	}
}
