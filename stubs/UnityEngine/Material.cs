// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public class Material : Object
	{
		System.Collections.Generic.Dictionary<string, Color> mColors = new System.Collections.Generic.Dictionary<string, Color>();

		internal Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }
	}
}
