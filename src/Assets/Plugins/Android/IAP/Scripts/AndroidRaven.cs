/*
 * Bridges the purchase API to a Java class on Android. Each request stores the caller's listener,
 * then calls a static method of that class on the Android UI thread, passing the current activity
 * where needed, this component's GameObject name and the name of the public on* method meant to
 * take the reply. The on* methods hand the reply string, tagged with its CallbackType, to the
 * stored listener. Only one listener is held, so each request replaces the last one, and every
 * reply of any kind goes to the listener set most recently.
 */
using UnityEngine;
using LitJson;

namespace DraveLio.IAP
{
	internal sealed class AndroidRaven : MonoBehaviour, IIAP
	{
		static AndroidRaven _instance;
		
		static string objectName = "AndroidRaven";
		
		const string AndroidJavaRavenClass = "net.fenreto.m.billing.raven.ext.NativeProxy";
		
		/// <summary>
		/// Set by every request and read by every on* handler; if a handler runs before any
		/// request, this is still null and the call throws.
		/// </summary>
		private OnCallback callback;
		
		private AndroidJavaObject unityActivity;
		
		/// <summary>
		/// Loads the Java class on first use and caches it in ravenJava, so the class lookup
		/// happens once per component.
		/// </summary>
		private AndroidJavaClass _plugins {
			get {
				if (ravenJava == null)
				{
					ravenJava = new AndroidJavaClass(AndroidJavaRavenClass);
					
					if (ravenJava == null)
					{
						throw new MissingReferenceException (string.Format("AndroidRaven failed to load {0} class", AndroidJavaRavenClass));
					}
				}
				
				return ravenJava;
			}
		}
		
		private AndroidJavaClass ravenJava = null;
		
		/// <summary>
		/// Caches the current Android activity, which every request needs in order to run on the UI
		/// thread; for a new object, AddComponent in Instance runs this before any request can be
		/// made.
		/// </summary>
		private void Awake () {
			var UnityPlayerClass  = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			unityActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		/// <summary>
		/// Returns a component already in the scene, otherwise creates a GameObject named
		/// objectName, the same name passed to Java with every call.
		/// </summary>
		public static AndroidRaven Instance { 
			get {
				if (null == _instance) {
					_instance = FindObjectOfType(typeof(AndroidRaven)) as AndroidRaven;
					if (null == _instance) {
						_instance = new GameObject(objectName).AddComponent<AndroidRaven>();
					}
				}
				
				return _instance ;
			}
		}
		
		public void createIAP(StoreType storeType, bool debuggable, OnCallback listener) {
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				// The enum is sent as its member name through ToString.
				_plugins.CallStatic("createIAP", storeType.ToString(), debuggable, objectName, "onCreateIAP");
			}));
		}
		
		public void createIAP(string storeType, bool debuggable, OnCallback listener) {
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("createIAP" ,storeType, debuggable, objectName, "onCreateIAP");
			}));
		}
		
		public void initialize (string applicationId, OnCallback listener) {
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("initialize", unityActivity, applicationId, objectName, "onInitialize");
			}));
		}

		public void getRemainTransactions(OnCallback listener) {
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("getRemainTransactions", unityActivity, objectName, "onGetRemainTransactions");
			}));
		}

		public void consumeItems(string purchases, OnCallback listener) { 
			callback = listener; 
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("consumeItems", unityActivity, purchases, objectName, "onConsumeItems");
			}));
		}
		
		/// <summary>
		/// Both purchase overloads call the same Java method name; the argument order, long then
		/// string or string then long, selects which Java overload runs.
		/// </summary>
		public void purchase (long transactionId, string itemId, OnCallback listener) {
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("purchase", unityActivity, transactionId, itemId, objectName, "onPurchase");
			}));
		}

		public void purchase (string itemInfo, long transactionId, OnCallback listener) {
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("purchase", unityActivity, itemInfo, transactionId, objectName, "onPurchase");
			}));
		}
		
		public void skuList (string skuInfo, OnCallback listener) { 
			callback = listener;
			unityActivity.Call( "runOnUiThread", new AndroidJavaRunnable( () => {
				_plugins.CallStatic("skuList", unityActivity, skuInfo, objectName, "onSkuList");
			}));
		}

		/// <summary>
		/// Reached by method name with the reply string; a null reply throws at ToString.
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
			callback.onResponse(CallbackType.PURCHASE, response.ToString ());
		}
		
		public void onSkuList(string response) {
			callback.onResponse(CallbackType.SKULIST, response.ToString());
		}
	}
}
