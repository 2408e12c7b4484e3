// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's layer table: Unity's built-in layers; any other name asked for gets the next free user layer (8..31).
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (names)
			{
				for (int i = 0; i < names.Length; i++)
					if (names[i] == layerName) return i;
				for (int i = 8; i < names.Length; i++)
					if (names[i] == null) { names[i] = layerName; return i; }
			}
			return -1;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= names.Length) return "";
			return names[layer] ?? "";
		}
	}
}
