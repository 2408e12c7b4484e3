// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { mWidth = width; mHeight = height; }

		// a blank one (its art missing) has the size of Unity's own stand-in for an image it cannot read (WWW.texture's 8 x 8 question mark)
		Texture2D() : this(8, 8) { }

		// Places the textures side by side in one row; returns each one's rectangle in 0..1 atlas units.
		public Rect[] PackTextures(Texture2D[] textures, int padding)
		{
			Rect[] rects = new Rect[textures.Length];
			int total = padding * (textures.Length > 0 ? textures.Length - 1 : 0), tall = 0;
			foreach (Texture2D t in textures)
			{
				if (t == null) continue;
				total += t.mWidth;
				if (t.mHeight > tall) tall = t.mHeight;
			}
			// Unlike Unity, no pixels are copied and there is no 2048 atlas cap: the width grows
			// with every texture.
			mWidth = total > 0 ? total : 1;
			mHeight = tall > 0 ? tall : 1;
			int x = 0;
			for (int i = 0; i < textures.Length; i++)
			{
				int tw = textures[i] == null ? 0 : textures[i].mWidth, th = textures[i] == null ? 0 : textures[i].mHeight;
				rects[i] = new Rect((float)x / mWidth, 0f, (float)tw / mWidth, (float)th / mHeight);
				x += tw + padding;
			}
			return rects;
		}
	}
}
