// The host's scene table: each scene that src/ loads, with its controller component (the one whose Awake
// calls Common.Init for it) and the root objects src/ finds by name without a null check. The scenes'
// other contents are placeholders (see the engine stand-in's placeholder rules). Game types are named,
// not referenced, so that the host builds while game files are still out of the build.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneTable
{
	public static readonly string[] Names = { "VSFirstLoading", "VSMainMenu", "VSWorldMap", "VSFleet", "VSBattle", "VSEndless" };

	static readonly Dictionary<string, string> s_Controllers = new Dictionary<string, string>
	{
		{ "VSFirstLoading", "VSFirstLoading" },
		{ "VSMainMenu", "VSMainMenu" },
		{ "VSWorldMap", "VSWorldMapMain" },
		{ "VSFleet", "VSFleetMain" },
		{ "VSBattle", "VS2BattleMain" },
		{ "VSEndless", "VSEndless" },
	};

	static readonly Dictionary<string, string[]> s_Roots = new Dictionary<string, string[]>
	{
		{ "VSBattle", new[] { "MessageBoxVSQuest", "BattleWinUI", "PanelTutorial" } },
	};

	public static void Build(string scene)
	{
		string[] roots;
		if (s_Roots.TryGetValue(scene, out roots))
			foreach (string r in roots)
				EngineLoop.CreatePlaceholder(r);
		string controller;
		if (!s_Controllers.TryGetValue(scene, out controller))
		{
			Debug.LogError("Scene '" + scene + "' is not in the scene table.");
			return;
		}
		Type type = Type.GetType(controller + ", Game");
		if (type == null)
		{
			Debug.LogWarning("Scene " + scene + ": controller type " + controller + " is not in the build; skipped.");
			return;
		}
		GameObject root = EngineLoop.CreatePlaceholder(controller);
		root.AddComponent(type);
	}
}
