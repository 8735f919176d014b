// The host's scene table: each scene that src/ loads, with its controller component (the one whose Awake
// calls Common.Init for it) and the root objects src/ finds by name without a null check. The scenes'
// other contents are placeholders (see the engine stand-in's placeholder rules).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneTable
{
	public static readonly string[] Names = { "VSFirstLoading", "VSMainMenu", "VSWorldMap", "VSFleet", "VSBattle", "VSEndless" };

	// Each scene's roots, as lines of a prefab file ("Root: Type [field=N ...]", see Resources.AddComponentLine):
	// first the controller, then what src/ reaches without a null check.
	static readonly Dictionary<string, string[]> s_Roots = new Dictionary<string, string[]>
	{
		{ "VSFirstLoading", new[] { "VSFirstLoading: VSFirstLoading" } },
		{ "VSMainMenu", new[] { "VSMainMenu: VSMainMenu" } },
		{ "VSWorldMap", new[] { "VSWorldMapMain: VSWorldMapMain", "VSWorldMapMenuPanel: VSWorldMapMenuPanel" } },
		{ "VSFleet", new[] { "VSFleetMain: VSFleetMain" } },
		{ "VSBattle", new[] { "VS2BattleMain: VS2BattleMain channelCaptures=3 channelIndictor=3", "MessageBoxVSQuest:", "BattleWinUI:", "PanelTutorial:" } },
		{ "VSEndless", new[] { "VSEndless: VSEndless" } },
	};

	public static void Build(string scene)
	{
		string[] roots;
		if (!s_Roots.TryGetValue(scene, out roots))
		{
			Debug.LogError("Scene '" + scene + "' is not in the scene table.");
			return;
		}
		// Every root exists before the first Awake, as in a loaded scene.
		List<GameObject> made = new List<GameObject>();
		foreach (string line in roots)
			made.Add(EngineLoop.CreatePlaceholder(line.Split(':')[0]));
		for (int i = 0; i < roots.Length; i++)
			if (roots[i].Split(':')[1].Trim().Length > 0)
				Resources.AddComponentLine(made[i], roots[i].Split(new[] { ':' }, 2)[1], scene);
	}
}
