using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The restore panel (panel/PanelQueryInvetory). It lists the purchases the store still holds
/// unconsumed (_Purchases, filled by GameRoom from the store's inventory) and consumes them one
/// by one; each consumed purchase pays its gold pack.
/// </summary>
public class UIPanelQueryInvetory : MonoBehaviour
{
	public static List<GooglePurchase> _Purchases = new List<GooglePurchase>();

	public UILabel		m_label;
	public GameObject	m_BtnExit;

	/*Event Function*/
	// MonoBehaviour
	void Awake()
	{
		define.Instance.AddClickEventListener( m_BtnExit, onClickExit );
	}

	// Use this for initialization
	void Start()
	{
		show_purchases();
		consume_next();
	}

	void show_purchases()
	{
		if( _Purchases.Count == 0 )
		{
			m_label.text = "No purchase to restore.";
			return;
		}

		string text = "Restoring purchases:";
		foreach( GooglePurchase purchase in _Purchases )
			text += "\n" + purchase.productId;
		m_label.text = text;
	}

	// The store answers on a later frame through GoogleIABEventListener, which calls
	// ResultConsumeProduct.
	void consume_next()
	{
		if( _Purchases.Count > 0 )
			GoogleIAB.consumeProduct( _Purchases[0].productId );
	}

	/// <summary>
	/// On success result is the consumed product id: its gold is paid, saved and the purchase
	/// leaves the list. On failure result is the store's error, shown in a message box.
	/// </summary>
	public void ResultConsumeProduct( bool isSuccess, string result )
	{
		GameRoom room = GameRoom.GetRoom();
		if( isSuccess == false )
		{
			room.ShowMessageBox( result );
			return;
		}

		room.processPurcaseProduct( result );
		room.m_labelTotalGold.text = string.Empty + define._coin;
		room.playSound( 1 );
		define._ispurchase = 1;
		define.Instance.save_information();

		for( int i=0; i<_Purchases.Count; ++i )
		{
			if( _Purchases[i].productId == result )
			{
				_Purchases.RemoveAt( i );
				break;
			}
		}

		show_purchases();
		consume_next();
	}

	void onClickExit( GameObject go )
	{
		GameRoom room = GameRoom.GetRoom();
		room.playSound( 0 );
		// What is left can be restored again later.
		room.m_BtnQueryInventory.SetActive( _Purchases.Count > 0 );
		Destroy( gameObject );
	}
}
