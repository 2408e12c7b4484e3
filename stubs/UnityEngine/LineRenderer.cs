// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] mPositions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref mPositions, count < 0 ? 0 : count); }

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < mPositions.Length) mPositions[index] = position;
		}
	}
}
