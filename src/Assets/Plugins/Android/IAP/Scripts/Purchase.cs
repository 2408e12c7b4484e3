/*
 * Holds one purchase record: transaction id, item id, market transaction id, purchase data,
 * receipt and signature. A record is built from values or from reply JSON. It is written back to
 * JSON either as a standalone string or into a caller's writer, which lets IAP.consumeItems put
 * several records into one array.
 */
using System;
using System.Text;

namespace DraveLio.IAP
{
	public class Purchase : IPurchase
	{
		/// <summary>
		/// tId and productId are written as duplicates of transactionId and itemId; only
		/// transactionId and itemId, with productId as a fallback, are read back.
		/// </summary>
		public static string KEY_TID = "tId";
		public static string KEY_TRANACTIONID = "transactionId";
		public static string KEY_ITEMID = "itemId";
		public static string KEY_PRODUCTID = "productId";
		public static string KEY_TRANACTIONID_ONMARKET = "marketTID";
		public static string KEY_PURCHASEDATA = "purchaseData";
		public static string KEY_SIGNATURE = "signature";
		public static string KEY_RECEIPT = "receiptData";
		
		private long transactionId;
		private string itemId = string.Empty;
		private string transactionIdOnMarket = string.Empty;
		private string purchaseData = string.Empty;
		private string receipt = string.Empty;
		private string signature = string.Empty;
		
		public Purchase(long transactionId, string productId, string transactionIdOnMarket, string purchaseData, string receipt, string signature)
		{
			this.transactionId = transactionId;
			this.itemId = productId;
			this.transactionIdOnMarket = transactionIdOnMarket;
			this.signature = signature;
			this.receipt = receipt;
			this.purchaseData = purchaseData;
		}

		/// <summary>
		/// A null json leaves transactionId at 0 and every string empty; a missing transactionId
		/// key gives null, which Convert.ToInt64 turns into 0.
		/// </summary>
		public Purchase(string json) 
		{
			if (json == null) {
				return;
			}
			try {
				transactionId = Convert.ToInt64(JSONParser.getValue(KEY_TRANACTIONID, json));
				itemId = JSONParser.getValue(KEY_ITEMID, json);
				// Replies may carry the item under either key; itemId wins when it is present and
				// non-empty.
				if (itemId == null || itemId.Length <= 0) {
					itemId = JSONParser.getValue(KEY_PRODUCTID, json);
				}

				transactionIdOnMarket	= JSONParser.getValue(KEY_TRANACTIONID_ONMARKET, json);
				purchaseData			= JSONParser.getValue(KEY_PURCHASEDATA, json);
				signature				= JSONParser.getValue(KEY_SIGNATURE, json);
				receipt 				= JSONParser.getValue(KEY_RECEIPT, json);
			} catch(Exception e) {
				// A parse failure is only logged; fields read before it keep their values and the
				// rest keep their defaults.
				Console.WriteLine(e.ToString());
			}
		}
		
		public long getTransactionId()
		{
			return transactionId;
		}
		
		public string getItemId()
		{
			return itemId;
		}

		/// <summary>
		/// Returns the same value as getItemId, since the record stores one item id under both
		/// names.
		/// </summary>
		public string getProductId()
		{
			return itemId;
		}
		
		public string getTransactionIdOnMarket()
		{
			return transactionIdOnMarket;		
		}
		
		public string getPurchaseData()
		{
			return purchaseData;	
		}
		
		public string getSignature()
		{
			return signature;		
		}
		
		public string getReceipt()
		{
			return receipt;
		}

		/// <summary>
		/// Writes transactionId as a string under two keys; id 42 with item gem gives
		/// {"transactionId":"42","tId":"42","itemId":"gem","productId":"gem",...}, and the JSON
		/// constructor's Convert.ToInt64 reads "42" back as 42.
		/// </summary>
		public string toJSONString()
		{
			StringBuilder sb = new StringBuilder();
			LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
			writer.WriteObjectStart();
			writer.WritePropertyName(KEY_TRANACTIONID);
			writer.Write(Convert.ToString(transactionId));
			writer.WritePropertyName(KEY_TID);
			writer.Write(Convert.ToString(transactionId));
			writer.WritePropertyName(KEY_ITEMID);
			writer.Write(itemId);
			writer.WritePropertyName(KEY_PRODUCTID);
			writer.Write(itemId);
			writer.WritePropertyName(KEY_TRANACTIONID_ONMARKET);
			writer.Write(transactionIdOnMarket);
			writer.WritePropertyName(KEY_PURCHASEDATA);
			writer.Write(purchaseData);
			writer.WritePropertyName(KEY_SIGNATURE);
			writer.Write(signature);
			writer.WritePropertyName(KEY_RECEIPT);
			writer.Write(receipt);
			writer.WriteObjectEnd();
			
			return sb.ToString();
		}

		/// <summary>
		/// Writes the same object as toJSONString into the given writer; the caller owns the
		/// surrounding array or object.
		/// </summary>
		public void toJSONWriter(ref LitJson.JsonWriter writer)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName(KEY_TRANACTIONID);
			writer.Write(Convert.ToString(transactionId));
			writer.WritePropertyName(KEY_TID);
			writer.Write(Convert.ToString(transactionId));
			writer.WritePropertyName(KEY_ITEMID);
			writer.Write(itemId);
			writer.WritePropertyName(KEY_PRODUCTID);
			writer.Write(itemId);
			writer.WritePropertyName(KEY_TRANACTIONID_ONMARKET);
			writer.Write(transactionIdOnMarket);
			writer.WritePropertyName(KEY_PURCHASEDATA);
			writer.Write(purchaseData);
			writer.WritePropertyName(KEY_SIGNATURE);
			writer.Write(signature);
			writer.WritePropertyName(KEY_RECEIPT);
			writer.Write(receipt);
			writer.WriteObjectEnd();
		}
	}
}
