// Stand-in for UnityEngine.Mesh, MeshFilter and CombineInstance: the mesh data is kept and combined; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_UV = new Vector2[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		List<MeshTopology> m_Topologies = new List<MeshTopology> { MeshTopology.Triangles };
		Bounds m_Bounds;

		public Mesh() { }

		internal Mesh Copy()
		{
			return new Mesh
			{
				name = name, m_Vertices = (Vector3[])m_Vertices.Clone(), m_UV = (Vector2[])m_UV.Clone(),
				m_SubMeshes = new List<int[]>(m_SubMeshes), m_Topologies = new List<MeshTopology>(m_Topologies), m_Bounds = m_Bounds
			};
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value) { m_SubMeshes.Add(new int[0]); m_Topologies.Add(MeshTopology.Triangles); }
				if (value < m_SubMeshes.Count) { m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); m_Topologies.RemoveRange(value, m_Topologies.Count - value); }
			}
		}
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			// An out-of-range submesh grows subMeshCount here, where Unity reports an error
			// instead.
			if (submesh >= subMeshCount) subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = (int[])indices.Clone();
			m_Topologies[submesh] = topology;
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			m_Bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>
		/// Does nothing in this stub; Unity's Optimize reorders the mesh data for the GPU.
		/// </summary>
		public void Optimize() { }

		// the sources are read first: a mesh may be combined from its own sub meshes
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = verts.Count;
				foreach (Vector3 v in ci.mesh.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				uvs.AddRange(ci.mesh.m_UV);
				int[] src = ci.subMeshIndex < ci.mesh.m_SubMeshes.Count ? ci.mesh.m_SubMeshes[ci.subMeshIndex] : new int[0];
				int[] idx = new int[src.Length];
				for (int i = 0; i < src.Length; i++) idx[i] = src[i] + offset;
				if (mergeSubMeshes) merged.AddRange(idx); else subs.Add(idx);
			}
			if (mergeSubMeshes) subs.Add(merged.ToArray());
			m_Vertices = verts.ToArray();
			m_UV = uvs.ToArray();
			m_SubMeshes = subs;
			m_Topologies = new List<MeshTopology>();
			foreach (int[] s in subs) m_Topologies.Add(MeshTopology.Triangles);
			RecalculateBounds();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_SharedMesh;
		bool m_Instanced;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; m_Instanced = false; } }
		// as in Unity, the first use of mesh gives this filter its own copy
		public Mesh mesh
		{
			get
			{
				if (m_SharedMesh == null) { m_SharedMesh = new Mesh(); m_Instanced = true; }
				else if (!m_Instanced) { m_SharedMesh = m_SharedMesh.Copy(); m_Instanced = true; }
				return m_SharedMesh;
			}
			set { m_SharedMesh = value; m_Instanced = true; }
		}
	}
}
