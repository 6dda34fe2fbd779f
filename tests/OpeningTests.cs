/*
 * Checks how the room starts. A fresh game plays the opening scenario with play stopped and saves,
 * a reopened save restores the camera and H02 pose, and the other side opens its own scenario.
 * RoomTest.OpenRoom sets up a reopened save for the other room tests. Scenario text is set after
 * loading but before the first step, so the label chosen at start is found in it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The room opened as a saved game reopens it: no opening scenario, the flags already sized.</summary>
public abstract class RoomTest : GameTest
{
	protected void OpenRoom()
	{
		GameControll.Data_Load();
		// isStartGame false skips the opening, and the flags get the 36-entry size a new game
		// would give them.
		GameControll.isStartGame = false;
		GameControll.ObjConFlag = new bool[36];
		Room.Load();
		Host.Step();
	}
}

public class OpeningTests : GameTest
{
	[Fact]
	public void NewGameRecordsTheDoorsSizesTheFlagsAndPlaysTheOpeningWithPlayStoppedThenSaves()
	{
		GameControll.Data_Load();
		Room.Load();
		Assert.Equal(36, GameControll.ObjConFlag.Length);
		// A new game records H02's starting x, 2.88, for later reloads.
		Assert.Equal(2.88f, GameControll.H2_PosX);
		Room.Engine.ScenarioText = "*NSta\nSFlagON,3";

		Host.Step();
		Assert.True(Room.Main.GameStop);
		Assert.False(Camera.main.GetComponent<PhysicsRaycaster>().enabled);
		Assert.True(Room.Adv.ButtonSkip.activeSelf);
		Assert.True(GameControll.ScenarioFlag[3]);
		Assert.Equal("black", Get<SpriteRenderer>(Room.Part<AdvPart>(), "BackGround").sprite.name);
		// The save is one length-prefixed string that BinaryReader.ReadString reads back, holding
		// JSON.
		Assert.Contains("\"isStartGame\":false", new BinaryReader(new MemoryStream(File.ReadAllBytes(SaveFile))).ReadString());

		// Turning skip on finishes the opening within one frame; play resumes and the skip
		// controls reset.
		Room.Adv.ButtonSkipToggle.isOn = true;
		Assert.True(Room.Engine.Config.IsSkip);
		Host.Step();
		Assert.False(Room.Main.GameStop);
		Assert.True(Camera.main.GetComponent<PhysicsRaycaster>().enabled);
		Assert.False(Room.Adv.ButtonSkip.activeSelf);
		Assert.False(Room.Adv.ButtonSkipToggle.isOn);
		Assert.False(Room.Engine.Config.IsSkip);
	}

	[Fact]
	public void SavedPoseIsRestoredAndTheOtherSideOpensItsOwnScenario()
	{
		GameControll.isStartGame = false;
		GameControll.ObjConFlag = new bool[36];
		GameControll.memCameraRotationX = 10f;
		GameControll.memCameraRotationY = 20f;
		GameControll.H2_PosX = 1f; GameControll.H2_PosY = 2f; GameControll.H2_PosZ = 3f;
		GameControll.isOtherSide = true;
		Room.Load();
		// The saved rotation is applied as Euler angles x 10 and y 20.
		Assert.Equal(new Vector3(10, 20, 0), Camera.main.transform.eulerAngles);
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("H02").transform.localPosition);

		Room.Engine.ScenarioText = "*otherside\nSFlagON,8";
		Host.Step();
		Assert.True(GameControll.ScenarioFlag[8]);
		// The other side's flag is cleared once its scenario has started.
		Assert.False(GameControll.isOtherSide);
		Assert.True(Room.Main.Escape_UI_Hide);
	}
}

public class TalkTests : RoomTest
{
	[Fact]
	public void EveryFifthTalkShowsTheRectangleAdAndItemTalksOpenTheirList()
	{
		OpenRoom();
		GameObject rectangle = Room.Part<AdMobManager>().RectangleBG;
		// Four talks show no ad; the fifth shows the rectangle.
		for (int i = 0; i < 4; i++) Room.Play("SFlagON,1");
		Assert.False(rectangle.activeSelf);
		Room.Play("SFlagON,1");
		Assert.True(rectangle.activeSelf);
		Room.Part<AdMobManager>().CloseRectangle();
		Assert.False(rectangle.activeSelf);

		Excape_UI_controll overlay = Room.Part<Excape_UI_controll>();
		// The menu kind picks which list opens when the label's talk ends: items show Item_1,
		// memories show Memory_2.
		Room.Adv.SetMenuKind("Item");
		Room.Engine.ScenarioText = "*item\nItemFlagON,1\n*memory\nMemoryFlagON,2";
		Room.Adv.StartAdvItemSendLabel("item");
		Host.Step();
		Assert.True(overlay.itemList.activeSelf);
		Assert.True(overlay.itemList.transform.Find("button_all/Item_1").gameObject.activeSelf);
		Room.Adv.SetMenuKind("Memory");
		Room.Adv.StartAdvItemSendLabel("memory");
		Host.Step();
		Assert.True(overlay.MemoryList.transform.Find("MaskObj/button_all/Memory_2").gameObject.activeSelf);
	}
}
