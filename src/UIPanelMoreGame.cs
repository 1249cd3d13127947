/*
 * Lists other games in a grid. On the first Update after Start it hides the title's loading object
 * and clones the contents template once for each entry in GameLogo._arrGameMoreInfos.
 */
using UnityEngine;

public class UIPanelMoreGame : MonoBehaviour 
{
	public UIGrid					m_grid;
	public UIPanelMoreGameContents 	m_contents;
	public GameObject 				m_BtnExit;
	private bool					m_isLoaded;

	/*Event Functions*/
	// MonoBehavoiur
	void Awake()
	{
		m_isLoaded	= false;

		define.Instance.AddClickEventListener( m_BtnExit, onClickExit );
	}
	
	void Start()
	{
		m_isLoaded = true;
	}

	void Update()
	{
		if( m_isLoaded == true )
		{
			m_isLoaded = false;

			GameTitle.GetTitle().m_Loading.SetActive( false );

			if( GameLogo._arrGameMoreInfos.Count > 0  )
				SetChildContents();
		}
	}
	
	void SetChildContents()
	{
		// The template is switched on so that its clones start active, then switched off again so
		// only the clones show. repositionNow makes the grid lay out the new children.
		m_contents.gameObject.SetActive( true );

		foreach( GameDefine.iGameMoreInfo info in GameLogo._arrGameMoreInfos )
		{
			GameObject childPanel = GameObject.Instantiate( m_contents.gameObject ) as GameObject;
			childPanel.transform.parent = m_grid.transform;
			childPanel.transform.localPosition = Vector3.zero;
			childPanel.transform.localScale = Vector3.one;
			UIPanelMoreGameContents child = childPanel.GetComponent<UIPanelMoreGameContents>();
			if( child != null )
				child.initialize( info.AppID, info.ImageURL, info.Title );
		}
		m_contents.gameObject.SetActive( false );

		m_grid.repositionNow = true;
	}

	void onClickExit( GameObject go )
	{
		Destroy( gameObject );
	}
}
