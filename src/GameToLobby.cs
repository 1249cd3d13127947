using System;
using UnityEngine;
/// Attach to a GameObject in your scene.
public class GameToLobby : MonoBehaviour
{
    /// <summary>
    /// Scene that Start loads. Set it before this scene loads.
    /// </summary>
    public static string m_to_idx = "GameLogo";

	void Awake()
    {

    }
	
	void OnDestroy()
	{
				
	}
	
    // Use this for initialization
	void Start ()
	{
		// Memory and unused assets are released before the next scene loads.
		GC.Collect();
		GC.WaitForPendingFinalizers();
		Resources.UnloadUnusedAssets();

        Application.LoadLevel(m_to_idx);
    }
	
	// Update is called once per frame
	void Update () {
    
	}
}
