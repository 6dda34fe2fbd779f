/*
 * Plays minigame 2 through its states (start, countDown, select, judgeAnime, end), both in story
 * mode and in the challenge mode set by minigame_isYarikomi. Load loads the saved data, registers
 * the minigame scenes, picks the mode, loads the scene, takes minigame_2_main from the main camera
 * and steps one frame. Answer then waits for each select state and sets the legs. The tests check
 * scores, sounds, the high score, leaderboard reporting, the Escape key and the room's handling of
 * the result, through GameControll's statics and the Social platform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class FlagGameTests : GameTest
{
	/// <summary>
	/// Set by Load and used by Answer and every test.
	/// </summary>
	minigame_2_main game;

	void Load(bool challenge)
	{
		GameControll.Data_Load();
		Minigames.Register();
		GameControll.minigame_isYarikomi = challenge;
		Host.LoadScene("minigame_2");
		game = Camera.main.GetComponent<minigame_2_main>();
		Host.Step();
	}

	/// <summary>Sets the legs for the instruction (or against it) before the bar runs out.</summary>
	void Answer(bool right)
	{
		Assert.True(Host.RunUntil(() => game.nowState == "select"));
		// The left leg goes up when nowQuizLeft equals right, so a right answer copies nowQuizLeft
		// and a wrong one flips it, while the right leg always copies nowQuizRight. For example,
		// with nowQuizLeft true and a wrong answer, the left leg must end down.
		bool left = Get<bool>(game, "nowQuizLeft") == right, rightLeg = Get<bool>(game, "nowQuizRight");
		// TapLegs toggles a leg, as the double tap in the first test shows, so it is called only
		// where the leg differs from its target.
		if (left != Get<bool>(game, "LegLeft")) game.TapLegs("left");
		if (rightLeg != Get<bool>(game, "LegRight")) game.TapLegs("right");
		Assert.True(Host.RunUntil(() => game.nowState == "judgeAnime"));
	}

	[Fact]
	public void StoryRoundsRunFromTheCountdownThroughQuizBarAndJudgeAndEndAtFifteen()
	{
		Load(false);
		Assert.False(game.YarikomiBack.activeSelf);
		game.PressStart();
		Assert.True(game.UiGroup_game.activeSelf);
		Host.Run(2);
		Assert.Equal("countDown", game.nowState);
		Assert.NotNull(GameObject.Find("countdown"));
		// After 60 frames the state is still countDown, so the countdown lasts longer than that.
		Host.Run(58);
		Assert.Equal("countDown", game.nowState);
		Assert.True(Host.RunUntil(() => game.nowState == "select"));
		Assert.Equal("1", game.textBoxCount.text);
		Assert.Contains(game.textBoxQuiz.text, new[] { "あげる", "さげない", "さげる", "あげない" });
		Assert.Equal(1f, game.imageQuiz.color.a);
		game.TapLegs("left");
		Assert.True(game.leftObj.activeSelf);
		game.TapLegs("left");
		Assert.False(game.leftObj.activeSelf);
		Host.Run(10);
		// Ten frames into select, the bar's x scale is between 0.55 and 0.65, which means it
		// shrinks by roughly 0.04 per frame from 1.
		Assert.InRange(game.timeBar.transform.localScale.x, 0.55f, 0.65f);

		Answer(true);
		// A right answer plays se002 as a one-shot clip and turns off the left touch collider
		// while judging.
		Assert.Equal("se002", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
		Assert.False(game.touchLeft.GetComponent<BoxCollider2D>().enabled);
		Assert.True(Host.RunUntil(() => game.nowState == "select"));
		Assert.Equal("2", game.textBoxCount.text);
		Assert.Equal(1f, game.timeBar.transform.localScale.x, 1);
		// Rounds 2 to 15 are answered right. The story run ends after the fifteenth, with a score
		// and high score of 15.
		for (int i = 2; i <= 15; i++) Answer(true);
		Assert.True(Host.RunUntil(() => game.nowState == "end"));
		Assert.Equal("15", game.textBoxEndScore.text);
		Assert.Equal(15, GameControll.mGame2_highScore);
		Assert.True(game.UiGroup_end.activeSelf);

		// Retry in story mode marks the minigame as successful and leads to the loading scene.
		game.PressRetry();
		Assert.True(GameControll.fromMinigame && GameControll.minigame_isSuccess);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "loading"));
	}

	[Fact]
	public void ChallengeEndsOnAWrongAnswerKeepsTheHighScoreAndReportsTheScore()
	{
		// The high score starts at 10, so the challenge score of 2 below must leave it unchanged.
		ApkConfig.apk_type = ApkConfig.ApkType.basic;
		GameControll.is_login = true;
		GameControll.SP_Inf = true;
		GameControll.mGame2_highScore = 10;
		Load(true);
		Assert.True(game.YarikomiBack.activeSelf);
		game.PressStart();
		Answer(true);
		Answer(true);
		Answer(false);
		// The wrong third answer plays se003 and ends the run with the two right answers as the
		// score.
		Assert.Equal("se003", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
		Assert.True(Host.RunUntil(() => game.nowState == "end"));
		Assert.Equal("2", game.textBoxEndScore.text);
		Assert.Equal(10, GameControll.mGame2_highScore);
		// Exactly one score is reported, to this leaderboard, read back from the Local platform's
		// list.
		Assert.Equal("LEADERBOARD_ID_MINIGAME2_1", Assert.Single(((Local)Social.Active).Scores).Key);

		game.PressRetry();
		// Retry in challenge mode stays in the scene back at start, and after one frame the count
		// text is a single space.
		Assert.Equal("start", game.nowState);
		Assert.True(game.UiGroup_start.activeSelf);
		Host.Step();
		Assert.Equal(" ", game.textBoxCount.text);
		game.PressBack();
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}

	[Fact]
	public void GivingUpInTheStoryAsksFirstAndEscapeClosesDialogsBeforeGoingBack()
	{
		Load(false);
		SPControll_mini mini = Object.FindObjectOfType<SPControll_mini>();
		// With the minigame dialog open, Escape closes it and opens nothing else.
		mini.open_dialog();
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.False(mini.Dialog.activeSelf);
		Assert.False(Get<GameObject>(game, "Dialog_window").activeSelf);

		// The next Escape opens the give-up dialog and already sets fromMinigame without success.
		// A third Escape closes it.
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(Get<GameObject>(game, "Dialog_window").activeSelf);
		Assert.Equal("あきらめてミニゲームを\n終了しますか？", Get<Text>(game, "Dialog_text").text);
		Assert.True(GameControll.fromMinigame);
		Assert.False(GameControll.minigame_isSuccess);
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.False(Get<GameObject>(game, "Dialog_window").activeSelf);
	}
}

/// <summary>
/// Covers the room after a minigame: the result scenario and the buttons that open a minigame
/// scene.
/// </summary>
public class BackFromMinigameTests : GameTest
{
	[Fact]
	public void BackInTheRoomTheResultScenarioPlaysAndTheMinigameButtonsLoadTheirScene()
	{
		GameControll.Data_Load();
		GameControll.isStartGame = false;
		// The room loads as if returning from minigame 2, with 36 object flags.
		GameControll.ObjConFlag = new bool[36];
		GameControll.fromMinigame = true;
		GameControll.Play_minigame_N = 2;
		Room.Load();
		Minigame minigame = null;
		Host.Build(() => { minigame = new GameObject("Minigame").AddComponent<Minigame>(); Host.Set(minigame, "startadv", Room.Adv); });
		// Each label sets one flag. Two frames on, the first label's flag 9 is set and
		// fromMinigame is cleared.
		Room.Engine.ScenarioText = "*ミニゲームパズル２失敗後\nSFlagON,9\n*ミニゲーム赤白クリア後\nSFlagON,10";
		Host.Run(2);
		Assert.True(GameControll.ScenarioFlag[9]);
		Assert.False(GameControll.fromMinigame);
		// EndMinigame(3, true) leads to the second label, so flag 10 is set by the next frame.
		minigame.EndMinigame(3, true);
		Host.Step();
		Assert.True(GameControll.ScenarioFlag[10]);

		// "7" sets no load target. "3" sets minigame_2 in story mode once that scene is
		// registered.
		minigame.gotoMinigame("7");
		Assert.Null(GameControll.loadTargetName);
		Host.RegisterScene("minigame_2", () => Scenes.MainCamera());
		minigame.gotoMinigame("3");
		Assert.Equal("minigame_2", GameControll.loadTargetName);
		Assert.False(GameControll.minigame_isYarikomi);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "minigame_2"));
	}
}
