// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class TerrainData : Object
	{
		public Vector3 size { get; set; }
		public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
	}
}
