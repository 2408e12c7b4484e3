// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		// Any shader name is known: nothing is rendered.
		public static Shader Find(string name)
		{
			// A new object on every call, never null as Unity's Find is for an unknown name.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
