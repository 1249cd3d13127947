// The scene layouts and prefabs of the game, as the engine's scene and prefab files would hold them:
// only the few root objects and scripts; every scene reference inside them is a blank placeholder.
using System;
using UnityEngine;

public static class Layouts
{
	// Build order: index 0 is the first scene.
	public static void Register()
	{
		Application.RegisterLevel("GameLogo", () => controller<GameLogo>());
		Application.RegisterLevel("GameTitle", () => controller<GameTitle>());
		Application.RegisterLevel("GameRoom", build_room);
		Application.RegisterLevel("GameRuns", build_runs);

		prefab<UIPanelMessageBox>("panel/PanelMessageBox");
		prefab<UIPanelMoreGame>("panel/PanelMoreGame");
		prefab<UIPanelNotifyOpen>("panel/PanelNotifyOpen");
		prefab<UIPanelOption>("panel/PanelOption");
		prefab<UIPanelQueryInvetory>("panel/PanelQueryInvetory");
		prefab<UIPanelAdsReward>("panel/PanelAdsReward");
		prefab<UIPanelTutorial>("panel/PanelTutorial");
		for (int i = 0; i < 14; i++) prefab<GEnemy>(string.Format("prefabs/mob{0:00}@2x", i));
		for (int i = 0; i < 10; i++) prefab<GEnemy>(string.Format("prefabs/army{0:00}@2x", i));
		Resources.RegisterPrefab("prefabs/offwith@2x", () =>
		{
			GameObject go = new GameObject("offwith@2x");
			go.AddComponent<EasyMotion2D.SpriteAnimation>();
			go.AddComponent<OnceAnimation>();
			return go;
		});
		foreach (string blank in new string[] { "defencer@2x", "Heroattack00ef@2x", "dropitem_coin@2x", "dropitem_bread@2x" })
		{
			string name = blank;
			Resources.RegisterPrefab("prefabs/" + name, () => new GameObject(name));
		}
	}

	static T controller<T>() where T : MonoBehaviour
	{
		GameObject go = new GameObject("GameState");
		go.tag = "GameState";
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	static void build_room()
	{
		GameRoom room = controller<GameRoom>();
		// The scene holds 8 panels; 1 to 7 start closed, 7 is the cash shop.
		trim(ref room.m_panel, 8);
		for (int i = 1; i < 8; i++) room.m_panel[i].gameObject.SetActive(false);
		room.m_panel[7].gameObject.AddComponent<UIPanelCash>();
		room.m_googleIABListener.AddComponent<GoogleIABEventListener>();
		room.m_googleIABListener.SetActive(false);
		room.m_loading.SetActive(false);
		trim(ref room.m_strAliceTitle, 9);
		trim(ref room.m_strArmyTitle, 10);
		trim(ref room.m_strHeadTitle, 4);
	}

	static void build_runs()
	{
		new GameObject("Player").AddComponent<GPlayer>();
		GameRuns runs = controller<GameRuns>();
		// Closed at the start: the end windows, the pause menu, the bread gauges (Start opens the
		// current one), the damaged base models and the hero banner.
		GameObject[] closed = { runs.m_objSuccess, runs.m_objFailed, runs.m_panels[1].gameObject,
			runs.m_headquarter[1], runs.m_headquarter[2], runs.m_heroarrive.gameObject };
		foreach (GameObject go in closed) go.SetActive(false);
		for (int i = 0; i < 4; i++)
		{
			runs.m_gageBack[i].gameObject.SetActive(false);
			runs.m_gageSlider[i].gameObject.SetActive(false);
		}
	}

	// The scene's array holds that many entries.
	static void trim<T>(ref T[] array, int length) where T : Component
	{
		for (int i = length; i < array.Length; i++) UnityEngine.Object.DestroyImmediate(array[i].gameObject);
		Array.Resize(ref array, length);
	}

	// A prefab of one object, named as its file, with that script.
	static void prefab<T>(string path) where T : MonoBehaviour
	{
		Resources.RegisterPrefab(path, () =>
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.AddComponent<T>();
			return go;
		});
	}
}
