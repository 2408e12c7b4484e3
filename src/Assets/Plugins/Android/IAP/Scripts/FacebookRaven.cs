/*
 * Stands in for the purchase API without making native calls. Most requests only store the
 * listener and never reply. Purchase by transaction id and item id replies at once with
 * NO_SUPPORTED_API, and purchase with item JSON checks the account and product ids and replies
 * only when one of them is empty. initialize and the JSON purchase save the application id, user
 * id, item id and transaction id that makePurchaseData later writes into a Purchase, so both must
 * run before it.
 */
using System.Text;
using UnityEngine;
using LitJson;

namespace DraveLio.IAP
{
	internal sealed class FacebookRaven : MonoBehaviour, IIAP
	{
		static FacebookRaven _instance;
		
		static string objectName = "FacebookRaven";
		
		private OnCallback callback;

		private string applicationId;
		private long transactionId;
		private string userId;
		private string itemId;
		
		private void Awake () {
		}

		public static FacebookRaven Instance { 
			get {
				if (null == _instance) {
					_instance = FindObjectOfType(typeof(FacebookRaven)) as FacebookRaven;
					if (null == _instance) {
						_instance = new GameObject(objectName).AddComponent<FacebookRaven>();
					}
				}
				
				return _instance ;
			}
		}
		
		public void createIAP(StoreType storeType, bool debuggable, OnCallback listener) {
			this.callback = listener;
		}
		
		public void createIAP(string storeType, bool debuggable, OnCallback listener) {
			this.callback = listener;
		}
		
		public void initialize (string applicationId,  OnCallback listener) {
			this.applicationId = applicationId;
			this.callback = listener;
		}
		
		public void getRemainTransactions(OnCallback listener) {
			this.callback = listener;
		}

		public void consumeItems(string purchases, OnCallback listener) { 
			this.callback = listener;
		}
		
		public void purchase (long transactionId, string itemId, OnCallback listener) {
			this.itemId = itemId;
			this.callback = listener;
			IAPResult result = new IAPResult(ResultCode.NO_SUPPORTED_API, "This API is not supported in this market.");
			callback.onResponse (CallbackType.PURCHASE, result.toJSONString());
		}

		public void purchase (string itemInfo, long transactionId, OnCallback listener) {
			this.transactionId = transactionId;
			this.callback = listener;
			
			// itemInfo must be a JSON object; its ACCOUNT_SEQ value becomes the user id and its
			// PRODUCT_ID value becomes the item id.
			JsonData jsonProduct = JsonMapper.ToObject (itemInfo);
			userId = jsonProduct [ItemKeys.ACCOUNT_SEQ].ToString ();
			itemId = jsonProduct [ItemKeys.PRODUCT_ID].ToString ();
			
			if (userId == null || userId.Length <= 0 ||
			    itemId == null || itemId.Length <= 0) {
				IAPResult resultE =  new IAPResult(ResultCode.PARAMETER_INVALIDATE, "Invailid intent data on purchase request activity. Check your parameter.");
				callback.onResponse(CallbackType.PURCHASE, resultE.toJSONString());
			}
		}
		
		public void skuList (string skuInfo, OnCallback listener) { 
			this.callback = listener;
		}

		/// <summary>
		/// Turns a payment reply object into Purchase JSON. payment_id becomes the market
		/// transaction id, signed_request is used as both receipt and signature, and purchaseData
		/// is a new object holding the saved application and user ids plus amount, currency,
		/// quantity and status, each written as a string, so an amount of 1.99 becomes "1.99".
		/// </summary>
		public string makePurchaseData(ref JsonData data)
		{
			string paymentId = string.Empty;
			string json = string.Empty;
			paymentId = data ["payment_id"].ToString ();
			json = data ["signed_request"].ToString ();
			
			StringBuilder sb = new StringBuilder();
			LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
			writer.WriteObjectStart();
			writer.WritePropertyName("applicationId");
			writer.Write (applicationId);
			writer.WritePropertyName("userId");
			writer.Write (userId);
			writer.WritePropertyName("amount");
			writer.Write (data ["amount"].ToString ());
			writer.WritePropertyName("currency");
			writer.Write (data ["currency"].ToString ());
			writer.WritePropertyName("quantity");
			writer.Write (data ["quantity"].ToString ());
			writer.WritePropertyName("status");
			writer.Write (data ["status"].ToString ());
			writer.WriteObjectEnd();
			
			Purchase p = new Purchase (transactionId, itemId, paymentId, sb.ToString (), json, json);
			
			return p.toJSONString();
		}
	}
}
