// Plays the game in-process as the host does: the host's scene table and input lines, a fresh save folder and
// the local time server. A new Play is a fresh launch (a restart when it is given the earlier save folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string saveDir;
	public readonly List<string> log = new List<string>();
	public readonly List<string> errors = new List<string>();

	public Play(string scene = "VSFirstLoading", string saveDir = null, double timeAheadSeconds = 0, bool timeServer = true)
	{
		EngineLoop.Reset();
		typeof(Common).GetField("Loaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		// A new process starts without the tables whose Init throws when run twice.
		typeof(DefineModelStyle).GetField("m_Dict", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		// Nor the effect style table (StyleDefine.Init keeps it, holding the last run's prefabs).
		typeof(StyleDefine).GetField("m_Dict", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(VSTechFunc).GetField("func", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dictionary<VSTechType, VSTechFuncDefine>());
		// The settings a new process starts with (they are not saved).
		VSSetting.tutorialBattle = VSSetting.isEndlessMode = VSSetting.missionPrepareViewOnly = false;
		VSSetting.loadingDirectToMainMenu = true;
		this.saveDir = saveDir ?? Directory.CreateTempSubdirectory("vsplay").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", this.saveDir);
		Environment.SetEnvironmentVariable(CibaNetworkTime.SERVER_SETTING, timeServer ? LocalTimeServer.Start(timeAheadSeconds) : "off");
		Application.logMessageReceived += OnLog;
		SceneManager.sceneBuilder = SceneTable.Build;
		if (SceneManager.buildScenes.Count == 0)
			SceneManager.buildScenes.AddRange(SceneTable.Names);
		SceneManager.LoadSceneNow(scene);
		EngineLoop.Step();
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		log.Add(condition);
		if (type == LogType.Error || type == LogType.Exception)
			errors.Add(condition + "\n" + stackTrace);
	}

	/// <summary>Runs input lines as the host reads them from standard input.</summary>
	public Play Do(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Run(line);
		return this;
	}

	public Play Wait(float seconds)
	{
		EngineLoop.Run(seconds);
		return this;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The text of the popup window on screen (by default the refusal popup), or null when none shows.
	public static string Popup(string window = "CibaPopupTextWindow")
	{
		foreach (CibaPopupWindowHelper h in UnityEngine.Object.FindObjectsOfType<CibaPopupWindowHelper>())
			if (h.name == window && h.gameObject.activeInHierarchy)
				return h.GetComponentInChildren<UnityEngine.UI.Text>().text;
		return null;
	}

	public string Scene { get { return SceneManager.GetActiveScene().name; } }

	public void NoErrors()
	{
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		PlayerPrefs.Save();
	}
}
