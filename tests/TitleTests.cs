using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void FirstRunEntersTheRoomAndTheNextRunOpensTheMenuWithWhatTheSaveUnlocks()
	{
		Scenes.Register();
		Host.LoadScene("start");
		Host.Run(40);
		Assert.Equal("testEscape", SceneManager.GetActiveScene().name);
		Assert.True(File.Exists(SaveFile));
		Assert.Contains("Not found scenario label NSta", string.Join("\n", Host.Log));
		Assert.False(GameControll.isStartGame);

		GameControll.isOpen_minigame2 = true;
		GameControll.isFirstClear = true;
		GameControll.Data_Save();
		Relaunch();
		Application.persistentDataPath = SaveDir;
		Scenes.Register();
		Host.LoadScene("start");
		Host.Run(5);

		Assert.Equal("start", SceneManager.GetActiveScene().name);
		Assert.True(GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled);
		Assert.NotNull(GameObject.Find("minigame2_button"));
		Assert.NotNull(GameObject.Find("ButtonSaisyo"));
		Assert.Null(GameObject.Find("minigame1_button"));
		Assert.Null(GameObject.Find("otherside_button"));

		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.NotNull(GameObject.Find("ExitDialog"));
		GameControll title = GameObject.Find("Canvas").GetComponent<GameControll>();
		title.OKButton_ExitDialog();
		title.otoiawase();
		Assert.True(AndroidDevice.Called("appli_finish"));
		Assert.True(AndroidDevice.Called("otoiawase"));
	}
}
