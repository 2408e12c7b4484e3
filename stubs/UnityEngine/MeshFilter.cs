// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		Mesh mMesh;

		public Mesh mesh
		{
			get { if (mMesh == null) mMesh = new Mesh(); return mMesh; }
			set { mMesh = value; }
		}
	}
}
