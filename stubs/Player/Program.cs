// The start: does the Unity player's part and no more. Starts the game-server stand-in on a free
// loopback port, points Api at it, loads scene "Title" (or the scene named as the one argument),
// runs frames and reads commands on stdin (see Commands).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (var server = new Server.GameServer())
			{
				Api.API_SERVER = server.Url;
				Api.IMG_SERVER = server.Url;
				Setup();
				SceneManager.sceneLoaded += name => Console.WriteLine("scene " + name);
				SceneManager.LoadScene(args.Length > 0 ? args[0] : "Title");
				Host.Seconds(1f);
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					if (line.Trim() == "quit") break;
					var output = Commands.Run(line);
					if (output != null) Console.WriteLine(output);
				}
				Host.Quit();
				PlayerPrefs.Save();
			}
			return 0;
		}

		/// <summary>Hands the engine stand-in the scene table and the clip-event table.</summary>
		public static void Setup()
		{
			SceneManager.buildScene = SceneTable.Build;
			Resources.assetMade = PrefabTable.Build;
			ClipEvents.Load();
		}
	}
}
