/*
 * Shows a UILabel text with trailing dots that grow every 0.3 seconds: after SetTips, Update steps
 * through ".", ".." and "..." and then back to the bare text, a 1.2-second cycle.
 */
using UnityEngine;


public class HelperTips : MonoBehaviour {

	UILabel lab;
	string data;
	// Use this for initialization
	public void SetTips (string data) {
		lab = GetComponent<UILabel> ();
		if (lab != null) {
			this.data = data;
			lab.text = data;
		}

		bInit = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (bInit) {
			temp += Time.deltaTime;
			if(temp > 0.3f)
			{
				SetStep();
				temp = 0;
			}

		}
	}

	void SetStep() {
		if (lab != null) {
			step ++;
			switch (step) {
				case 0:
				lab.text = data;
				break;
				case 1:
				lab.text = data+".";
				break;
				case 2:
				lab.text = data+"..";
				break;
				case 3:
				lab.text = data+"...";
				break;
				default:
				lab.text = data;
				step = 0;
				break;
			}
		}
	}
	private bool bInit = false;
	private float temp = 0;
	private int step = 0;
	
	/// <summary>
	/// Disabling stops the animation and clears the text, so SetTips must be called again after
	/// re-enabling.
	/// </summary>
	void OnDisable()
	{
		bInit = false;
		data = string.Empty;
		temp = 0;
		step = 0;
	}
}
