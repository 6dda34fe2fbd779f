// The start: registers the scenes, loads "start" and runs frames as the Unity player would,
// printing the log. The save goes to example/save (or the folder given as the first argument);
// a first run goes title -> loading -> escape room and writes it, a second run opens the title menu.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.csproj"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
		Resources.Root = Path.Combine(root, "Resources");
		Application.streamingAssetsPath = Path.Combine(root, "StreamingAssets");
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(root, "example", "save");
		Host.Echo = true;

		Scenes.Register();
		Host.LoadScene("start");
		for (int frame = 0; frame < 200; frame++)
		{
			Host.Step(0.05f);
			System.Threading.Thread.Sleep(10);
		}

		Console.WriteLine("== scene: " + SceneManager.GetActiveScene().name);
		Console.WriteLine("== save: " + File.Exists(Path.Combine(Application.persistentDataPath, "SAVE", "SaveData.bin")));
		foreach (string button in new[] { "minigame1_button", "minigame2_button", "otherside_button", "ButtonSaisyo" })
		{
			Console.WriteLine("== " + button + ": " + (GameObject.Find(button) != null ? "shown" : "hidden"));
		}
		Console.WriteLine("== stamina: " + (GameControll.is_success_connecting ? GameControll.SP + "/" + GameControll.SP_max : "offline"));
		return Host.Exceptions.Count == 0 ? 0 : 1;
	}
}
