/*
 * Sends in-app purchase requests to a remote server as form-style POST bodies and hands a result
 * code to a listener. The expected order is initialize, which returns applicationId and
 * transactionId, then verify with that applicationId and the purchase data, then consume with the
 * transaction ids. Every request carries the same fixed user fields. The listener gets -1 when the
 * request fails, and otherwise the server's resCode.
 */
using System;

using LitJson;

public class IAPComm
{
	private static string mUrl_init = "http://203.0.113.10:8080/samplegame/initialize";
	private static string mUrl_verify =  "http://203.0.113.10:8080/samplegame/verify";
	private static string mUrl_consume = "http://203.0.113.10:8080/samplegame/consume";
	
	private static string mUserType = "obnenix";
	private static string mUserKey = "123456789";
	private static string mUserPhoneNumber = "01000000000";
	
	public static void sendInitialize(string storeType, string gameCode, string itemId, OnCommInitListener listener)
	{
		// -999 is only an initial value, and every path below overwrites it before the listener is
		// called.
		int resultCode = -999;
		long transactionId = 0;					
		string applicationId = string.Empty;
			
		string postParam = string.Format("CheckType=POST&StoreType={0}&GameCode={1}&ItemId={2}&UserType={3}&UserKey={4}&UserPhoneNumber={5}&userIP={6}", 
			storeType, gameCode, itemId, mUserType, mUserKey, mUserPhoneNumber, "0.0.0.0");					
				
		Console.WriteLine("request server initialize : " + postParam);
		
		WebRequestHelper webRequest = WebRequestHelper.RequestPost(mUrl_init, postParam);

		if( webRequest.Result ){
			JsonData responseObject = JsonMapper.ToObject(webRequest.Response);
			
			// Convert throws on a non-numeric value, and then the listener is not called. When the
			// request fails, transactionId and applicationId stay 0 and empty.
			resultCode = Convert.ToInt32(responseObject["resCode"].ToString());
			transactionId = Convert.ToInt64(responseObject["transactionId"].ToString());
			applicationId = responseObject["applicationId"].ToString();
				
			Console.WriteLine("response server initialize : " + responseObject.ToString() );
		}else{
			resultCode = -1;
		}
		
		listener.onCommInitialize(resultCode, applicationId, transactionId);
	}
				
	public static void sendVerify(string storeType, string applicationId, string data, OnCommVerifyListener listener)
	{
		int resultCode = -999;
		
		string postParam = string.Format("CheckType=POST&StoreType={0}&ApplicationId={1}&UserType={2}&UserKey={3}&UserPhoneNumber={4}&Purchases={5}", 
			storeType, applicationId, mUserType, mUserKey, mUserPhoneNumber, data);				
		
		Console.WriteLine("request server verify : " + postParam);
		
		WebRequestHelper webRequest = WebRequestHelper.RequestPost(mUrl_verify, postParam);
		
		if( webRequest.Result ){
			JsonData responseObject = JsonMapper.ToObject(webRequest.Response);
			resultCode = Convert.ToInt32(responseObject["resCode"].ToString());
			
			Console.WriteLine("response server verify : " + responseObject.ToString() );
		}else{
			resultCode = -1;
		}
		
		listener.onCommVerify(resultCode);
	}
	
	public static void sendConsume(string data, OnCommConsumeListener listener)
	{
		int resultCode = -999;
		
		// Consume sends no store type or application id, and data goes into transactionIds as
		// given.
		string postParam = string.Format("CheckType=POST&UserType={0}&UserKey={1}&UserPhoneNumber={2}&transactionIds={3}", 
			 mUserType, mUserKey, mUserPhoneNumber, data);
		
		
		Console.WriteLine("request server consume : " + postParam);
		
		WebRequestHelper webRequest = WebRequestHelper.RequestPost(mUrl_consume, postParam);
		
		if( webRequest.Result ){
			
			// The raw response is printed before parsing, so it is logged even when parsing then
			// throws.
			Console.WriteLine("response server consume_1 : " + webRequest.Response  );
			
			JsonData responseObject = JsonMapper.ToObject(webRequest.Response);

			Console.WriteLine("response server consume : " + responseObject.ToString() );
			
			resultCode = Convert.ToInt32(responseObject["resCode"].ToString());
		}
		else
			resultCode = -1;
				
		listener.onCommConsume(resultCode);
	}	
}
