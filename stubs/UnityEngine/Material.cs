// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public class Material : Object
	{
		System.Collections.Generic.Dictionary<string, Color> mColors = new System.Collections.Generic.Dictionary<string, Color>();
		System.Collections.Generic.Dictionary<string, float> mFloats = new System.Collections.Generic.Dictionary<string, float>();

		internal Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }
	}
}
