/*
 * Backend that makes no native calls. createIAP replies OK at once through the listener, and every
 * other request only stores the listener without replying. The on* methods forward a reply string,
 * tagged with its CallbackType, to the stored listener in the same way as AndroidRaven.
 */
using UnityEngine;
using LitJson;

namespace DraveLio.IAP
{
	internal sealed class IOSRaven : MonoBehaviour, IIAP
	{
		static IOSRaven _instance;
		
		static string objectName = "IOSRaven";
		
		/// <summary>
		/// Static here, so every IOSRaven component shares one listener, and each request replaces
		/// it.
		/// </summary>
		static OnCallback callback;
		
		private void Awake () {
		}
		
		public static IOSRaven Instance { 
			get {
				if (null == _instance) {
					_instance = FindObjectOfType(typeof(IOSRaven)) as IOSRaven;
					if (null == _instance) {
						_instance = new GameObject(objectName).AddComponent<IOSRaven>();
					}
				}
				
				return _instance ;
			}
		}
		
		public void createIAP(StoreType storeType, bool debuggable, OnCallback listener) {
			callback = listener;
			
			// Built with OK and Success and then serialized, so IAP.responseCreate parses it back
			// into a successful IAPResult.
			IAPResult result = new IAPResult(ResultCode.OK, "Success");
			callback.onResponse(CallbackType.CREATE, result.toJSONString());
		}
		
		public void createIAP(string storeType, bool debuggable, OnCallback listener) {
			callback = listener;

			IAPResult result = new IAPResult(ResultCode.OK, "Success");
			callback.onResponse(CallbackType.CREATE, result.toJSONString());
		}
		
		public void initialize (string applicationId, OnCallback listener) {
			callback = listener;
		}
		
		public void getRemainTransactions(OnCallback listener) {
			callback = listener;
		}
		
		public void consumeItems(string purchases, OnCallback listener) { 
			callback = listener;
		}
		
		public void purchase (long transactionId, string itemId, OnCallback listener) {
			callback = listener;
		}

		public void purchase (string itemInfo, long transactionId, OnCallback listener) {
			callback = listener;

			// itemInfo must be JSON; JSONParser.getValue yields null when the PRODUCT_ID key is
			// absent.
			string productId = JSONParser.getValue (ItemKeys.PRODUCT_ID, itemInfo);
		}

		public void skuList (string skuInfo, OnCallback listener) { 
			callback = listener;
		}
		
		/// <summary>
		/// A null reply throws at ToString, and calling any on* method before a request reaches a
		/// null listener.
		/// </summary>
		public void onCreateIAP(string response) {
			callback.onResponse(CallbackType.CREATE, response.ToString());
		}
		
		public void onInitialize(string response) {
			callback.onResponse(CallbackType.INITIALIZE, response.ToString());
		}
		
		public void onGetRemainTransactions(string response) {
			callback.onResponse(CallbackType.GETREMAIN, response.ToString());
		}
		
		public void onConsumeItems(string response) {
			callback.onResponse(CallbackType.CONSUME, response.ToString());
		}
		
		public void onPurchase(string response) {
			callback.onResponse(CallbackType.PURCHASE, response.ToString());
		}
		
		public void onSkuList(string response) {
			callback.onResponse(CallbackType.SKULIST, response.ToString());
		}
	}
}
