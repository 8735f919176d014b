// The start: does Unity's part and plays the game from the boot scene (VSFirstLoading) or the scene named
// on the command line. Standard input stands in for the touch screen, a line at a time (see Commands).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		// The game's scripts, as Unity loads them; the game's CibaAppTool finds the ad/store stand-ins in Services
		// by reflection.
		System.Reflection.Assembly.Load("Game");
		System.Reflection.Assembly.Load("Services");
		// Network time comes from the local time server unless CIBA_TIME_SERVER already names one ("off": none).
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(CibaNetworkTime.SERVER_SETTING)))
			Environment.SetEnvironmentVariable(CibaNetworkTime.SERVER_SETTING, LocalTimeServer.Start());
		SceneManager.sceneBuilder = SceneTable.Build;
		SceneManager.buildScenes.AddRange(SceneTable.Names);
		SceneManager.LoadSceneNow(args.Length > 0 ? args[0] : SceneTable.Names[0]);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		while (!EngineLoop.quitRequested)
		{
			string line;
			if (lines.TryTake(out line, (int)(Time.frameStep * 1000f)))
			{
				if (!Commands.Run(line))
					break;
			}
			else if (lines.IsCompleted)
				break;
			else
				EngineLoop.Step();
		}
		PlayerPrefs.Save();
		return 0;
	}
}
