// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). There are no scene files:
// loading a scene clears the objects not kept by DontDestroyOnLoad (Single mode) and calls
// SceneManager.sceneBuilder (set by the host's scene table) to build the named scene. Loads happen at the
// end of the frame; LoadSceneAsync's progress stops at 0.9 until allowSceneActivation is true.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal string m_Name;

		public string name { get { return m_Name; } }

		public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Name == m_Name; }
		public override int GetHashCode() { return m_Name == null ? 0 : m_Name.GetHashCode(); }
		public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
	}

	public static class SceneManager
	{
		/// <summary>Builds the named scene's objects (the host's scene table sets it).</summary>
		public static Action<string> sceneBuilder;

		/// <summary>Scene names by build index (optional; the host may set them).</summary>
		public static List<string> buildScenes = new List<string>();

		static string s_Active = "";

		sealed class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation op;
		}

		static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

		public static Scene GetActiveScene()
		{
			Scene s = new Scene();
			s.m_Name = s_Active;
			return s;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			s_Pending.Add(p);
		}

		public static void LoadScene(int sceneBuildIndex) { LoadScene(buildScenes[sceneBuildIndex]); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			PendingLoad p = new PendingLoad();
			p.name = sceneName;
			p.mode = mode;
			p.op = new AsyncOperation();
			s_Pending.Add(p);
			return p.op;
		}

		/// <summary>Builds a scene now, as the first scene (the host's start, or a test).</summary>
		public static void LoadSceneNow(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Build(sceneName, mode);
		}

		static void Build(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				EngineLoop.ClearScene();
				s_Active = name;
			}
			if (sceneBuilder != null)
				sceneBuilder(name);
			else
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene builder.");
		}

		// End of frame: async loads move on (0.9 at most until activation); due loads are built.
		internal static void ProcessLoads()
		{
			// Loads asked for while these build wait for the next frame.
			for (int n = s_Pending.Count; n > 0 && s_Pending.Count > 0; n--)
			{
				PendingLoad p = s_Pending[0];
				if (p.op != null)
				{
					if (p.op.m_Progress < 0.9f)
					{
						p.op.m_Progress = Math.Min(0.9f, p.op.m_Progress + 0.3f);
						return;
					}
					if (!p.op.allowSceneActivation)
						return;
				}
				s_Pending.RemoveAt(0);
				Build(p.name, p.mode);
				if (p.op != null)
					p.op.Complete();
			}
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Active = "";
		}
	}
}
