/*
 * Drives in-app payments through the static IAP API and receives every outcome on this one
 * component, which is passed as the listener to each call. A purchase starts in PayMoney and ends
 * in onPurchase, which makes the bought item the only entry in mpurchases. A successful
 * onCommVerify then consumes that list. Leftover transactions fetched by InitIAP arrive in
 * onGetRemainTransactions, which refills mpurchases and consumes them at once. Store
 * initialization waits for onCommInitialize to report a zero code. Most callbacks log their
 * response code and message through GUIUpdate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using DraveLio.IAP;
using LitJson;

/// <summary>
/// Implementing every callback interface lets the same object be passed as this to each IAP call
/// and receive all of its results.
/// </summary>
public class KAKAOIAPManager : MonoBehaviour
								, OnInitializeListener
								, OnGetRemainTransactionsListener
								, OnCreateIAPListener
								, OnPurchaseListener
								, OnConsumeItemsListener
								, OnSkuListener
								, OnCommInitListener
								, OnCommVerifyListener
								, OnCommConsumeListener
{
	public static string appId = string.Empty;
	/// <summary>
	/// Changed here only through SetCanPay, which also dismisses the server wait indicator.
	/// </summary>
	public static bool CanPay = false;
	private static bool bInit = false;
	private string stringToEdit = string.Empty;
	private string storeType = string.Empty;
	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken, and a later instance
	/// overwrites an earlier one.
	/// </summary>
	public static KAKAOIAPManager instance;
	public static StoreType storeType2;


	private bool debuggable = true;
	private string gameCode = "unitysample";

	/// <summary>
	/// Holds the purchases waiting to be consumed and is shared by onGetRemainTransactions,
	/// onPurchase and onCommVerify; each new batch replaces the old one rather than adding to it.
	/// It is created in Start, so callbacks that touch it rely on Start having already run.
	/// </summary>
	private List<Purchase> mpurchases;

	void Awake()
	{
		instance = this;
	}

	public static KAKAOIAPManager Instance
	{
		get
		{
			return instance;
		}
	}

	public static void SetCanPay(bool canPay)
	{
		CanPay = canPay;
		UnitySingleton<UIManager>.Instance.ShowServerWait( false );
	}

	// Use this for initialization
	void Start () 
	{
		System.Console.WriteLine("IAP Start()");

		mpurchases = new List<Purchase>();
	}


	void Update() 
	{
	}

	/// <summary>
	/// Asks the store for transactions that were left unconsumed; the answer arrives in
	/// onGetRemainTransactions.
	/// </summary>
	void InitIAP()
	{
		if ( !bInit )
			bInit = true;

		if( bInit )
			IAP.getRemainTransactions(this);
	}


	Vector2 scrollViewVector = Vector2.zero;
	void GUIUpdate(string message)
	{
		TestLog.Log( message );
	}

	/// <summary>
	/// Sends one JSON object with three fields: the product id, a fixed amount of 1 and the user
	/// key. For example, product "gem_10" with transaction 42 sends those three fields, and 42 is
	/// passed alongside. The outcome arrives in onPurchase.
	/// </summary>
	public void PayMoney(string productId, long transactionId)
	{
		StringBuilder result = new StringBuilder();
		JsonWriter writer = new JsonWriter(result);
		writer.WriteObjectStart();

		writer.WritePropertyName( ItemKeys.PRODUCT_ID );
		writer.Write( productId );

		writer.WritePropertyName( ItemKeys.AMOUNT );
		writer.Write( 1);

		writer.WritePropertyName(ItemKeys.ACCOUNT_SEQ);
		writer.Write( UnitySingleton<GameApp>.Instance.ObneNixUserKey );

		writer.WriteObjectEnd();
		IAP.purchase(result.ToString(), transactionId, this);
	}
	
	/// <summary>
	/// A resCode of zero means success, and only then is the store initialized with the application
	/// id the server supplied; its result comes back in onInitialize.
	/// </summary>
	public void onCommInitialize(int resCode, string applicationId, long transactionId)
	{
		if (resCode == 0)
		{
			IAP.initialize(applicationId, this);
		} else {

            GUIUpdate("server initialize failed : " + resCode);
		}
	}
	
	/// <summary>
	/// On success, consumes whatever mpurchases holds at that moment: the single item from
	/// onPurchase or the batch from onGetRemainTransactions. Non-zero codes are ignored.
	/// </summary>
	public void onCommVerify(int resCode)
	{
		if (resCode == 0)
		{
			GUIUpdate("server verify success");
            IAP.consumeItems(mpurchases, this);
		}
	}
	
	public void onCommConsume(int resCode)
	{
		if (resCode == 0)
		{
            GUIUpdate("server consume success");
		} else {

            GUIUpdate("server consume failed : " + resCode);
		}
	}
	
	public void onCreateIAP(IAPResult result)
	{
		System.Console.WriteLine ("BillManager-onCreateIAP");
		string str = string.Format("onCreateIAP > result : {0} + {1}", result.getResponse(), result.getMessage());
		System.Console.WriteLine (str);
		GUIUpdate (str);
	}
	
	public void onInitialize(IAPResult result)
	{
		System.Console.WriteLine ("BillManager-onInitialize");
		string str = string.Format("onInitialize > result : {0} + {1}", result.getResponse(), result.getMessage());
		System.Console.WriteLine (str);
		GUIUpdate (str);
	}
	
	public void onGetRemainTransactions(IAPResult result, List<Purchase> purchases)
	{
		System.Console.WriteLine ("BillManager-onGetRemainTransactions");
		string str = string.Format("onGetRemainTransactions > result : {0} + {1}", result.getResponse(), result.getMessage());
		System.Console.WriteLine (str);
		GUIUpdate (str);

		// A failed result or a null or empty list leaves mpurchases untouched.
		if (result.isSuccess() && purchases != null && purchases.Count > 0)
		{
		    // Clearing first makes the list hold exactly this batch, so three pending purchases
		    // give three entries and nothing carries over from earlier.
		    mpurchases.Clear();
			
            StringBuilder remainResult = new StringBuilder();
            JsonWriter w = new JsonWriter(remainResult);
            
            w.WriteArrayStart();
            for (int i = 0; i < purchases.Count; i++)
            {
                var purchase = purchases[i];
                mpurchases.Add(purchase);
                
                System.Console.WriteLine ("purchase.toJSONString() : " + purchase.toJSONString ());
                purchase.toJSONWriter(ref w);
            }
            w.WriteArrayEnd();
            
            // All pending items are consumed in one call, and the outcome is reported to
            // onConsumeItems.
            IAP.consumeItems(mpurchases, this);
		}
	}
	
	public void onConsumeItems(IAPResult result)
	{
		System.Console.WriteLine ("BillManager-onConsumeItems");
		string str = string.Format("onConsumeItems > result : {0} + {1}", result.getResponse(), result.getMessage());
		System.Console.WriteLine (str);
		GUIUpdate (str);
		
		StringBuilder consumeResult = new StringBuilder();
		JsonWriter w = new JsonWriter(consumeResult);
		
		w.WriteArrayStart();
		for (int i = 0; i < mpurchases.Count; i++)
		{
		    w.WriteObjectStart();
            w.WritePropertyName( Purchase.KEY_TRANACTIONID );
		    w.Write(mpurchases[i].getTransactionId().ToString());
            w.WriteObjectEnd();
		}        
		w.WriteArrayEnd();
	}
	
	/// <summary>
	/// The wait indicator is hidden before the result is checked, so the UI is released whether the
	/// purchase failed or succeeded.
	/// </summary>
	public void onPurchase( IAPResult result, Purchase purchase)
	{
		UnitySingleton<UIManager>.Instance.ShowServerWait( false );

		System.Console.WriteLine ("BillManager-onPurchase");
		string str = string.Format("onPurchase > result : {0} + {1}", result.getResponse(), result.getMessage());
		System.Console.WriteLine (str);
		GUIUpdate (str);
		if (result.isSuccess())
		{
            GUIUpdate (purchase.toJSONString ());
		
		    // Resetting the list to just this purchase means a later successful onCommVerify
		    // consumes only this item.
		    mpurchases.Clear();
            mpurchases.Add(purchase);
            
            StringBuilder purchaseResult = new StringBuilder();
            JsonWriter w = new JsonWriter(purchaseResult);
            
            w.WriteArrayStart ();
            w.WriteObjectStart ();
            w.WritePropertyName(Purchase.KEY_TRANACTIONID);
            w.Write(purchase.getTransactionId().ToString());

            w.WritePropertyName(Purchase.KEY_TRANACTIONID_ONMARKET);
            w.Write(purchase.getTransactionIdOnMarket());
            
            w.WritePropertyName(Purchase.KEY_PRODUCTID);
            w.Write(purchase.getProductId());
            
            w.WritePropertyName(Purchase.KEY_PURCHASEDATA);
            w.Write(purchase.getPurchaseData());
            
            w.WritePropertyName (Purchase.KEY_SIGNATURE);
            w.Write(purchase.getSignature());
            
            w.WritePropertyName (Purchase.KEY_RECEIPT);
            w.Write(purchase.getReceipt());
            
            w.WriteObjectEnd ();
            w.WriteArrayEnd ();
		}
		
	}
	
	public void onSkuList(IAPResult result, List<IAPSku> skuList)
	{
		System.Console.WriteLine ("BillManager-onSkuList");
		string str = string.Format("onSkuList > result : {0} + {1}", result.getResponse(), result.getMessage());
		System.Console.WriteLine (str);
		GUIUpdate (str);
		
		// Only a successful, non-empty list is logged item by item; otherwise just the response
		// line is shown.
		if (result.isSuccess() && skuList != null && skuList.Count > 0)
		{
            for (int i = 0; i < skuList.Count; i++)
            {
                System.Console.WriteLine ("item_name : " + skuList[i].getDispName ());
                System.Console.WriteLine ("item_no   : " + skuList[i].getProductId ());
                System.Console.WriteLine ("item_amt  : " + skuList[i].getAmount ());
                System.Console.WriteLine ("item_ccd  : " + skuList[i].getCurrencyCd ());
                System.Console.WriteLine ("item_smb  : " + skuList[i].getCurrencySymbol ());
                System.Console.WriteLine ("item_note : " + skuList[i].getDispNote ());
                
            	GUIUpdate (skuList[i].getDispName () + "->" + skuList[i].getDispNote ());
            }			
		}
	}
}
