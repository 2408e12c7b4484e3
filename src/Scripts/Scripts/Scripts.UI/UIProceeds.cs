/*
 * Shows up to three recent text lines, replays each line's TweenAlpha when it changes, and
 * repositions the table after every update.
 */
using UnityEngine;

public class UIProceeds : UIWindow  {
	private UITable Table;
	private UILabel[] label = new UILabel[3];
	private TweenAlpha[] Ta = new TweenAlpha[3];


	private bool bInit = false;
	private int Count = 0;
	private void InitCompent()
	{
		if(!bInit)
		{
			bInit = true;
			Table = transform.FindChild("Table").GetComponent<UITable>();
			for(int i=0;i<3;i++)
			{
				label[i] = transform.FindChild("Table/Label"+(i+1).ToString()).GetComponent<UILabel>();
				Ta[i] = label[i].transform.GetComponent<TweenAlpha>();
			}
		}
	}
	public void SetInfo(string str)
	{
		InitCompent();

		// The first three calls fill slots 0 to 2. After that, each new line goes into slot 0,
		// older lines shift down, and slot 2's old text is dropped.
		if(Count < 3)
		{
			label[Count].text = str;
			Ta[Count].Reset();
			Ta[Count].enabled = true;
			Count ++;
		}
		else
		{
			label[2].text = label[1].text;
			label[1].text = label[0].text;
			label[0].text = str;
			Ta[0].Reset();
			Ta[0].enabled = true;
		}
		Table.repositionNow = true ;
	}

	private void ShowEnd()
	{
		// Frees one slot, never going below 0.
		Count --;
		if(Count < 0)
		{
			Count = 0 ;
		}
	}
}
