// A stand-in for Unity's SceneManager: there are no scenes here, so it prints the one it loads.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Console.WriteLine("SceneManager.LoadScene " + sceneBuildIndex);
		}
	}
}
