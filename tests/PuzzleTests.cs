/*
 * Exercises the three puzzles GimmickMain hosts, a three-wheel number lock, a six-slot keypad and
 * four knobs, plus InputText's typed answers. open_Gimmick shows one puzzle and sets IsWait until
 * it closes, and ok_button writes the verdict to GameControll.Puzzle_isSuccess. Digits and knob
 * states are read back through the sprite names spriteN from Room.Sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
	GimmickMain OpenPuzzles()
	{
		GimmickMain main = null;
		Host.Build(() => main = Room.Gimmicks(new GameObject("EscapeUI").transform));
		Host.Step();
		return main;
	}

	static string Digit(Gimmick1 wheels, string cell) { return Get<GameObject>(wheels, cell).GetComponent<Image>().sprite.name; }

	/// <summary>
	/// Presses at x 500, moves by step per frame for the given frames, releases, and gives the
	/// wheel three frames to settle.
	/// </summary>
	static void MouseDrag(float step, int frames)
	{
		Input.SetMouse(new Vector3(500, 0), true);
		Host.Step();
		for (int i = 1; i <= frames; i++) { Input.SetMouse(new Vector3(500 + step * i, 0), true); Host.Step(); }
		Input.SetMouse(new Vector3(500 + step * frames, 0), false);
		Host.Run(3);
	}

	[Fact]
	public void NumberLockRollsTheGrabbedWheelAndOpensOnlyOnItsAnswer()
	{
		GimmickMain main = OpenPuzzles();
		Gimmick1 wheels = Get<Gimmick1>(main, "Gimmick1");
		// The second argument is the answer; while waiting, a second open is ignored.
		main.open_Gimmick("1", "472");
		Assert.True(main.IsWait);
		main.open_Gimmick("2");
		Assert.False(Get<Gimmick2>(main, "Gimmick2").gameObject.activeSelf);
		Host.Step();

		// The first wheel grabbed keeps the drag: four 67-px steps left turn wheel 1 from 0 to 4,
		// its far-right cell shows 6, and wheel 2 stays at 0.
		wheels.pointer_down(1);
		wheels.pointer_down(2);
		MouseDrag(-67, 4);
		Assert.Equal("sprite4", Digit(wheels, "N1_C"));
		Assert.Equal("sprite6", Digit(wheels, "N1_R2"));
		Assert.Equal("sprite0", Digit(wheels, "N2_C"));
		// After release the centre cell is back at x 0.
		Assert.Equal(0f, Get<GameObject>(wheels, "N1_C").transform.localPosition.x);

		wheels.pointer_down(2);
		Input.Touch(new Touch(TouchPhase.Began, new Vector2(500, 0)));
		Host.Step();
		for (int i = 1; i <= 7; i++) { Input.Touch(new Touch(TouchPhase.Moved, new Vector2(500 - 67 * i, 0))); Host.Step(); }
		wheels.pointer_exit(2);
		wheels.pointer_down(3);
		// Eight steps right on wheel 3 count down from 0 with wrap: 0 − 8 gives 2, and its
		// far-left cell shows 0.
		MouseDrag(67, 8);
		Assert.Equal("sprite7", Digit(wheels, "N2_C"));
		Assert.Equal("sprite2", Digit(wheels, "N3_C"));
		Assert.Equal("sprite0", Digit(wheels, "N3_L2"));

		// 4, 7, 2 matches, so the puzzle succeeds, closes, and IsWait clears on the next frame.
		wheels.ok_button();
		Assert.True(GameControll.Puzzle_isSuccess);
		Assert.False(wheels.gameObject.activeSelf);
		Host.Step();
		Assert.False(main.IsWait);

		main.open_Gimmick("1", "472");
		Host.Step();
		wheels.ok_button();
		Assert.False(GameControll.Puzzle_isSuccess);
		Host.Step();
		// A four-digit answer does not open the three-wheel lock, and close_Gimmick returns false
		// when nothing is open.
		main.open_Gimmick("1", "1000");
		Assert.False(wheels.gameObject.activeSelf);
		Assert.False(main.IsWait);
		Assert.False(main.close_Gimmick());
	}

	[Fact]
	public void KeypadFillsTheSlotsBackspaceClearsAndOkChecksTheAnswer()
	{
		GimmickMain main = OpenPuzzles();
		Gimmick2 keypad = Get<Gimmick2>(main, "Gimmick2");
		GameObject[] slots = Get<GameObject[]>(keypad, "Window_Input");
		main.open_Gimmick("2");
		// Backspace returns the slot to the question sprite at its 50×50 size.
		foreach (int key in new[] { 6, 2 }) keypad.button_n(key);
		keypad.button_BS();
		Assert.Equal("question", slots[1].GetComponent<Image>().sprite.name);
		Assert.Equal(new Vector2(50, 50), slots[1].GetComponent<RectTransform>().sizeDelta);
		// After the second backspace and the 8, the slots read 6, 2, 3, 1, 3, 8.
		foreach (int key in new[] { 2, 3, 1, 3, 9 }) keypad.button_n(key);
		keypad.button_BS();
		Assert.Equal("question", slots[5].GetComponent<Image>().sprite.name);
		keypad.button_n(8);
		Assert.Equal("sprite6", slots[0].GetComponent<Image>().sprite.name);
		Assert.Equal(new Vector2(60, 60), slots[0].GetComponent<RectTransform>().sizeDelta);
		keypad.ok_button();
		Assert.True(GameControll.Puzzle_isSuccess);
		Host.Step();
		Assert.False(main.IsWait);

		main.open_Gimmick("2");
		keypad.button_n(6);
		keypad.ok_button();
		Assert.False(GameControll.Puzzle_isSuccess);
	}

	[Fact]
	public void KnobsCycleTheirStatesAndOkChecksTheSolvedPositions()
	{
		GimmickMain main = OpenPuzzles();
		Gimmick3 knobs = Get<Gimmick3>(main, "Gimmick3");
		main.open_Gimmick("3");
		// Closing an open puzzle returns true and ends the wait on the next frame.
		Assert.True(main.close_Gimmick());
		Host.Step();
		Assert.False(main.IsWait);

		main.open_Gimmick("3");
		// Pushes 1, 2, 4 and 3 times: with four states, knob 2 wraps back to 0.
		foreach (int knob in new[] { 0, 1, 1, 2, 2, 2, 2, 3, 3, 3 }) knobs.push_tsumami(knob);
		Assert.Equal("sprite0", Get<Image[]>(knobs, "tsumami_Image")[2].sprite.name);
		Assert.Equal("sprite3", Get<Image[]>(knobs, "tsumami_Image")[3].sprite.name);
		knobs.ok_button();
		Assert.True(GameControll.Puzzle_isSuccess);
		Host.Step();

		main.open_Gimmick("3");
		knobs.ok_button();
		Assert.False(GameControll.Puzzle_isSuccess);
	}
}

public class TypedAnswerTests : GameTest
{
	[Fact]
	public void TheInGameAndNativeDialogsCheckTheTypedAnswer()
	{
		InputText input = Make<InputText>();
		InputField field = Get<InputField>(input, "IF_Text");
		// inputTextA uses the in-game dialog; inputTextB asks the device dialog and waits while it
		// is open.
		input.inputTextA();
		Assert.True(input.input_dialog_obj.activeSelf);
		Assert.True(input.IsWait);
		field.text = "イスの下";
		input.OKbutton_input_dialog();
		Assert.True(GameControll.Puzzle_isSuccess);
		Assert.False(input.IsWait);
		Assert.False(input.input_dialog_obj.activeSelf);

		input.inputTextA();
		field.text = "机の下";
		input.OKbutton_input_dialog();
		Assert.False(GameControll.Puzzle_isSuccess);

		input.inputTextB();
		Assert.Equal("書かれている文字は？", AndroidDevice.LastArgs("inputText")[0]);
		Host.Run(3);
		Assert.True(input.IsWait);
		// The device answer is checked once the dialog reports closed; this half-width form counts
		// as correct, and empty text fails.
		AndroidDevice.DialogText = "ｲｽﾉした";
		AndroidDevice.DialogOpen = false;
		Host.Step();
		Assert.False(input.IsWait);
		Assert.True(GameControll.Puzzle_isSuccess);

		input.inputTextB();
		AndroidDevice.DialogText = "";
		AndroidDevice.DialogOpen = false;
		Host.Step();
		Assert.False(input.IsWait);
		Assert.False(GameControll.Puzzle_isSuccess);
	}
}
