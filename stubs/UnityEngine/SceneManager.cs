// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager and Scene. A scene is a ".unity" file in the prefab
// text format, an entry of a loaded asset bundle or <dataPath>/Scenes/<name>.unity.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_name;

		internal Scene(string name)
		{
			m_name = name;
		}

		public string name { get { return m_name; } }
	}

	public static class SceneManager
	{
		// The scene the host builds at start-up; loaded scenes get the next indices in load order.
		const string StartScene = "StartScene";
		static readonly List<string> s_scenes = new List<string>();
		static string s_active;

		static SceneManager()
		{
			ResetStatics();
		}

		static void ResetStatics()
		{
			s_scenes.Clear();
			s_scenes.Add(StartScene);
			s_active = StartScene;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_active);
		}

		// Loads at once: every root not kept by DontDestroyOnLoad goes, the scene's objects come (Awake,
		// OnEnable), then OnLevelWasLoaded(index) reaches every active behaviour. Null if there is no such scene.
		public static UnityEngine.AsyncOperation LoadSceneAsync(string sceneName)
		{
			string text = null;
			foreach (AssetBundle bundle in AssetBundle.s_loaded)
				if ((text = bundle.SceneText(sceneName)) != null)
					break;
			string file = Path.Combine(Application.dataPath, "Scenes", sceneName + ".unity");
			if (text == null && File.Exists(file))
				text = File.ReadAllText(file);
			if (text == null)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			List<GameObject> roots = Prefab.Parse(text, sceneName + ".unity");
			foreach (GameObject go in GameObject.SceneRoots())
				if (!go.keepOnLoad)
					Object.DestroyImmediate(go);
			if (!s_scenes.Contains(sceneName))
				s_scenes.Add(sceneName);
			s_active = sceneName;
			foreach (GameObject root in roots)
			{
				string name = root.name;
				Object.Instantiate(root).name = name;
				Object.DestroyImmediate(root);
			}
			PlayerLoop.Broadcast("OnLevelWasLoaded", s_scenes.IndexOf(sceneName));
			return new UnityEngine.AsyncOperation { done = true };
		}
	}
}
