/*
 * Loads the minigame_1 scene registered by Minigames and plays the sliding puzzle through its tile
 * handlers and simulated mouse or touch input. panels holds the 4×4 board row by row with 0 as the
 * blank, and p0 is the blank's index. SolveWithLastTile writes a board one move from solved, so
 * finishing can be checked without play. Story mode starts a fixed board; challenge mode needs an
 * open stage and paid stamina first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class SlidingPuzzleTests : GameTest
{
	minigame_1_main game;
	GameObject Window(string name) { return Get<GameObject>(game, name); }
	int[] Board { get { return Get<int[]>(game, "panels"); } }
	GameObject Tile(int number) { return Get<GameObject[]>(game, "panel_objs")[number]; }

	void Load(bool challenge)
	{
		Minigames.Register();
		GameControll.minigame_isYarikomi = challenge;
		GameControll.Play_minigame_N = 1;
		Host.LoadScene("minigame_1");
		game = Camera.main.GetComponent<minigame_1_main>();
		Host.Step();
	}

	/// <summary>
	/// A tap is a press on the tile, one frame with the mouse down, then release and four frames
	/// for the slide.
	/// </summary>
	void Tap(int tile)
	{
		Tile(tile).GetComponent<minigame_1_panel>().Pdown_this_panel();
		Input.SetMouse(Vector3.zero, true);
		Host.Step();
		Input.SetMouse(Vector3.zero, false);
		Host.Run(4);
	}

	void Pay()
	{
		game.push_Start();
		Object.FindObjectOfType<SPControll_mini>().useSP_submit_button();
		Assert.True(Host.RunUntil(() => Window("Main_window").activeSelf, 10f, 0f));
	}

	void SolveWithLastTile()
	{
		// Tiles 1–14 in place, blank at index 14 and 15 at the end, so tapping 15 moves it left
		// and solves the board.
		Host.Set(game, "panels", Enumerable.Range(1, 14).Concat(new[] { 0, 15 }).ToArray());
		Host.Set(game, "p0", 14);
		Tap(15);
		Host.Run(10);
	}

	[Fact]
	public void StoryModeStartsTheFixedBoardMovesOnlyTilesNextToTheBlankAndReturnsSolved()
	{
		Load(false);
		Assert.True(Window("Start_window").activeSelf);
		game.push_Start();
		Host.Step();
		Assert.Equal(new[] { 2, 3, 4, 8, 1, 7, 12, 15, 5, 6, 14, 13, 9, 10, 11, 0 }, Board);
		Assert.Equal(15, Window("panels_parent").transform.childCount);

		Vector3 eleven = Tile(11).transform.localPosition;
		// Tile 2 at index 0 is not next to the blank and stays; 11 at index 14 slides right into
		// 15.
		Tap(2);
		Tap(11);
		Assert.Equal(11, Board[15]);
		Assert.Equal(0, Board[14]);
		// One cell step is 99.25 + 1 = 100.25, which on the 400-wide board fits four cells and
		// three gaps.
		Assert.Equal(eleven.x + 99.25f + 1f, Tile(11).transform.localPosition.x, 3);
		Assert.Equal(eleven.y, Tile(11).transform.localPosition.y);

		Tile(14).GetComponent<minigame_1_panel>().Pdown_this_panel();
		// A downward swipe from y 100 to 40 moves 14 from index 10 down into the blank at 14.
		Input.Touch(new Touch(TouchPhase.Began, new Vector2(0, 100)));
		Host.Step();
		Input.Touch(new Touch(TouchPhase.Moved, new Vector2(0, 40)));
		Host.Run(4);
		Assert.Equal(new[] { 0, 14 }, new[] { Board[10], Board[14] });
		// Both pushes come in the same frame; only 12's move into index 10 is made, and 7 stays at
		// 5.
		Tile(12).GetComponent<minigame_1_panel>().push_this_panel();
		Tile(7).GetComponent<minigame_1_panel>().push_this_panel();
		Host.Run(4);
		Assert.Equal(new[] { 7, 0, 12 }, new[] { Board[5], Board[6], Board[10] });

		SolveWithLastTile();
		Assert.True(game.is_clear);
		Assert.False(Window("akirame_button").activeSelf);
		Assert.True(Window("result_window").activeSelf);
		Assert.Equal("クリア！", Get<Text>(game, "result_score_text").text);
		// Once solved, the board moves up to make room for the result.
		Assert.Equal(new Vector3(0, 150, 10), Window("Main_board").transform.localPosition);

		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(GameControll.fromMinigame);
		Assert.True(GameControll.minigame_isSuccess);
		Assert.Equal("testEscape", GameControll.loadTargetName);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "loading"));
	}

	[Fact]
	public void ChallengeStartsOpenStagesShuffledTimesTheRunAndKeepsTheBestTime()
	{
		ApkConfig.apk_type = ApkConfig.ApkType.basic;
		GameControll.is_login = true;
		GameControll.mGame1_highScore = new[] { 5000 };
		GameControll.isOpen_minigame1[0] = true;
		Load(true);
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		// After logging in, the score array is padded to one entry per stage.
		Assert.Equal(new[] { 5000, 0, 0 }, GameControll.mGame1_highScore);
		Assert.True(Window("Select_window").activeSelf);
		// Only stage 1 is open; the closed ones show the notOpen sprite.
		Assert.Equal(new[] { null, "notOpen", "notOpen" }, Get<GameObject[]>(game, "Stages").Select(s => s.GetComponent<Image>().sprite?.name));
		// Times are milliseconds, so 5000 reads as 00:05:00.
		Assert.Equal("00:05:00", Get<Text>(game, "HiScore_text").text);

		// Stage 2 is closed, so Start does nothing.
		game.ButtonSelectingStage(2);
		game.push_Start();
		Assert.False(Window("Main_window").activeSelf);
		game.ButtonSelectingStage(1);
		Pay();
		Assert.InRange(GameControll.SP, 90f, 90.5f);
		// Challenge boards are shuffled.
		Assert.NotEqual(Enumerable.Range(1, 15).Concat(new[] { 0 }), Board);
		Host.Run(20);
		// Twenty frames read as one second on the timer.
		Assert.Equal("00:01:00", Get<Text>(game, "timer_text").text);

		SolveWithLastTile();
		int best = GameControll.mGame1_highScore[0];
		Assert.InRange(best, 1000, 1300);
		Assert.True(Window("new_record_obj").activeSelf);
		// The best time is reported under stage 1's leaderboard id.
		Assert.Equal(best, ((Local)Social.Active).Scores.Single().Value);
		Assert.Equal("LEADERBOARD_ID_MINIGAME1_1", ((Local)Social.Active).Scores.Single().Key);

		game.push_retry();
		Assert.True(Window("Select_window").activeSelf);
		Assert.False(Window("new_record_obj").activeSelf);
		Pay();
		Host.Run(40);
		SolveWithLastTile();
		// A slower second run keeps the best time and shows no new record.
		Assert.Equal(best, GameControll.mGame1_highScore[0]);
		Assert.False(Window("new_record_obj").activeSelf);
	}

	[Fact]
	public void StagePagesTurnByDragAQuickTapStartsAndEscapeActsOnTheTopWindow()
	{
		// With SP_Inf no stamina payment is needed, so a quick tap starts the stage.
		GameControll.SP_Inf = true;
		GameControll.isOpen_minigame1[1] = true;
		Load(true);
		ScrollRect pages = Get<ScrollRect>(game, "Stages_ScrollRect");
		game.StagePointerBeginDrag();
		// A drag past the first page settles at 0.
		pages.horizontalNormalizedPosition = -0.3f;
		game.StagePointerEndDrag();
		Host.Run(15);
		Assert.Equal(0f, pages.horizontalNormalizedPosition);
		game.ButtonSelectingStage(3);
		Host.Run(15);
		Assert.Equal(1f, pages.horizontalNormalizedPosition);
		Assert.Equal(new Vector3(200, 0, 0), Window("PushedButton").transform.localPosition);
		game.StagePointerBeginDrag();
		// After leaving the stage area mid-drag, ending at 0.62 from 1 turns back to the middle
		// page.
		game.StagePointerExit();
		pages.horizontalNormalizedPosition = 0.62f;
		game.StagePointerEndDrag();
		Host.Run(15);
		Assert.Equal(0.5f, pages.horizontalNormalizedPosition);
		game.StagePointerBeginDrag();
		game.StagePointerEndDrag();
		Assert.True(Window("Main_window").activeSelf);

		Object.FindObjectOfType<SPControll_mini>().open_dialog();
		// Escape closes the stamina dialog first, then asks whether to return to stage select.
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.False(Window("Dialog_window").activeSelf);
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.Equal("ステージ選択画面に戻りますか？", Get<Text>(game, "Dialog_text").text);
		game.close_Dialog();
		game.push_retry();
		// From stage select, Escape leaves for the start scene.
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}

	[Fact]
	public void TimerTextShowsHundredthsMinutesAndHoursAndDashesForNone()
	{
		Load(false);
		Assert.Equal("--:--:--", game.timer_to_text(0));
		// Milliseconds: 12345 is 12 s and 34 hundredths; 3723456 is 1 h 2 min 3 s and 45
		// hundredths, which adds an hour field.
		Assert.Equal("00:12:34", game.timer_to_text(12345));
		Assert.Equal("1:02:03:45", game.timer_to_text(3723456));
	}
}
