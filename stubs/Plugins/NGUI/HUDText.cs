// Stand-in for NGUI (Tasharen Entertainment): a small replacement with the members the game calls.
using System.Collections.Generic;
using UnityEngine;
// Floating text over a character (damage numbers, notices): each entry is kept for its time and
// then dropped; at most the number given to Init is kept.
public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float stay;
		public float time;
		public System.Enum type;
	}

	// How long an entry shows when added with no stay time of its own.
	const float ShowTime = 1.5f;

	List<Entry> mList = new List<Entry>();
	int mMax = 0;

	public void Init(int maxCount)
	{
		mMax = maxCount;
	}

	// type is where it shows (the game's ShowHUDType).
	public void Add(object obj, Color c, float stayDuration, System.Enum type)
	{
		Entry e = new Entry();
		e.text = (obj == null) ? "" : obj.ToString();
		e.color = c;
		e.stay = stayDuration;
		e.time = 0f;
		e.type = type;
		mList.Add(e);
		if (mMax > 0 && mList.Count > mMax)
			mList.RemoveAt(0);
	}

	public void ClearAll()
	{
		mList.Clear();
	}

	/// <summary>
	/// Entries are only timed out here and nothing is drawn, unlike NGUI's HUDText, which shows
	/// each entry as a label.
	/// </summary>
	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			e.time += Time.deltaTime;
			if (e.time > e.stay + ShowTime)
				mList.RemoveAt(i);
		}
	}
}
