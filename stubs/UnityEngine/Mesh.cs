// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	// Nothing is drawn: a mesh keeps only the counts and per-vertex arrays the game reads back.
	public sealed class Mesh : Object
	{
		int mVertexCount;
		int mSubMeshCount = 1;
		Vector2[] mUv = new Vector2[0];
		BoneWeight[] mBoneWeights = new BoneWeight[0];
		Matrix4x4[] mBindposes = new Matrix4x4[0];

		public Mesh() { }

		public int vertexCount { get { return mVertexCount; } }
		public int subMeshCount { get { return mSubMeshCount; } }

		public Vector2[] uv
		{
			get { return (Vector2[])mUv.Clone(); }
			set { mUv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public BoneWeight[] boneWeights
		{
			get { return (BoneWeight[])mBoneWeights.Clone(); }
			set { mBoneWeights = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone(); }
		}

		public Matrix4x4[] bindposes
		{
			get { return (Matrix4x4[])mBindposes.Clone(); }
			set { mBindposes = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); }
		}

		// Joins the vertex data of the meshes one after another.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			int count = 0;
			foreach (CombineInstance c in combine)
				if (c.mesh != null) count += c.mesh.mVertexCount;
			Vector2[] uvs = new Vector2[count];
			BoneWeight[] weights = new BoneWeight[count];
			int at = 0;
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				System.Array.Copy(c.mesh.mUv, 0, uvs, at, System.Math.Min(c.mesh.mUv.Length, c.mesh.mVertexCount));
				System.Array.Copy(c.mesh.mBoneWeights, 0, weights, at, System.Math.Min(c.mesh.mBoneWeights.Length, c.mesh.mVertexCount));
				at += c.mesh.mVertexCount;
			}
			mVertexCount = count;
			mUv = uvs;
			mBoneWeights = weights;
			mSubMeshCount = mergeSubMeshes ? 1 : System.Math.Max(1, combine.Length);
		}

		public void RecalculateBounds() { }
	}
}
