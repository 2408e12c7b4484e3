// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		Transform[] mBones = new Transform[0];

		public Mesh sharedMesh { get; set; }

		public Transform[] bones
		{
			get { return (Transform[])mBones.Clone(); }
			set { mBones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}
	}
}
