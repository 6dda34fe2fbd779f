/*
 * Drives scenario commands through Room.Play, which passes each comma-separated command string to
 * the room's message handler, and checks the game state, UI and scene each command reaches.
 * Commands that animate are checked after Host.Run advances frames. Commands that wait for the
 * player, such as stamina use, typed answers and gimmicks, hold Room.Main.GameStop until the
 * player closes or submits them. Get commands write only into parameters already declared in
 * Room.Engine.Param.Table.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScenarioCommandTests : RoomTest
{
	[Fact]
	public void WindowCommandsSwitchTheIndicatorsTheWindowImageAndOneDirectionMarker()
	{
		OpenRoom();
		MesFromUtage mes = Room.Mes;
		// startMesOnCall and endMesOnCall switch between the loading indicator and the waiting
		// indicator, one shown at a time.
		mes.load_mes.SetActive(true);
		Room.Play("startMesOnCall");
		Assert.False(mes.load_mes.activeSelf);
		Assert.True(mes.wait_mes.activeSelf);
		Room.Play("endMesOnCall");
		Assert.True(mes.load_mes.activeSelf);
		Assert.False(mes.wait_mes.activeSelf);

		Sprite[] windows = Room.Sprites(4);
		mes.window_1 = windows[0]; mes.window_1n = windows[1]; mes.window_2 = windows[2]; mes.window_2n = windows[3];
		// The argument picks one of the four window sprites, so 2n selects window_2n, and an
		// unrecognised argument falls back to window_1.
		Room.Play("changeWindowImage,2n");
		Assert.Same(windows[3], mes.TextWindow.sprite);
		Room.Play("changeWindowImage,other");
		Assert.Same(windows[0], mes.TextWindow.sprite);

		GameObject[] markers = { mes.Textdirection_top, mes.Textdirection_bottom, mes.Textdirection_left, mes.Textdirection_right };
		// Only one direction marker stays active at a time, and none turns every marker off.
		Room.Play("changeWindowDirection,left");
		Assert.Equal(new[] { false, false, true, false }, markers.Select(m => m.activeSelf));
		Room.Play("changeWindowDirection,top");
		Assert.Equal(new[] { true, false, false, false }, markers.Select(m => m.activeSelf));
		Room.Play("changeWindowDirection,none");
		Assert.DoesNotContain(true, markers.Select(m => m.activeSelf));
	}

	[Fact]
	public void CameraCommandsTurnMoveAndShakeTheCamera()
	{
		OpenRoom();
		Transform cam = Camera.main.transform;
		// movecameraUP tilts the camera to pitch 350, which is -10 wrapped, within 30 frames, and
		// movecameraDOWN brings it back to 0.
		Room.Play("movecameraUP");
		Host.Run(30);
		Assert.Equal(350f, cam.eulerAngles.x, 2);
		Room.Play("movecameraDOWN");
		Host.Run(40);
		Assert.Equal(0f, cam.eulerAngles.x, 2);
		// movecamera,y,90,0.5 eases the yaw: after 5 frames it is partway, and it reaches 90 by 30
		// frames, with pitch back at 0.
		Room.Play("movecameraUP", "movecamera,y,90,0.5");
		Host.Run(5);
		Assert.InRange(cam.eulerAngles.y, 1f, 89f);
		Host.Run(25);
		Assert.Equal(90f, cam.eulerAngles.y, 2);
		Assert.Equal(0f, cam.eulerAngles.x, 2);

		Room.Play("setcamera,10,20,0");
		Assert.Equal(new Vector3(10, 20, 0), cam.eulerAngles);
		cam.localPosition = new Vector3(1, 2, 3);
		// Empty fields in setcameraPos leave those axes as they are, so (1, 2, 3) becomes (1, 5,
		// 3).
		Room.Play("setcameraPos,,5,");
		Assert.Equal(new Vector3(1, 5, 3), cam.localPosition);

		// An object placed 10 units along negative X makes lookat turn the camera to yaw 270.
		new GameObject("Poster").transform.position = cam.position + new Vector3(-10, 0, 0);
		Room.Play("lookat,Poster");
		Host.Run(25);
		Assert.Equal(new Vector3(0, 270, 0), cam.eulerAngles);

		// shake moves the camera on its first frame and leaves it at exactly its start position
		// within 10 more frames.
		Room.Play("shake");
		Host.Step();
		Assert.NotEqual(new Vector3(1, 5, 3), cam.localPosition);
		Host.Run(10);
		Assert.Equal(new Vector3(1, 5, 3), cam.localPosition);
	}

	[Fact]
	public void FlagCommandsSetTheGameStateAndEveryGetFillsADeclaredParameter()
	{
		OpenRoom();
		string[] names = { "c1", "c2", "c3", "free", "str", "s4", "s4off", "i2", "now", "m3", "c5", "sp", "puzzle", "l7", "first" };
		// Each name is declared with null first, because Get commands fill only declared
		// parameters; undeclared stays absent at the end.
		foreach (string n in names) Room.Engine.Param.Table[n] = null;
		GameControll.Puzzle_isSuccess = true;
		Room.Play("MGFailedCountPlus1", "MGFailedCountPlus2", "MGFailedCountPlus2", "MGFailedCountPlus3",
			"GetFailedCount1,c1", "GetFailedCount2,c2", "GetFailedCount3,c3", "GetFreeFlg,free",
			"FlagText,1,ボク", "GetFlagString,str,1", "SFlagON,4", "GetSFlag,s4,4", "SFlagOFF,4", "GetSFlag,s4off,4",
			"ItemFlagON,2", "GetItemFlag,i2,2", "GetItemNow,now", "MemoryFlagON,3", "GetFlagMemory,m3,3", "MemoryFlagON,4", "MemoryFlagOFF,4",
			"ConFlagON,5", "GetConFlag,c5,5", "ConFlagON,6", "ConFlagOFF,6", "FlagSPON", "GetFlagSP,sp", "FlagSPOFF",
			"GetPuzzleIsSuccess,puzzle", "EndListON,1", "GetListFlagON,7", "GetFlagList,l7,7", "GetFlagFirstClear,first",
			"OpenMinigame1,2", "OpenMinigame2", "OpenOtherside", "setBGMData,4", "GetSFlag,undeclared,4", "Nonsense");

		// Expected in order: failure counts 1, 2 and 1 from the Plus commands, GetFlagString
		// reading the text set at index 1, s4off false after SFlagOFF, GetItemNow still -1 because
		// getting an item does not select it, GetFlagSP read before FlagSPOFF, and first clear
		// false.
		Assert.Equal(new object[] { 1, 2, 1, false, "ボク", true, false, true, -1, true, true, true, true, true, false },
			names.Select(n => Room.Engine.Param.Table[n]));
		Assert.False(Room.Engine.Param.Table.ContainsKey("undeclared"));
		Assert.False(GameControll.MemoryGetFlag[4]);
		Assert.False(GameControll.ObjConFlag[6]);
		Assert.False(Room.Main.isSPOK);
		// EndListON,1 sets isOpen_ED[1], while OpenMinigame1,2 sets isOpen_minigame1[1], one index
		// below its argument.
		Assert.True(GameControll.isOpen_ED[1]);
		Assert.True(GameControll.isOpen_minigame1[1]);
		Assert.True(GameControll.isOpen_minigame2);
		Assert.True(GameControll.isOpen_otherside);
		Assert.Equal(4, GameControll.BGM_num);
		// An unknown command is only logged with the Unknown Message prefix and does not stop the
		// remaining commands.
		Assert.Contains("Unknown Message:Nonsense", Host.Log);

		// Removing the item that is currently selected also resets ItemNow to -1.
		GameControll.ItemNow = 2;
		Room.Play("ItemFlagOFF,2");
		Assert.False(GameControll.ItemGetFlag[2]);
		Assert.Equal(-1, GameControll.ItemNow);
	}

	[Fact]
	public void OpeningTheLastListEntryUnlocksTheListAchievementForASignedInPlayer()
	{
		// Only the basic build signs in to Play Games here, so achievements are recorded in the
		// order they are unlocked.
		ApkConfig.apk_type = ApkConfig.ApkType.basic;
		GameControll.GPGS_Login();
		OpenRoom();
		// With the first 39 entries open, opening entry 39 completes the list and adds the list
		// achievement after the one unlocked directly.
		for (int i = 0; i < 39; i++) GameControll.list_isOpen[i] = true;
		Room.Play("openAchievement,ACHIEVEMENT_ID_FIRST", "GetListFlagON,39");
		Assert.Equal(new[] { "ACHIEVEMENT_ID_FIRST", "ACHIEVEMENT_ID_LIST_COMPLETE" }, PlayGamesPlatform.Instance.Achievements.Select(a => a.Key));
	}

	[Fact]
	public void ObjectCommandsFadeShakeDeleteAndMoveObjects()
	{
		OpenRoom();
		GameObject door = new GameObject("Door");
		SpriteRenderer doorSprite = door.AddComponent<SpriteRenderer>();
		door.AddComponent<BoxCollider>();
		BoxCollider handle = Room.Child(door.transform, "Handle").AddComponent<BoxCollider>();
		SpriteRenderer box = new GameObject("Box").AddComponent<SpriteRenderer>();

		// SetNonActive and SetDelete fade over frames; the door's colliders, including the
		// child's, are disabled at once, and the box is destroyed once its fade ends.
		Room.Play("SetNonActive,Door", "SetDelete,Box");
		Host.Run(3);
		Assert.InRange(doorSprite.color.a, 0.01f, 0.99f);
		Assert.InRange(box.color.a, 0.01f, 0.99f);
		Assert.False(door.GetComponent<BoxCollider>().enabled);
		Assert.False(handle.enabled);
		Host.Run(10);
		Assert.Equal(0f, doorSprite.color.a);
		Assert.Null(GameObject.Find("Box"));

		// SetActive enables the colliders immediately and fades the sprite back to full alpha over
		// the following frames.
		Room.Play("SetActive,Door");
		Assert.True(handle.enabled);
		Host.Run(12);
		Assert.Equal(1f, doorSprite.color.a);

		// shakeobj returns the door to its start position at zero when it ends.
		Room.Play("shakeobj,Door");
		Host.Run(10);
		Assert.Equal(Vector3.zero, door.transform.localPosition);

		// Empty MovePos fields keep H02's current values of 0.4 and 3.26, and the result is also
		// stored in GameControll's H2 and H9 position fields.
		Room.Play("MovePos,H02,1.5,,", "MovePos,H09,,,9");
		Assert.Equal(new Vector3(1.5f, 0.4f, 3.26f), GameObject.Find("H02").transform.localPosition);
		Assert.Equal(new[] { 1.5f, 0.4f, 3.26f, 9f }, new[] { GameControll.H2_PosX, GameControll.H2_PosY, GameControll.H2_PosZ, GameControll.H9_PosZ });
	}

	[Fact]
	public void StaminaTypedAnswerAndPuzzleCommandsHoldTheScenarioUntilTheyFinish()
	{
		OpenRoom();
		// useSP needs a finished server read, so the test waits for is_success_connecting first.
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		SPController sp = Room.Part<SPController>();
		// The command holds GameStop with the stamina dialog open until submit; SP falls from 100
		// to 90, and the range allows a little refill while the read runs.
		Room.Play("useSP,10");
		Host.Run(3);
		Assert.True(Room.Main.GameStop);
		Assert.True(sp.Dialog_SP.activeSelf);
		sp.useSP_submit_button();
		Assert.True(Host.RunUntil(() => !Room.Main.GameStop));
		Assert.InRange(GameControll.SP, 90f, 90.5f);
		Assert.True(Room.Main.isSPOK);

		// inputText forces skip off and holds the scenario until the device dialog closes; the
		// typed answer used here is judged a success.
		Room.Engine.Config.IsSkip = true;
		Room.Play("inputText");
		Host.Run(3);
		Assert.True(Room.Main.GameStop);
		Assert.False(Room.Engine.Config.IsSkip);
		AndroidDevice.DialogText = "椅子の下";
		AndroidDevice.DialogOpen = false;
		Assert.True(Host.RunUntil(() => !Room.Main.GameStop));
		Assert.True(GameControll.Puzzle_isSuccess);

		// Gimmick,3 creates Gimmick3 and keeps GameStop set until close_Gimmick is called on the
		// GimmickMain that the message handler holds.
		Room.Play("Gimmick,3");
		Host.Run(3);
		Assert.True(GameObject.Find("Gimmick3") != null);
		Assert.True(Room.Main.GameStop);
		Get<GimmickMain>(Room.Mes, "GimmickMain").close_Gimmick();
		Assert.True(Host.RunUntil(() => !Room.Main.GameStop));
	}

	[Fact]
	public void SoundFaceSaveAndAdvCommandsReachTheirParts()
	{
		OpenRoom();
		AdvPart adv = Room.Part<AdvPart>();
		Image body = Get<GameObject>(adv, "Chara_hontai").AddComponent<Image>();
		// All seven commands run in one call, and the checks that follow show each one reached its
		// own part.
		Room.Play("changeFace,3,0,TRUE", "changeBgm,2", "playSE,1", "Save", "AdvChangeBG,ED01.png", "AdvCharaFadeIn", "AdvChangeFace,0,0,TRUE");

		Assert.Equal(new[] { "3", "0", "TRUE" }, new[] { GameControll.Face_eye, GameControll.Face_mouth, GameControll.Face_cheek });
		Assert.True(Get<GameObject>(Room.Part<ChangeFace>(), "cheek").activeSelf);
		AudioSource bgm = Get<AudioSource>(Room.Part<SoundControll>(), "BGM");
		// changeBgm,2 loads the clip named bgm002, with the number padded to three digits.
		Assert.Equal("bgm002", bgm.clip.name);
		Assert.True(bgm.isPlaying);
		Assert.NotNull(GameObject.Find("One shot audio"));
		Assert.True(File.Exists(SaveFile));
		// AdvChangeBG drops the .png extension when it loads ED01, and AdvChangeFace with mouth 0
		// picks chara_mouth_00.
		Assert.Equal("ED01", Get<SpriteRenderer>(adv, "BackGround").sprite.name);
		Assert.Equal("chara_mouth_00", Get<Image>(adv, "mouth").sprite.name);
		Assert.True(Get<GameObject>(adv, "cheek").activeSelf);
		// After 12 frames the character fade-in has reached full alpha and the one-shot sound
		// object is gone.
		Host.Run(12);
		Assert.Equal(1f, body.color.a);
		Assert.Null(GameObject.Find("One shot audio"));

		Room.Play("AdvCharaFadeOut");
		Host.Run(12);
		Assert.False(Get<GameObject>(adv, "Chara").activeSelf);
	}

	[Fact]
	public void FirstClearRaisesTheStaminaCapSavesAndShowsTheBonusThenGoTitleLeaves()
	{
		OpenRoom();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		GameControll.SP = 60f;
		// A first clear raises SP_max from 100 to 150 and adds the same 50 to SP, so 60 becomes
		// 110, then saves and shows the first bonus dialog.
		Room.Play("gameClear");
		Assert.True(GameControll.isFirstClear);
		Assert.Equal(150f, GameControll.SP_max);
		Assert.InRange(GameControll.SP, 110f, 110.5f);
		Assert.True(File.Exists(SaveFile));
		Assert.True(Get<GameObject>(Room.Part<ClearDialog>(), "ClearDialog1_Obj").activeSelf);

		// The scenario is replaced with a single goTitle label so that jumping to it loads the
		// start scene.
		Room.Engine.ScenarioText = "*title\ngoTitle";
		Room.Engine.JumpScenario("title");
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}

	[Fact]
	public void ClearingAgainOnlyGoesBackToTheTitle()
	{
		// When isFirstClear is already set, gameClear shows no dialog and goes straight back to
		// the start scene.
		GameControll.isFirstClear = true;
		GameControll.SP = 60f;
		OpenRoom();
		Room.Play("gameClear");
		Assert.Null(GameObject.Find("ClearDialog1_Obj"));
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}

	[Fact]
	public void StartMiniGameTurnsTheOverlayOffAndLoadsTheStoryMinigame()
	{
		OpenRoom();
		// StartMiniGame,3 maps to the story version of minigame_2, with yarikomi off, and disables
		// the overlay raycaster before the scene loads.
		Host.RegisterScene("minigame_2", () => Scenes.MainCamera());
		Room.Play("StartMiniGame,3");
		Assert.False(Room.UI.GetComponent<GraphicRaycaster>().enabled);
		Assert.Equal("minigame_2", GameControll.loadTargetName);
		Assert.False(GameControll.minigame_isYarikomi);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "minigame_2"));
	}
}
