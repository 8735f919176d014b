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
		{ "VSMainMenu", new[] { "VSMainMenu: VSMainMenu", "VSMainMenu: mainMenu/SignTodo: VSSignTodoTips" } },
		{ "VSWorldMap", new[] { "VSWorldMapMain: VSWorldMapMain", "VSWorldMapMenuPanel: VSWorldMapMenuPanel", "VSWorldMapCamera: VSWorldMapCamera",
			"Human_BattleShip: MainFrame", "Human_BattleShip: SimpleUnit", "Human_BattleShip: VSWorldMapPlayerUnitHelper",
			"VSWorldMapMain: ui/panelSwitchHardMode: VSWorldMapPanelSwitchHardMode", "VSWorldMapMain: ui/panelSwitchHardMode: GameObject active=false" } },
		{ "VSFleet", new[] { "VSFleetMain: VSFleetMain", "VSFleetMain: panelInUse: VSFleetInUsePanel unitSlots=4 textUnits=4" } },
		{ "VSBattle", new[] { "MessageBoxVSQuest:", "BattleWinUI:", "PanelTutorial:", "VS2BattleMain: VS2BattleMain channelCaptures=3 channelIndictor=3" } },
		{ "VSEndless", new[] { "VSEndless: VSEndless", "VSEndlessPlanetState: VSEndlessPlanetState",
			"VSEndlessPlanetState: textPlanetAgentName: CibaTextLocalize bank=3 category=VSEndless key=PlanetAgentName",
			"VSEndlessPlanetState: textPlanetId: CibaTextLocalize bank=3 category=VSEndless key=PlanetId",
			"VSEndlessPlanetState: textCounter: CibaTextLocalize bank=3 category=VSEndless key=Counter",
			"VSEndlessPlanetState: textBestLevel: CibaTextLocalize bank=3 category=VSEndless key=BestLevel", "VSEndlessStartButton: VSEndlessStartButton",
			"VSEndlessJumpButton: VSEndlessJumpButton", "VSEndlessPlanet: VSEndlessPlanetHelper", "VSEndlessNebula: VSEndlessNebula" } },
	};

	public static void Build(string scene)
	{
		string[] roots;
		if (!s_Roots.TryGetValue(scene, out roots))
		{
			Debug.LogError("Scene '" + scene + "' is not in the scene table.");
			return;
		}
		// The project's layer collision matrix: a player's bullets (flyer layer 18+i, LayerManager) pass through
		// its own units and shields (unit layer 8+i) and through every bullet.
		for (int i = 0; i < LayerManager.LAYER_COUNT; i++)
		{
			Physics2D.IgnoreLayerCollision(18 + i, 8 + i);
			for (int j = 0; j < LayerManager.LAYER_COUNT; j++)
				Physics2D.IgnoreLayerCollision(18 + i, 18 + j);
		}
		// Every root and its components exist before the first Awake, as in a loaded scene (lines naming the
		// same root add to one object); the roots then wake in the table's order.
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		List<GameObject> order = new List<GameObject>();
		foreach (string line in roots)
		{
			string root = line.Split(':')[0];
			if (made.ContainsKey(root))
				continue;
			made[root] = EngineLoop.CreatePlaceholder(root);
			made[root].SetActive(false);
			order.Add(made[root]);
		}
		foreach (string line in roots)
			if (line.Split(':')[1].Trim().Length > 0)
				Resources.AddComponentLine(made[line.Split(':')[0]], line.Split(new[] { ':' }, 2)[1], scene);
		foreach (GameObject g in order)
			g.SetActive(true);
	}
}
