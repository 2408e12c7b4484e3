// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using System.Text;
using UnityEngine;
// A text label: keeps the text and measures it as if every wide (CJK) character were one font unit
// wide and every narrow one half a unit; the font size is the transform's scale (as in NGUI 2.x).
public class UILabel : UIWidget
{
	string mText = "";
	int mLineWidth = 0;

	public string text
	{
		get { return mText; }
		set { mText = (value == null) ? "" : value; }
	}

	// Maximum line width in pixels, 0 = no wrapping.
	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; }
	}

	int mLanguageKeyID;

	// NGUI's localisation: the text of a language row (the host hands it the game's language table).
	public static System.Func<int, string> Localize;

	// Key of the localized string this label shows (read by the game's windows); set, the label shows that row's text.
	public int LanguageKeyID
	{
		get { return mLanguageKeyID; }
		set
		{
			mLanguageKeyID = value;
			if (value > 0 && Localize != null)
				text = Localize(value);
		}
	}

	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = Wrap(mText);
			float w = 0f;
			for (int i = 0; i < lines.Length; i++)
				w = System.Math.Max(w, Units(lines[i]));
			return new Vector2(System.Math.Max(w, 1f), System.Math.Max(lines.Length, 1));
		}
	}

	// Width of the label's own text in pixels.
	public float GetSizeX()
	{
		return GetSizeX(mText);
	}

	// Width of the given text in pixels, as printed with this label's font size.
	public float GetSizeX(string str)
	{
		// For example, "ab" at scale 20 measures 0.5 + 0.5 = 1 unit, so 20 pixels; NGUI measures
		// real glyph advances.
		return Units(str) * FontSize();
	}

	// Number of printed lines once the text is wrapped at lineWidth.
	public int GetLineCount()
	{
		return Wrap(mText).Length;
	}

	float FontSize()
	{
		float s = transform.localScale.x;
		return (s > 0f) ? s : 1f;
	}

	string[] Wrap(string str)
	{
		string[] paragraphs = StripSymbols(str).Split('\n');
		if (mLineWidth <= 0)
			return paragraphs;
		float max = mLineWidth / FontSize();
		System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
		foreach (string p in paragraphs)
		{
			StringBuilder line = new StringBuilder();
			float w = 0f;
			foreach (char c in p)
			{
				float cw = CharUnits(c);
				// Breaks between any two characters; NGUI's font wrap prefers to break at spaces.
				if (w + cw > max && line.Length > 0)
				{
					lines.Add(line.ToString());
					line.Length = 0;
					w = 0f;
				}
				line.Append(c);
				w += cw;
			}
			lines.Add(line.ToString());
		}
		return lines.ToArray();
	}

	static float Units(string str)
	{
		if (string.IsNullOrEmpty(str))
			return 0f;
		float w = 0f;
		foreach (char c in StripSymbols(str))
			if (c != '\n')
				w += CharUnits(c);
		return w;
	}

	static float CharUnits(char c)
	{
		return (c < 0x2E80) ? 0.5f : 1f;
	}

	// Removes NGUI color codes: [rrggbb] and [-].
	static string StripSymbols(string str)
	{
		// Always strips; NGUI parses these codes only while the label's supportEncoding is on.
		if (string.IsNullOrEmpty(str) || str.IndexOf('[') < 0)
			return (str == null) ? "" : str;
		StringBuilder sb = new StringBuilder(str.Length);
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] == '[')
			{
				if (i + 2 < str.Length && str[i + 1] == '-' && str[i + 2] == ']')
				{
					i += 2;
					continue;
				}
				if (i + 7 < str.Length && str[i + 7] == ']' && IsHex(str, i + 1, 6))
				{
					i += 7;
					continue;
				}
			}
			sb.Append(str[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; i++)
			if (!System.Uri.IsHexDigit(s[i]))
				return false;
		return true;
	}
}
