/*
 * Static entry point for the purchase API. Each public call stores its listener in a per-operation
 * static field, then forwards to the IIAP backend together with one shared Response object. The
 * backend answers through Response.onResponse, which uses the CallbackType to route the reply
 * string to a response* method. That method parses the reply into an IAPResult and, on success,
 * into Purchase or IAPSku lists, then calls the stored listener. Only createIAP and skuList bind
 * the backend, always to AndroidRaven through checkIAP, so one of them must run before initialize,
 * getRemainTransactions, consumeItems or purchase.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace DraveLio.IAP
{
	public sealed class IAP
	{
		private IIAP iap;
		private StoreType type;
		public IAP () {
			
		}

		static private IAP _instance;
		
		/// <summary>
		/// Lazily creates the single IAP, checking again under lockInstance so that two threads
		/// cannot both create one.
		/// </summary>
		static internal IAP instance {
			get {
				if (_instance == null) {
					lock(lockInstance) {
						if (_instance == null) {
							_instance = new IAP();
						}
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Receives every backend reply and dispatches it by CallbackType; replies of any other
		/// type are dropped.
		/// </summary>
		private class Response : OnCallback
		{
			public void onResponse(CallbackType type, string response)
			{
				switch (type) {
				case CallbackType.CREATE:
					responseCreate(response);
					break;
				case CallbackType.INITIALIZE:
					responseInitialize(response);
					break;
				case CallbackType.GETREMAIN:
					responseGetRemainTransactions(response);
					break;
				case CallbackType.CONSUME:
					responseConsume(response);
					break;
				case CallbackType.PURCHASE:
					responsePurchase(response);
					break;
				case CallbackType.SKULIST:
					responseSkuList(response);
					break;
				default:
					break;
				}
			}
		}
		
		static Response response = new Response ();
		/// <summary>
		/// There is one listener per kind of request. A second request of the same kind made before
		/// the first reply replaces the listener, so both replies reach the newer one.
		/// </summary>
		static OnCreateIAPListener createIAPListener = null;
		static OnInitializeListener initializeListener = null;
		static OnPurchaseListener purchaseListener = null;
		static OnGetRemainTransactionsListener getRemainTransactionListener = null;
		static OnConsumeItemsListener consumeListener = null;
        static OnSkuListener skuListener = null;

		static string VERSION = "1.2.1";
		
		/// <summary>
		/// Keeps a backend that is already bound, so the first binding stays for the life of the
		/// singleton.
		/// </summary>
		private static void checkIAP() {
			if (instance.iap == null) {
				instance.iap = AndroidRaven.Instance;
			}
		}

		static object lockInstance = new object ();
		
		public static string getVersion() {
			return VERSION;
		}

		/// <summary>
		/// Returns true as soon as the request is handed on; the real outcome arrives later through
		/// listener.onCreateIAP.
		/// </summary>
		public static bool createIAP(StoreType type, bool debuggable, OnCreateIAPListener listener)
		{
			checkIAP ();
			createIAPListener = listener;
			instance.iap.createIAP (type, debuggable, response);
		
			return true;
		}

		public static bool createIAP(string type, bool debuggable, OnCreateIAPListener listener)
		{
			checkIAP ();
			createIAPListener = listener;
			instance.iap.createIAP (type, debuggable, response);
			return true;
		}

		public static void initialize (string applicationId, OnInitializeListener listener)
		{
			initializeListener = listener;
            instance.iap.initialize(applicationId, response);
		}

		public static void getRemainTransactions (OnGetRemainTransactionsListener listener)
		{
			getRemainTransactionListener = listener;
			instance.iap.getRemainTransactions(response);
		}

		public static void consumeItems (List<Purchase> purchases, OnConsumeItemsListener listener)
		{
			consumeListener = listener;
			// When there is nothing to consume, the listener gets OK at once and the backend is
			// never called.
			if (purchases == null || purchases.Count <= 0)
			{
				IAPResult result = new IAPResult(ResultCode.OK, "Success");
				consumeListener.onConsumeItems(result);
				return;
			}
			try {        
                StringBuilder sb = new StringBuilder();
                JsonWriter writer = new JsonWriter(sb);
                writer.WriteArrayStart();
                // Writes every purchase into one JSON array, so two purchases give [{...},{...}],
                // each with the fields of Purchase.toJSONWriter.
                for (int i = 0; i < purchases.Count; i++) {
					Purchase p = purchases[i];
					p.toJSONWriter (ref writer);
				}
				writer.WriteArrayEnd();
				instance.iap.consumeItems(sb.ToString(), response);
			} catch (Exception e) {
                IAPResult result = new IAPResult(ResultCode.EXCEPTION_OCCURE, "Exception error" + e.ToString());
                consumeListener.onConsumeItems(result);
            }
		}

		public static void purchase(long transactionId, string productId, OnPurchaseListener listener)
		{
			purchaseListener = listener;
			instance.iap.purchase (transactionId, productId, response);
		}

		public static void purchase(string productInfo, long transactionId, OnPurchaseListener listener)
		{
			purchaseListener = listener;
			
			instance.iap.purchase (productInfo, transactionId, response);
		}

        public static void skuList(int expirehour, string gameCode, string storeType, string nationCode, string langCode, OnSkuListener listener)
        {
            checkIAP();

            skuListener = listener;

            // gameCode and storeType must be non-empty; otherwise the listener gets
            // PARAMETER_INVALIDATE and a null list, and the backend is not called.
            if (gameCode == null || gameCode.Length <= 0 || storeType == null || storeType.Length <= 0)
            {
                IAPResult result = new IAPResult(ResultCode.PARAMETER_INVALIDATE, "Invailid parameter. Check your parameter.");
                skuListener.onSkuList(result, null);
                return;
            }

            try
            {
                StringBuilder sb = new StringBuilder();
                JsonWriter writer = new JsonWriter(sb);
                writer.WriteObjectStart();
                writer.WritePropertyName(IAPSku.PARAM_EXPIRE_HOUR);
                writer.Write(expirehour);

                writer.WritePropertyName(IAPSku.PARAM_GAME_CD);
                writer.Write(gameCode);

                writer.WritePropertyName(IAPSku.PARAM_STORE_CD);
                writer.Write(storeType);

                writer.WritePropertyName(IAPSku.PARAM_NATION_CD);
                // Null nation and language codes are sent as empty strings, so the request always
                // carries all five keys, for example expireHour 24, gameCd "g", storeCd "s",
                // nationCd "" and langCd "".
                writer.Write((nationCode == null) ? "" : nationCode);

                writer.WritePropertyName(IAPSku.PARAM_LANG_CD);
                writer.Write((langCode == null) ? "" : langCode);

                writer.WriteObjectEnd();

                instance.iap.skuList(sb.ToString(), response);
            }
            catch (Exception e)
            {
                IAPResult result = new IAPResult(ResultCode.EXCEPTION_OCCURE, "Exception error" + e.ToString());
                skuListener.onSkuList(result, null);
            }
        }
		
		static void responseCreate(string response)
		{
			IAPResult result = new IAPResult (response);
			createIAPListener.onCreateIAP (result);
		}

		static void responseInitialize(string response)
		{
			IAPResult result = new IAPResult (response);
			initializeListener.onInitialize (result);
		}

		/// <summary>
		/// On a success code, reads each object of the purchases array into a Purchase; on a
		/// failure code the listener gets the result with an empty list, not a null one.
		/// </summary>
		static void responseGetRemainTransactions(string response)
		{
			IAPResult result = new IAPResult (response);
			List<Purchase> purchases = new List<Purchase>();
			if (result.isSuccess()) {
				try
				{
					ArrayList arr = JSONParser.getArray("purchases", response);
					foreach(Hashtable purchase in arr)
					{
						string transactionId = purchase[Purchase.KEY_TRANACTIONID].ToString();
						string productId = purchase[Purchase.KEY_ITEMID].ToString();
						string transactionIdOnMarket = purchase[Purchase.KEY_TRANACTIONID_ONMARKET].ToString();
						// purchaseData arrives Base64 encoded and is decoded to UTF-8 text before
						// the Purchase is built.
						byte[] dec = Convert.FromBase64String(Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(purchase[Purchase.KEY_PURCHASEDATA].ToString())));
						string purchaseData = Encoding.UTF8.GetString(dec);
						string receipt = purchase[Purchase.KEY_RECEIPT].ToString();
						string signature = purchase[Purchase.KEY_SIGNATURE].ToString();
						
						Purchase buyItem = new Purchase(Int64.Parse(transactionId),productId,transactionIdOnMarket,purchaseData,receipt,signature);
						purchases.Add(buyItem);
					}
				}
				catch (Exception e) {
                    // A missing key, a non-numeric transactionId or bad Base64 in any single entry
                    // drops the whole list: the listener gets EXCEPTION_OCCURE and null.
                    IAPResult resultEX = new IAPResult(ResultCode.EXCEPTION_OCCURE, "Exception occured");
                    getRemainTransactionListener.onGetRemainTransactions(resultEX, null);
                    Console.WriteLine(e.ToString());
                    return;
                }
			}
			getRemainTransactionListener.onGetRemainTransactions (result, purchases);
		}

		static void responseConsume(string response)
		{
			IAPResult result = new IAPResult (response);
			consumeListener.onConsumeItems (result);
		}

		static void responsePurchase(string response)
		{
			string purchase = null;
			Purchase out_purchase = null;
			IAPResult result = new IAPResult (response);
			if (result.isSuccess ()) {
				try {
					JsonData jdRes = JsonMapper.ToObject (response);
					// JSONParser.getValue returns the text of the scalar value right after the
					// key, so the purchase is expected as a string that holds the purchase JSON.
					purchase = JSONParser.getValue ("purchase", response);
					out_purchase = new Purchase (purchase);
				}
				catch (Exception e) {
					IAPResult resultEX = new IAPResult(ResultCode.EXCEPTION_OCCURE, "Exception occured");
					purchaseListener.onPurchase(resultEX, null);
					Console.WriteLine(e.ToString());
					return;
				}
			}
			// For a failure code the listener gets the parsed result with a null purchase.
			purchaseListener.onPurchase (result, out_purchase);
		}

        static void responseSkuList(string response)
        {
            IAPResult result = new IAPResult(response);
            List<IAPSku> skus = new List<IAPSku>();
            if (result.isSuccess())
            {
                try
                {
                    // getArray returns every value as a string, so amount is parsed back with
                    // double.Parse; an empty or non-numeric amount ends in the exception branch.
                    ArrayList arr = JSONParser.getArray("skulist", response);
                    foreach (Hashtable sku in arr)
                    {
                        string productId = sku[IAPSku.PARAM_PRODUCT_ID].ToString();
                        string marketId = sku[IAPSku.PARAM_MARKET_ID].ToString();
                        double amount = double.Parse(sku[IAPSku.PARAM_AMOUNT].ToString());
                        string currencyCd = sku[IAPSku.PARAM_CURRENCY_CD].ToString();
                        string currencySymbol = sku[IAPSku.PARAM_CURRENCY_SMB].ToString();
                        string dispName = sku[IAPSku.PARAM_DISP_NAME].ToString();
                        string dispNote = sku[IAPSku.PARAM_DISP_NOTE].ToString();

                        IAPSku item = new IAPSku(productId,marketId,amount,currencyCd,currencySymbol,dispName,dispNote);
                        skus.Add(item);
                    }
                }
                catch (Exception e)
                {
                    IAPResult resultEX = new IAPResult(ResultCode.EXCEPTION_OCCURE, "Exception occured");
                    skuListener.onSkuList(resultEX, null);
                    Console.WriteLine(e.ToString());
                    return;
                }
            }
            // As in the other handlers, a failure code gives the listener an empty list here.
            skuListener.onSkuList(result, skus);
        }
    }
}
