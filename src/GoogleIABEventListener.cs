/*
 * Connects the Prime31 Google in-app billing events to the game while this component is enabled.
 * Each finished purchase is checked by a remote server before the product is consumed.
 * purchaseCompleteAwaitingVerificationEvent stores the signed data and signature in statics.
 * purchaseSucceededEvent then posts them through VerifyInAppPurchase. VerifyInAppPurchaseCallback
 * calls consumeProduct only when the server's result is true, and that outcome comes back through
 * the consume events. Results go to a UIPanelQueryInvetory if one exists, otherwise to components
 * on the object tagged GameState.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using SimpleJSON;
using PnixCommon;

/// <summary>
/// billing event listener.
/// </summary>
public class GoogleIABEventListener : MonoBehaviour
{
	/*Public Fields*/
	public static string _ProductID = string.Empty;
	/// <summary>
	/// Set by purchaseCompleteAwaitingVerificationEvent and posted as the receipt field. Together
	/// with _Signature it holds only the latest values, since each new awaiting-verification event
	/// overwrites both.
	/// </summary>
	public static string _SignedData = string.Empty;
	public static string _Signature = string.Empty;
	
	/*Private Fields*/
	/// <summary>
	/// The m_sender.
	/// </summary>
	private GameObject m_sender;

	/*Event Functions*/
	// MonoBehaviour Functions
	//==============================
	/// <summary>
	/// raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// The manager events are static, so each += here needs its matching -= in OnDisable.
		// Without that, the manager keeps calling into a disabled or destroyed listener.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	/// <summary>
	/// raises the disable event.
	/// </summary>
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Resolved only once, in Start. Events that arrive before Start, or after the tagged
		// object is gone, find m_sender null, and the handlers skip the game callbacks.
		m_sender = GameObject.FindWithTag("GameState");
	}
	
	/*Functions*/
	// IABEventListener Functions
	//==============================
	/// <summary>
	/// billings the supported event.
	/// </summary>
	void billingSupportedEvent()
	{

	}
	
	/// <summary>
	/// billings the not supported event.
	/// </summary>
	/// <param name="error">Error.</param>
	void billingNotSupportedEvent( string error )
	{

	}
	
	/// <summary>
	/// querys the inventory succeeded event.
	/// </summary>
	/// <param name="purchases">Purchases.</param>
	/// <param name="skus">Skus.</param>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Utils.logObject( purchases );
		Utils.logObject( skus );

		if( m_sender != null )
		{
			GameRoom obGR = m_sender.GetComponent<GameRoom>();
			if( obGR != null )
				obGR.success_queryinventory_purchase( purchases );
		}

		foreach( GoogleSkuInfo sku in skus )
		{

		}
	}
	
	/// <summary>
	/// querys the inventory failed event.
	/// </summary>
	/// <param name="error">Error.</param>
	void queryInventoryFailedEvent( string error )
	{
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		_SignedData = purchaseData;
		_Signature = signature;
	}

	/// <summary>
	/// purchases the succeeded event.
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// The order id is preferred as the receipt, and the purchase token is used when the order
		// id is null or empty.
		string receipt = purchase.orderId;
		if( string.IsNullOrEmpty( receipt ) )
			receipt = purchase.purchaseToken;

		//Server verification
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("os", "android");
		post.Add("productIdentifier", _ProductID);
		post.Add("signature", _Signature);
		post.Add("receipt", _SignedData);
		post.Add("appname", "Bloody Alice Defence");

		post.Add("orderId", receipt);
		post.Add("language", Application.systemLanguage.ToString() );

		// Verification goes on asynchronously in VerifyInAppPurchaseCallback; nothing is consumed
		// at this point.
		VerifyInAppPurchase("http://iap-verify.example/verifyinapppurchase", post);
	}
	
	/// <summary>
	/// purchases the failed event.
	/// </summary>
	/// <param name="error">Error.</param>
	void purchaseFailedEvent( string error, int response )
	{
		if( m_sender != null )
		{
			GameBasic obGame = m_sender.GetComponent<GameBasic>();
			obGame.failed_purchase( error );
		}
	}
	
	/// <summary>
	/// consumes the purchase succeeded event.
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		// An open query-inventory panel takes the result instead of the game. Because of the
		// else-if, success_purchase is not also called in that case.
		UIPanelQueryInvetory obUIPanel = FindObjectOfType(typeof(UIPanelQueryInvetory)) as UIPanelQueryInvetory;
		if( obUIPanel != null )
		{
			obUIPanel.ResultConsumeProduct(true, purchase.productId );
		}
		else if( m_sender != null )
		{
			GameBasic obGame = m_sender.GetComponent<GameBasic>();

			obGame.success_purchase( true, purchase.productId );
		}

		// Runs after either receiver has been notified. It reads the array stored under
		// AliceProducts, appends the encrypted order id and writes it back, so two stored entries
		// become three.
		string[] products = PlayerPrefsX.GetStringArray("AliceProducts");
		List<string> prolist = new List<string>(products);
		//	encrypt
		prolist.Add( PushEncryptor.Encrypt(purchase.orderId) );
		PlayerPrefsX.SetStringArray("AliceProducts", prolist.ToArray());
	}
	
	/// <summary>
	/// consumes the purchase failed event.
	/// </summary>
	/// <param name="error">Error.</param>
	void consumePurchaseFailedEvent( string error )
	{
		UIPanelQueryInvetory obUIPanel = FindObjectOfType(typeof(UIPanelQueryInvetory)) as UIPanelQueryInvetory;
		if( obUIPanel != null )
		{
			obUIPanel.ResultConsumeProduct(false, error );
		}
		else if( m_sender != null )
		{
			GameBasic obGame = m_sender.GetComponent<GameBasic>();

			obGame.success_purchase( false, error );
		}
	}
	
	/// <summary>
	/// Turns each dictionary pair into a form field, starts the POST and returns the WWW at once.
	/// Only the coroutine started here handles the answer. It runs on this MonoBehaviour, so
	/// deactivating or destroying its GameObject stops it.
	/// </summary>
	public WWW VerifyInAppPurchase(string url, Dictionary<string, string> post)
	{
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{   
			form.AddField(post_arg.Key, post_arg.Value);
		} 
		
		WWW www = new WWW(url, form);
		
		StartCoroutine(VerifyInAppPurchaseCallback(www));
		return www;
	}
	
	IEnumerator VerifyInAppPurchaseCallback(WWW www)
	{
		yield return www;   
		
		// check for errors
		if (www.error == null)
		{       
			// The reply body is decrypted before JSON parsing. The result field goes through
			// Convert.ToBoolean, which accepts "true" or "false" in any letter case.
			string strJson = define.AES_Decrypt(www.text);
			var node = JSON.Parse(strJson);
			bool isResult = Convert.ToBoolean((string)node["result"]);
			if( isResult )
			{
				// Consumes the product named by _ProductID; the outcome arrives later in
				// consumePurchaseSucceededEvent or consumePurchaseFailedEvent.
				GoogleIAB.consumeProduct( _ProductID );
			}
			else if( m_sender != null )
			{
				GameBasic sender = m_sender.GetComponent<GameBasic>();
				sender.failed_purchase("Purchase Failed!");
			}
		}
		else
		{
			// A network error ends in the same failed_purchase message as a false server result.
			if( m_sender != null )
			{
				GameBasic sender = m_sender.GetComponent<GameBasic>();
				sender.failed_purchase("Purchase Failed!");
			}
		}
	}
}
