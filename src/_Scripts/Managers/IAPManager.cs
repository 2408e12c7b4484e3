/*
 * Holds a static pay-availability flag; setting it also hides the server wait indicator.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	private static string[] ProductIdentifiers = null;

	private static bool bInit;

	public static bool CanPay;

	public static void SetCanPay(bool canPay)
	{
		IAPManager.CanPay = canPay;
		UnitySingleton<UIManager>.Instance.ShowServerWait(false);
	}
}
