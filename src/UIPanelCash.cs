/*
 * Cash shop panel with five purchase buttons whose background sprites and purchase index depend on
 * whether define._hard is set.
 */
using UnityEngine;

public class UIPanelCash : MonoBehaviour 
{
	[SerializeField]	private GameObject[] 		m_btnCash;
	[SerializeField]	private GameObject			m_btnExit;
	[SerializeField]	private UISprite[]			m_sprBack;

	/*Event function*/
	// MonoBehaviour
	void Awake()
	{
		define.Instance.AddClickEventListener( m_btnCash[0], onClickCash );
		define.Instance.AddClickEventListener( m_btnCash[1], onClickCash );
		define.Instance.AddClickEventListener( m_btnCash[2], onClickCash );
		define.Instance.AddClickEventListener( m_btnCash[3], onClickCash );
        define.Instance.AddClickEventListener(m_btnCash[4], onClickCash);

		define.Instance.AddClickEventListener( m_btnExit, onClickExit );
	}

	void OnEnable()
	{
		// 캐쉬 리스트 버튼 색 조절
		for( int i=0; i<5; ++i )
		{
			// Uses sprites cash0 to cash4, or hcash0 to hcash4, with the _00@2x suffix, so
			// m_sprBack needs at least five entries.
			if( define._hard == 0 )
				m_sprBack[i].spriteName = string.Format( "cash{0}_00@2x", i );
			else
				m_sprBack[i].spriteName = string.Format( "hcash{0}_00@2x", i );
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	void onClickCash( GameObject go )
	{
		for( int i=0; i<5; ++i )
		{
			if( go == m_btnCash[i] )
			{
                int iCoinIndex = i;
                // Hard mode shifts the index by five, so normal buttons send 0 to 4 and hard ones
                // send 5 to 9. For example, the third button on hard sends 7.
                if (define._hard > 0)
                    iCoinIndex += 5;
                GameRoom.GetRoom().onClickCash(iCoinIndex);
				break;
			}
		}
	}

	void onClickExit( GameObject go )
	{
		GameRoom.GetRoom().onClickExitCash();
	}
}
