/*
 * Exercises the room's overlay, camera and flag-driven objects by opening a room, changing static
 * GameControll flags and stepping the host one frame so each part's per-frame check can react.
 * Each test reads results straight off scene objects such as active states, sprites, alphas,
 * colliders and camera angles, so the expected values here are the behaviour contract of those
 * parts. Flags are set by raw index or through Room.Main.conditionDic, and the indexes used are
 * the ones each test expects the named conditions to occupy.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OverlayTests : RoomTest
{
	[Fact]
	public void OverlayHidesWhilePlayStopsAndShowsEachButtonOnlyWhenItsContentExists()
	{
		// The first step shows the baseline: the menu button and stamina gauge are visible, and
		// the item and memory buttons stay hidden while no item or memory has been obtained.
		OpenRoom();
		Excape_UI_controll overlay = Room.Part<Excape_UI_controll>();
		Host.Step();
		Assert.True(overlay.buttonMenu.activeSelf);
		Assert.True(overlay.guageSP.activeSelf);
		Assert.False(overlay.buttonItem.activeSelf);
		Assert.False(overlay.buttonMemory.activeSelf);

		// Obtaining one item and one memory shows their buttons on the next step, and infinite
		// stamina hides the gauge.
		GameControll.ItemGetFlag[3] = true;
		GameControll.MemoryGetFlag[1] = true;
		GameControll.SP_Inf = true;
		Host.Step();
		Assert.True(overlay.buttonItem.activeSelf);
		Assert.True(overlay.buttonMemory.activeSelf);
		Assert.False(overlay.guageSP.activeSelf);

		// Only entries whose ItemGetFlag is set are shown in the list, so with item 3 alone the
		// single active child is Item_3.
		overlay.OpenItemList();
		Transform items = overlay.itemList.transform.Find("button_all");
		Assert.Equal(new[] { "Item_3" }, items.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
		// Opening a view sets ItemNow and lights the matching IView and button; passing -1 closes
		// the view and clears that button again.
		overlay.OpenSetItemView(3);
		Assert.Equal(3, GameControll.ItemNow);
		Assert.True(overlay.itemView.transform.Find("IView_3").gameObject.activeSelf);
		Assert.True(overlay.buttonItem.transform.Find("Button_item_all/Button_item_3").gameObject.activeSelf);
		overlay.OpenSetItemView(-1);
		Assert.False(overlay.itemView.activeSelf);
		Assert.False(overlay.buttonItem.transform.Find("Button_item_all/Button_item_3").gameObject.activeSelf);
		// Toggling the list while a view is open closes both the list and the view together.
		overlay.OpenSetItemView(3);
		overlay.OpenItemList();
		Assert.False(overlay.itemList.activeSelf);
		Assert.False(overlay.itemView.activeSelf);
		overlay.OpenMemoryList();
		Assert.True(overlay.MemoryList.transform.Find("MaskObj/button_all/Memory_1").gameObject.activeSelf);
		Assert.False(overlay.MemoryList.transform.Find("MaskObj/button_all/Memory_0").gameObject.activeSelf);

		// GameStop hides the whole overlay including an open memory list, and Escape_UI_Hide hides
		// it on its own even after GameStop is cleared.
		Room.Main.GameStop = true;
		Host.Step();
		Assert.False(overlay.buttonMenu.activeSelf || overlay.buttonItem.activeSelf || overlay.MemoryList.activeSelf);
		Room.Main.GameStop = false;
		Room.Main.Escape_UI_Hide = true;
		Host.Step();
		Assert.False(overlay.buttonMenu.activeSelf);

		// The skip toggle mirrors the engine config each frame, and tapping it writes the value
		// back, so the link runs both ways.
		Room.Engine.Config.IsSkip = true;
		Host.Step();
		Assert.True(overlay.checkSkip.isOn);
		overlay.OnTapSkip(false);
		Assert.False(Room.Engine.Config.IsSkip);
	}
}

public class LookAroundTests : RoomTest
{
	[Fact]
	public void DragTurnsTheCameraWithinTheSittingLimitsAndWiderOnceStanding()
	{
		OpenRoom();
		// StartDrag reads its limits in its first frame, so the test steps once before sending any
		// drag.
		StartDrag drag = Make<StartDrag>();
		Host.Step();
		Transform cam = Camera.main.transform;
		// The drag is far larger than any limit, so the angles land on the clamps: pitch 54 and
		// yaw 20 while sitting. Changing StartDrag's limits means changing these numbers.
		drag.OnDrag(new PointerEventData { delta = new Vector2(-600, 1200) });
		Assert.Equal(new Vector3(54, 20, 0), cam.eulerAngles);
		// Starting just below the 360 wrap (330, 350), the drag gives (320, 342), so turning works
		// across the wrap in both axes.
		cam.eulerAngles = new Vector3(330, 350, 0);
		drag.OnDrag(new PointerEventData { delta = new Vector2(600, -600) });
		Assert.Equal(new Vector3(320, 342, 0), cam.eulerAngles);

		// With the stand flag set, the same drag from zero clamps at pitch 51 and yaw 50, and a
		// downward drag reaches 310, which is -50 wrapped.
		GameControll.ObjConFlag[Room.Main.conditionDic["【Con_Stand】"]] = true;
		cam.eulerAngles = Vector3.zero;
		drag.OnDrag(new PointerEventData { delta = new Vector2(-600, 1200) });
		Assert.Equal(new Vector3(51, 50, 0), cam.eulerAngles);
		cam.eulerAngles = Vector3.zero;
		drag.OnDrag(new PointerEventData { delta = new Vector2(0, -600) });
		Assert.Equal(new Vector3(310, 0, 0), cam.eulerAngles);
	}

	[Fact]
	public void StandingFlagMovesTheCameraUpOnceAndBackWhenCleared()
	{
		OpenRoom();
		Make<checkStand>();
		Transform cam = Camera.main.transform;
		// With flag 33 clear, the camera position set here is left alone.
		cam.localPosition = new Vector3(0, 1.2f, 14.6f);
		Host.Step();
		Assert.Equal(new Vector3(0, 1.2f, 14.6f), cam.localPosition);
		// Setting flag 33 moves the camera once to (0, 2, 17.55); a later manual move to (0, 2.1,
		// 17) is kept, which shows the move happens only on the flag change.
		GameControll.ObjConFlag[33] = true;
		Host.Step();
		Assert.Equal(new Vector3(0, 2f, 17.55f), cam.localPosition);
		cam.localPosition = new Vector3(0, 2.1f, 17f);
		Host.Step();
		Assert.Equal(new Vector3(0, 2.1f, 17f), cam.localPosition);
		// Clearing the flag puts the camera at (0, 1.2, 14.6) again.
		GameControll.ObjConFlag[33] = false;
		Host.Step();
		Assert.Equal(new Vector3(0, 1.2f, 14.6f), cam.localPosition);
	}
}

public class RoomObjectTests : RoomTest
{
	/// <summary>
	/// Builds an objCondition inside Host.Build and fills its serialized fields by name, so a
	/// renamed field breaks only at run time. The flag names, sprites and alpha switches are
	/// parallel arrays: entry 0 pairs the P06 condition with sprite 0 and alpha on, and entry 1
	/// pairs the P07 condition with sprite 1 and alpha off.
	/// </summary>
	objCondition Watch(string name, GameObject target, Sprite[] sprites)
	{
		objCondition watcher = null;
		Host.Build(() =>
		{
			watcher = new GameObject(name).AddComponent<objCondition>();
			Host.Set(watcher, "mainscript", Room.Main);
			Host.Set(watcher, "changeObj", target);
			Host.Set(watcher, "changeFlagName", new[] { "【Con_P06_1】", "【Con_P07_1】" });
			Host.Set(watcher, "changeSprite", sprites);
			Host.Set(watcher, "changeAlpha", new[] { true, false });
		});
		return watcher;
	}

	[Fact]
	public void ObjectsFollowEachFlagChangeOnceInTheirWalkOrder()
	{
		OpenRoom();
		Sprite[] sprites = Room.Sprites(2);
		GameObject shelf = new GameObject("shelf");
		SpriteRenderer shelfSprite = shelf.AddComponent<SpriteRenderer>();
		BoxCollider shelfCollider = shelf.AddComponent<BoxCollider>();
		BoxCollider drawer = Room.Child(shelf.transform, "drawer").AddComponent<BoxCollider>();
		Image panel = Room.Child(Room.UI.transform, "panel").AddComponent<Image>();
		Watch("P06", shelf, sprites);
		Watch("P11", panel.gameObject, sprites);
		Host.Step();
		// No condition is set yet, so the shelf keeps having no sprite.
		Assert.Null(shelfSprite.sprite);

		// Flag 4 is the index the test expects for the first condition name; it applies sprite 0
		// at full alpha to both the SpriteRenderer and the UI Image.
		GameControll.ObjConFlag[4] = true;
		Host.Step();
		Assert.Same(sprites[0], shelfSprite.sprite);
		Assert.Equal(1f, shelfSprite.color.a);
		Assert.Same(sprites[0], panel.overrideSprite);
		// Changing the alpha by hand survives the next step, so a condition is applied only when
		// the flags change, not on every frame.
		shelfSprite.color = new Color(1, 1, 1, 0.5f);
		Host.Step();
		Assert.Equal(0.5f, shelfSprite.color.a);

		// Switching to flag 5 gives the panel sprite 1 while the shelf keeps sprite 0, and the
		// alpha-off entry zeroes both alphas and disables the shelf's collider and the collider on
		// its child.
		GameControll.ObjConFlag[4] = false;
		GameControll.ObjConFlag[5] = true;
		Host.Step();
		Assert.Same(sprites[0], shelfSprite.sprite);
		Assert.Same(sprites[1], panel.overrideSprite);
		Assert.Equal(0f, shelfSprite.color.a);
		Assert.Equal(0f, panel.color.a);
		Assert.False(shelfCollider.enabled || drawer.enabled);
	}

	[Fact]
	public void PosterSwapsItsSideFollowsTheLookAlphaAndVanishesOnItsLastFlag()
	{
		OpenRoom();
		Sprite[] sides = Room.Sprites(4);
		SpriteRenderer poster = null;
		CanvasGroup look = new GameObject("look").AddComponent<CanvasGroup>();
		look.alpha = 0.3f;
		// P04 is assembled inside Host.Build with its four side sprites and the CanvasGroup whose
		// alpha it copies.
		Host.Build(() =>
		{
			GameObject p04 = new GameObject("P04");
			poster = p04.AddComponent<SpriteRenderer>();
			poster.sprite = sides[0];
			p04.AddComponent<BoxCollider>();
			P04 script = p04.AddComponent<P04>();
			Host.Set(script, "omote_before", sides[0]);
			Host.Set(script, "omote_after", sides[1]);
			Host.Set(script, "ura_before", sides[2]);
			Host.Set(script, "ura_after", sides[3]);
			Host.Set(script, "lookalpha", look);
		});
		Host.Step();
		// Before any flag, the poster copies the look group's 0.3 alpha and keeps its front-before
		// sprite.
		Assert.Equal(0.3f, poster.color.a);
		Assert.Same(sides[0], poster.sprite);

		// Flag 1 swaps each side's before sprite for its after sprite: with the front showing it
		// becomes omote_after, and when the sprite is set to ura_before it becomes ura_after on
		// the next step.
		GameControll.ObjConFlag[1] = true;
		Host.Step();
		Assert.Same(sides[1], poster.sprite);
		poster.sprite = sides[2];
		Host.Step();
		Assert.Same(sides[3], poster.sprite);

		// Flag 3 hides the poster and turns off its collider.
		GameControll.ObjConFlag[3] = true;
		Host.Step();
		Assert.Equal(0f, poster.color.a);
		Assert.False(poster.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void DoorCanvasFollowsItsDoorsAlphaAndTakesTapsOnlyWhenOpaqueAndFlagged()
	{
		OpenRoom();
		SpriteRenderer door = new GameObject("H02door").AddComponent<SpriteRenderer>();
		BoxCollider knob = new GameObject("knob").AddComponent<BoxCollider>();
		// The canvas follows door's alpha and drives knob's collider, keyed on the H02 condition
		// that the test expects at index 27.
		Host.Build(() =>
		{
			GameObject canvas = new GameObject("H02Canvas");
			canvas.AddComponent<CanvasGroup>();
			H02H09Canvas script = canvas.AddComponent<H02H09Canvas>();
			Host.Set(script, "mainscript", Room.Main);
			Host.Set(script, "parentObj", door.gameObject);
			Host.Set(script, "childObj", knob.gameObject);
			Host.Set(script, "changeFlag", "【Con_H02_1】");
		});
		Host.Step();
		// The knob takes taps only when flag 27 is set and the door is fully opaque; half alpha
		// copies 0.5 onto the canvas group and disables the knob again.
		Assert.False(knob.enabled);
		GameControll.ObjConFlag[27] = true;
		Host.Step();
		Assert.True(knob.enabled);
		door.color = new Color(1, 1, 1, 0.5f);
		Host.Step();
		Assert.Equal(0.5f, GameObject.Find("H02Canvas").GetComponent<CanvasGroup>().alpha);
		Assert.False(knob.enabled);
	}

	[Fact]
	public void ItemIconsChangeOnTheirOwnFlagsNotOnTheStandingFlag()
	{
		OpenRoom();
		Sprite[] icons = Room.Sprites(4);
		item0102 script = Make<item0102>();
		Host.Set(script, "item01_after", icons[1]);
		Host.Set(script, "item02_after", icons[3]);
		Image item01 = Get<Image>(script, "tmpImage_item01"), item02 = Get<Image>(script, "tmpImage_item02");

		// The stand and H11 flags are set first to show that they alone leave both icons
		// unchanged.
		GameControll.ObjConFlag[Room.Main.conditionDic["【Con_Stand】"]] = true;
		GameControll.ObjConFlag[Room.Main.conditionDic["【Con_H11_1】"]] = true;
		Host.Step();
		Assert.Null(item01.overrideSprite);
		Assert.Null(item02.overrideSprite);
		// Each icon's own flag replaces only that icon, with item01_after for item 1 and
		// item02_after for item 2.
		GameControll.ObjConFlag[Room.Main.conditionDic["【Con_item01_1】"]] = true;
		Host.Step();
		Assert.Same(icons[1], item01.overrideSprite);
		Assert.Null(item02.overrideSprite);
		GameControll.ObjConFlag[Room.Main.conditionDic["【Con_item02_1】"]] = true;
		Host.Step();
		Assert.Same(icons[3], item02.overrideSprite);
	}
}
