// Stand-in for Mobile payment SDK (Java bridge callbacks): a small replacement with the members the game calls.
using UnityEngine;
public interface OnCommVerifyListener
{
	void onCommVerify(int resCode);
}
