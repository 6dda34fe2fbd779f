/*
 * Drives the debug panel and several small tester and effect components through the test host,
 * then checks what they change: the shared GameControll statics, the AdvPart picture, the Android
 * call log and the active scene. The room tests build the panel through Panel, which wires the
 * room's parts into its fields and steps the host once so start-up runs before any button is
 * pressed. The other tests build their components alone with Make or Host.Build.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TesterPanelTests : RoomTest
{
	/// <summary>
	/// Opens the room first so Room.Part and Room.Mes can find the parts; the face strings and the
	/// three background names are what the face and background buttons later read.
	/// </summary>
	DebugButton Panel()
	{
		OpenRoom();
		DebugButton panel = null;
		Host.Build(() =>
		{
			panel = Host.Fill(new GameObject("Debug").AddComponent<DebugButton>());
			Host.Set(panel, "ChangeFace", Room.Part<ChangeFace>());
			Host.Set(panel, "AdvPart", Room.Part<AdvPart>());
			Host.Set(panel, "GimmickMain", Get<GimmickMain>(Room.Mes, "GimmickMain"));
			Host.Set(panel, "SPControll", Room.Part<SPController>());
			Host.Set(panel, "ClearDialog", Room.Part<ClearDialog>());
			Host.Set(panel, "eye_str", "0");
			Host.Set(panel, "mouth_str", "0");
			Host.Set(panel, "cheek_str", "TRUE");
			Host.Set(panel, "BG_filename", new[] { "ED01.png", "ED02.png", "black.png" });
		});
		Host.Step();
		return panel;
	}

	[Fact]
	public void PreviewButtonsReachTheFaceTheAdvPictureAndThePuzzles()
	{
		DebugButton panel = Panel();
		panel.push_button();
		Assert.True(Get<GameObject>(panel, "DebugButtons").activeSelf);
		panel.push_button();
		Assert.False(Get<GameObject>(panel, "DebugButtons").activeSelf);

		panel.ChFace_Button();
		Assert.Equal("TRUE", GameControll.Face_cheek);
		panel.ChFaceAdv_Button();
		Assert.True(Get<GameObject>(Room.Part<AdvPart>(), "cheek").activeSelf);
		panel.AdvCharaSetActive_Button(true);
		Assert.True(Get<GameObject>(Room.Part<AdvPart>(), "Chara").activeSelf);

		SpriteRenderer bg = Get<SpriteRenderer>(Room.Part<AdvPart>(), "BackGround");
		// Each call presses the background button once and returns the sprite name, which lacks
		// the file extension; with three files the fourth press wraps back to ED01.
		string Click() { panel.AdvBGChange_Button(); return bg.sprite.name; }
		Assert.Equal(new[] { "ED01", "ED02", "black", "ED01" }, new[] { Click(), Click(), Click(), Click() });
		panel.AdvBGClear_Button();
		Assert.Null(bg.sprite);
		// After clearing, the cycle starts again at ED01 instead of going on to ED02, where the
		// four presses left it.
		Assert.Equal("ED01", Click());

		panel.open_Gimmick("2");
		Assert.NotNull(GameObject.Find("Gimmick2"));
	}

	[Fact]
	public void ClearGivesTheFirstClearBonusOnceThenGoesToTheTitle()
	{
		DebugButton panel = Panel();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		GameControll.SP = 60f;
		panel.Clear();
		Assert.True(GameControll.isFirstClear);
		Assert.Equal(150f, GameControll.SP_max);
		// Starting from 60, the first clear adds 50 and raises SP_max to 150; the half-point range
		// allows for recovery during the run.
		Assert.InRange(GameControll.SP, 110f, 110.5f);
		Assert.True(File.Exists(SaveFile));
		Assert.True(Get<GameObject>(Room.Part<ClearDialog>(), "ClearDialog1_Obj").activeSelf);
		panel.Clear();
		// A second Clear leaves SP unchanged, so the bonus is given only on the first clear.
		Assert.InRange(GameControll.SP, 110f, 110.5f);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}

	[Fact]
	public void StaminaSwitchesUnlocksAdsAndContactButtonsDoWhatTheySay()
	{
		DebugButton panel = Panel();
		Text infinite = Get<Text>(panel, "SPInfButton_Text"), speed = Get<Text>(panel, "SPSpeedButton_Text");
		Assert.Equal("SP無限\nOFF", infinite.text);
		panel.SPInfButton();
		Assert.True(GameControll.SP_Inf);
		Assert.Equal("SP無限\nON", infinite.text);
		Assert.True(Get<GameObject>(panel, "SP_obj").activeSelf);
		panel.SPInfButton();
		Assert.False(GameControll.SP_Inf);
		panel.SPSpeedUpButton();
		// The speed switch toggles SP_base between 3 and 180, a factor of sixty.
		Assert.Equal(3f, ApkConfig.SP_base);
		Assert.Equal("SP時間回復60倍\nON", speed.text);
		panel.SPSpeedUpButton();
		Assert.Equal(180f, ApkConfig.SP_base);
		Assert.Equal("SP時間回復60倍\nOFF", speed.text);

		panel.OpenEventList(41);
		panel.OpenEndList(1);
		panel.OpenMinigame1(2);
		// OpenMinigame1 takes a one-based number, so 2 opens index 1 and index 0 stays closed,
		// while OpenEventList(41) sets index 41 directly.
		Assert.True(GameControll.list_isOpen[41] && GameControll.isOpen_ED[1] && GameControll.isOpen_minigame1[1]);
		Assert.False(GameControll.isOpen_minigame1[0]);
		panel.OpenEventListAll();
		panel.OpenEndListAll(0);
		panel.OpenMinigame1All();
		panel.OpenMinigame2();
		panel.OpenOtherside();
		// The range 0..40 excludes its end, so this checks entries 0 through 39.
		Assert.DoesNotContain(false, GameControll.list_isOpen[0..40]);
		Assert.DoesNotContain(false, GameControll.isOpen_ED);
		Assert.DoesNotContain(false, GameControll.isOpen_minigame1);
		Assert.True(GameControll.isOpen_minigame2 && GameControll.isOpen_otherside);

		panel.adv_view();
		panel.adv_view_off();
		panel.otoiawase();
		Assert.Equal(new object[] { 0, 0 }, AndroidDevice.LastArgs("adv_view"));
		Assert.True(AndroidDevice.Called("adv_view_off") && AndroidDevice.Called("otoiawase"));
	}
}

public class SmallPartTests : GameTest
{
	[Fact]
	public void MinigameTesterButtonOpensItsCanvasAndCutinHidesItsButtonForThreeSeconds()
	{
		minigame_1_DebugButton tester = Make<minigame_1_DebugButton>();
		GameObject[] canvases = { Room.Child(null, "stage", false), Room.Child(null, "result", false) };
		Host.Set(tester, "Canvas", canvases);
		// Pressing 1 shows the second canvas, hides the first and hides the tester's own object.
		tester.button_push(1);
		Assert.True(canvases[1].activeSelf && !canvases[0].activeSelf);
		Assert.False(tester.gameObject.activeSelf);

		CutinChapter cutin = Make<CutinChapter>();
		GameObject button = Get<GameObject>(cutin, "DebugStartButton");
		button.SetActive(true);
		cutin.push_DebugStart();
		Assert.False(button.activeSelf);
		// 58 steps stay short of the three seconds, so the button is still hidden; three more pass
		// it.
		Host.Run(58);
		Assert.False(button.activeSelf);
		Host.Run(3);
		Assert.True(button.activeSelf);

		SkipButtonActiveCont skip = Make<SkipButtonActiveCont>();
		skip.setActive(true);
		Assert.True(Get<GameObject>(skip, "SkipButton").activeSelf);
		skip.setActive(false);
		Assert.False(Get<GameObject>(skip, "SkipButton").activeSelf);
	}

	[Fact]
	public void NotificationsAreClearedByOneLastingInstanceAtStartAndTenFramesAfterResuming()
	{
		// Both scenes create a delNotification, so loading b shows the first instance is kept and
		// the later one removed.
		foreach (string scene in new[] { "a", "b" }) Host.RegisterScene(scene, () => new GameObject("notify").AddComponent<delNotification>());
		int Cleared() { return AndroidDevice.Calls.FindAll(c => c.Key == "deleteNotification").Count; }
		Host.LoadScene("a");
		delNotification first = delNotification.Instance;
		Host.Step();
		Assert.Equal(1, Cleared());
		SceneManager.LoadScene("b");
		Host.Run(3);
		Assert.Same(first, delNotification.Instance);
		Assert.True(first == Object.FindObjectOfType<delNotification>());
		Assert.Equal(1, Cleared());

		// A pause and resume starts a countdown: nine steps later nothing more is cleared, and the
		// tenth clears again.
		Host.Pause(true);
		Host.Pause(false);
		Host.Run(9);
		Assert.Equal(1, Cleared());
		Host.Step();
		Assert.Equal(2, Cleared());
	}

	[Fact]
	public void TouchEffectsMoveToTheReleasedMouseAndPlayTheirAnimation()
	{
		Scenes.MainCamera().transform.position = new Vector3(0, 0, -10);
		toucheffect world = null;
		toucheffectUI ui = null;
		Host.Build(() =>
		{
			world = new GameObject("touch").AddComponent<toucheffect>();
			world.gameObject.AddComponent<Animator>();
			world.transform.localPosition = new Vector3(0, 0, 5);
			ui = new GameObject("touchUI").AddComponent<toucheffectUI>();
			ui.gameObject.AddComponent<Animator>();
		});
		// A held button moves neither effect; only the release step places them.
		Input.SetMouse(new Vector3(488, 896), true);
		Host.Step();
		Assert.Equal(new Vector3(0, 0, 5), world.transform.localPosition);
		Input.SetMouse(new Vector3(488, 896), false);
		Host.Step();
		// The world effect follows the mouse through the camera at z -10 but keeps its own z of 5,
		// while the UI effect gets a UI-space position.
		Assert.Equal(new Vector3(1, 2, 5), world.transform.localPosition);
		Assert.Equal("touch", world.GetComponent<Animator>().state);
		Assert.Equal(new Vector3(128, 256, 0), ui.transform.localPosition);
		Assert.Equal("touch_uiObj", ui.GetComponent<Animator>().state);
	}
}
