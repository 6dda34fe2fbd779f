/*
 * Starts the game from the start scene through the test host and checks where a fresh install and
 * a saved one lead, then presses the title menu's buttons. The first test saves chosen unlocks,
 * relaunches and reloads so the menu is built from that file. TitleButtonTests open the menu
 * through OpenMenu, call one button and check the loading scene and the GameControll statics it
 * leaves.
 */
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
		// With no save file, forty steps carry the start scene into the room, write a new save and
		// log the missing scenario label.
		Host.Run(40);
		Assert.Equal("testEscape", SceneManager.GetActiveScene().name);
		Assert.True(File.Exists(SaveFile));
		Assert.Contains("Not found scenario label NSta", string.Join("\n", Host.Log));
		Assert.False(GameControll.isStartGame);

		GameControll.isOpen_minigame2 = true;
		GameControll.isFirstClear = true;
		GameControll.Data_Save();
		Relaunch();
		// After Relaunch, persistentDataPath is pointed back at SaveDir so the reload reads the
		// file saved above.
		Application.persistentDataPath = SaveDir;
		Scenes.Register();
		Host.LoadScene("start");
		Host.Run(5);

		Assert.Equal("start", SceneManager.GetActiveScene().name);
		Assert.True(GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled);
		// Only what the save unlocked is shown: minigame2 and the restart button, not minigame1 or
		// otherside.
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

public class TitleButtonTests : GameTest
{
	GameControll OpenMenu()
	{
		// isFirstEnd is set before loading, and both minigame scenes are registered with just a
		// camera so the buttons have scenes to load.
		GameControll.isFirstEnd = true;
		Scenes.Register();
		foreach (string scene in new[] { "minigame_1", "minigame_2" }) Host.RegisterScene(scene, () => Scenes.MainCamera());
		Host.LoadScene("start");
		Host.Run(3);
		return GameObject.Find("Canvas").GetComponent<GameControll>();
	}

	[Fact]
	public void RestartAsksFirstThenClearsTheStoryButKeepsUnlocksScoresAndStamina()
	{
		GameControll title = OpenMenu();
		GameControll.ScenarioFlag[5] = true;
		GameControll.ItemGetFlag[2] = true;
		GameControll.ItemNow = 2;
		GameControll.memCameraRotationX = 10f;
		GameControll.isOpen_minigame2 = true;
		GameControll.mGame2_highScore = 9;
		GameControll.SP = 40f;

		title.open_DialogSaisyo();
		Assert.NotNull(GameObject.Find("DialogSaisyo"));
		title.close_DialogSaisyo();
		Assert.Null(GameObject.Find("DialogSaisyo"));
		title.pushButtonSaisyo();

		Assert.True(GameControll.isStartGame);
		Assert.DoesNotContain(true, GameControll.ScenarioFlag);
		Assert.DoesNotContain(true, GameControll.ItemGetFlag);
		Assert.Equal(-1, GameControll.ItemNow);
		// Restart wipes story flags and the held item and moves the camera rotation from 10 to
		// 370, but keeps unlocks, high scores and SP.
		Assert.Equal(370f, GameControll.memCameraRotationX);
		Assert.True(GameControll.isOpen_minigame2);
		Assert.Equal(9, GameControll.mGame2_highScore);
		Assert.Equal(40f, GameControll.SP);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "loading"));
		Assert.Equal("testEscape", GameControll.loadTargetName);
	}

	[Theory]
	[InlineData("goEsc", "testEscape", false, false)]
	[InlineData("goMini1", "minigame_1", true, false)]
	[InlineData("goMini2", "minigame_2", true, false)]
	[InlineData("goOtherSide", "testEscape", true, true)]
	public void EachButtonTurnsInputOffAndLoadsItsTargetThroughTheLoadingScene(string button, string target, bool challenge, bool otherSide)
	{
		GameControll title = OpenMenu();
		// Each button is called by its method name through reflection, with no arguments.
		typeof(GameControll).GetMethod(button).Invoke(title, null);

		Assert.False(GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled);
		Assert.True(AndroidDevice.Called("adv_view_off"));
		Assert.Equal(target, GameControll.loadTargetName);
		// Both minigames and the other side load in challenge mode; only the other side also sets
		// isOtherSide and turns the fade black.
		Assert.Equal(challenge, GameControll.minigame_isYarikomi);
		Assert.Equal(otherSide, GameControll.isOtherSide);
		Assert.Equal(otherSide, FadeManager.Instance.black_on);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "loading"));
	}
}

public class ClearDialogTests : GameTest
{
	[Fact]
	public void BothFirstClearDialogsOpenWithTheirTextAndCloseAndGotoTitleLoadsStart()
	{
		ClearDialog dialog = Make<ClearDialog>();
		dialog.Open_ClearDialog1();
		Assert.True(Get<GameObject>(dialog, "ClearDialog1_Obj").activeSelf);
		// The text ends with the stamina cap rising from 100 to 150, the cap a first clear gives.
		Assert.EndsWith("100 → 150", Get<Text>(dialog, "ClearDialog1_Text").text);
		dialog.Close_ClearDialog1();
		dialog.Open_ClearDialog2();
		Assert.False(Get<GameObject>(dialog, "ClearDialog1_Obj").activeSelf);
		Assert.Contains("【最初から】", Get<Text>(dialog, "ClearDialog2_Text").text);
		dialog.Close_ClearDialog2();
		Assert.False(Get<GameObject>(dialog, "ClearDialog2_Obj").activeSelf);

		// A bare start scene is registered so gotoTitle has a scene to load.
		Host.RegisterScene("start", () => new GameObject("title"));
		dialog.gotoTitle();
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}
}
