/*
 * One clickable game entry. Its image comes from the local cache or is downloaded and then cached,
 * and a click opens a store page built from the stored link id.
 */
using UnityEngine;
using System.Collections;

public class UIPanelMoreGameContents : MonoBehaviour 
{
	public UITexture m_tex;
	private string m_strLinkURL;
	private string m_strImageURL;
	private string m_strTitle;

	/*Event Functions*/
	// MonoBehavoiur
	void Awake()
	{
		define.Instance.AddClickEventListener( this.gameObject, onClickLinkGame );
	}
	
	// Use this for initialization
	void Start() 
	{
	}
	
	public void initialize( string linkURL, string imageURL, string title )
	{
		m_strLinkURL = linkURL;
		m_strImageURL = imageURL;
		m_strTitle = title;

        Texture2D loadedBtnTex = null;
        if (define.Instance.GetImageFromLocal(m_strImageURL, ref loadedBtnTex))
            m_tex.mainTexture = loadedBtnTex;
        else
		    StartCoroutine( onLoadImageURL( m_strImageURL ) );
	}
	
	IEnumerator onLoadImageURL( string url )
	{
		// A 4x4 placeholder texture is shown until the download finishes. On an error the
		// placeholder stays; otherwise the image is loaded into it and saved locally under its
		// URL.
		m_tex.mainTexture = new Texture2D( 4, 4, TextureFormat.RGBA32, false);
		while( true )
		{
			WWW www = new WWW( url );
			yield return www;
			if( !string.IsNullOrEmpty( www.error ) )
				yield break;
			
			www.LoadImageIntoTexture( (Texture2D)m_tex.mainTexture );

            define.Instance.SaveImageToLocal(url, (Texture2D)m_tex.mainTexture);

			yield break;
		}
	}
	
	void onClickLinkGame( GameObject go )
	{
		GameTitle.GetTitle().playSound(0);
		// The stored link id is appended to "com", so ".a.b" becomes "com.a.b".
		string strConn = "com" + m_strLinkURL;
		define.Instance.ConnectReviewPage_Android( strConn );
	}
}
