// Stand-in for the Prime31 Google billing plugin's event manager: the store's answers reach the game
// through these events on a later frame, from a kept object made on demand.
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager s_instance;
	Queue<KeyValuePair<int, Action>> m_pending = new Queue<KeyValuePair<int, Action>>();

	// Queues a store answer for the next frame.
	internal static void post( Action answer )
	{
		if( s_instance == null )
		{
			GameObject go = new GameObject( "GoogleIABManager" );
			DontDestroyOnLoad( go );
			s_instance = go.AddComponent<GoogleIABManager>();
		}
		s_instance.m_pending.Enqueue( new KeyValuePair<int, Action>( Time.frameCount, answer ) );
	}

	void Update()
	{
		// Only the answers queued on an earlier frame: a call made in this frame waits for the next.
		while( m_pending.Count > 0 && m_pending.Peek().Key < Time.frameCount )
			m_pending.Dequeue().Value();
	}

	internal static void raise_queryInventorySucceeded( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		if( queryInventorySucceededEvent != null )
			queryInventorySucceededEvent( purchases, skus );
	}

	internal static void raise_purchaseFailed( string error, int response )
	{
		if( purchaseFailedEvent != null )
			purchaseFailedEvent( error, response );
	}

	internal static void raise_consumePurchaseSucceeded( GooglePurchase purchase )
	{
		if( consumePurchaseSucceededEvent != null )
			consumePurchaseSucceededEvent( purchase );
	}

	internal static void raise_consumePurchaseFailed( string error )
	{
		if( consumePurchaseFailedEvent != null )
			consumePurchaseFailedEvent( error );
	}
}
