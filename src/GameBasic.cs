using UnityEngine;

/// <summary>
/// Base of the scene controllers (GameTitle, GameRoom, GameRuns). The controller sits on the
/// object tagged "GameState", which the message box, AutoFade and the store listener talk to.
/// </summary>
public class GameBasic : MonoBehaviour
{
	// An OK or Yes answer of UIPanelMessageBox, with the attribute the box was shown with.
	public virtual void ResponseMessageBox( int attribute )
	{
	}

	public virtual void GUIGameEndMode_Destory()
	{
	}

	// AutoFade sends this when the scene has faded in.
	public virtual void did_fade_end()
	{
	}

	public virtual void failed_purchase( string message )
	{
	}

	public virtual void success_purchase( bool isSuccess, string productID )
	{
	}
}
