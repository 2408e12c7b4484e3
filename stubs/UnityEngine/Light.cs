// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
	}
}
