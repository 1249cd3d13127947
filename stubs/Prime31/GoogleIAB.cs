// Stand-in for the Prime31 Google billing plugin: only the members this game calls.
// The store answers unpaid: nothing is ever bought here. Only a test's own entry in ownedPurchases is owned.
using UnityEngine;
using System.Collections.Generic;

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string purchaseToken;

	public override string ToString()
	{
		return string.Format( "<GooglePurchase> orderId: {0}, productId: {1}, purchaseToken: {2}", orderId, productId, purchaseToken );
	}
}

public class GoogleSkuInfo
{
	public string productId;

	public override string ToString()
	{
		return string.Format( "<GoogleSkuInfo> productId: {0}", productId );
	}
}

public static class GoogleIAB
{
	// For tests only: the purchases the store knows as owned and not yet consumed.
	public static List<GooglePurchase> ownedPurchases = new List<GooglePurchase>();

	public static void queryInventory( string[] skus )
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>( ownedPurchases );
		// Each sku's info here carries only its product id, with none of the title, price or
		// description that the real plugin's query returns.
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		if( skus != null )
		{
			foreach( string sku in skus )
				skuInfos.Add( new GoogleSkuInfo { productId = sku } );
		}
		Debug.Log( string.Format( "Store: queryInventory -> {0} owned", purchases.Count ) );
		GoogleIABManager.post( () => GoogleIABManager.raise_queryInventorySucceeded( purchases, skuInfos ) );
	}

	public static void purchaseProduct( string sku )
	{
		Debug.Log( "Store: purchaseProduct " + sku + " -> failed" );
		GoogleIABManager.post( () => GoogleIABManager.raise_purchaseFailed( "Purchase unavailable: the store takes no payment here", 3 ) );
	}

	public static void consumeProduct( string sku )
	{
		GooglePurchase purchase = ownedPurchases.Find( p => p.productId == sku );
		if( purchase != null )
		{
			ownedPurchases.Remove( purchase );
			Debug.Log( "Store: consumeProduct " + sku + " -> consumed" );
			GoogleIABManager.post( () => GoogleIABManager.raise_consumePurchaseSucceeded( purchase ) );
		}
		else
		{
			Debug.Log( "Store: consumeProduct " + sku + " -> failed" );
			GoogleIABManager.post( () => GoogleIABManager.raise_consumePurchaseFailed( "Item not owned: " + sku ) );
		}
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject( object obj )
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if( list != null && !( obj is string ) )
			{
				foreach( object item in list )
					Debug.Log( item == null ? "null" : item.ToString() );
			}
			else
			{
				Debug.Log( obj == null ? "null" : obj.ToString() );
			}
		}
	}
}
