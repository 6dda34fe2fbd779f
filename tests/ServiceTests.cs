/*
 * Covers the store entitlement check and the Play Games wrappers on GameControll, which act
 * differently by ApkConfig.apk_type. The Priritec build, the default in these tests, asks the
 * Android store for the item and skips Play Games; the basic build signs in to Play Games and
 * always has infinite stamina. Calls are checked against the AndroidDevice fake and the log.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class BillingTests : GameTest
{
	[Fact]
	public void PriritecBuildStaysUnpaidUntilTheStoreEntitlesTheItem()
	{
		PriritecBilling billing = Make<PriritecBilling>();
		Host.Run(3);
		Assert.False(GameControll.SP_Inf);
		// The entitlement is polled, so granting it on the device shows up as SP_Inf after one
		// more step.
		Assert.True(AndroidDevice.Called("getEntitledItem"));

		AndroidDevice.Entitlements.Add("kemcoit01050000");
		Host.Step();
		Assert.True(GameControll.SP_Inf);

		billing.requestBilling();
		billing.requestRestore();
		Assert.True(AndroidDevice.Called("requestBilling"));
		Assert.True(AndroidDevice.Called("requestRestore"));
	}

	[Fact]
	public void OtherBuildsHaveInfiniteStaminaWithoutAskingTheStore()
	{
		ApkConfig.apk_type = ApkConfig.ApkType.basic;
		Make<PriritecBilling>();
		Host.Step();
		Assert.True(GameControll.SP_Inf);
		Assert.False(AndroidDevice.Called("getEntitledItem"));
	}
}

public class PlayGamesTests : GameTest
{
	[Fact]
	public void BasicBuildSignsInReportsToTheStageBoardAndUnlocksAchievementsOnlyWhenSignedIn()
	{
		ApkConfig.apk_type = ApkConfig.ApkType.basic;
		// An achievement unlocked before sign-in is not recorded by the local social platform.
		GameControll.openAchievement("ACHIEVEMENT_ID_LIST_COMPLETE");
		Assert.Empty(((Local)Social.Active).Achievements);

		// Showing a leaderboard signs in first and switches Social.Active to Play Games; arguments
		// 1 and 2 give the MINIGAME1_2 board.
		GameControll.ShowLeaderboardUI(1, 2);
		Assert.True(GameControll.is_login);
		PlayGamesPlatform games = Assert.IsType<PlayGamesPlatform>(Social.Active);
		Assert.Contains("ShowLeaderboardUI LEADERBOARD_ID_MINIGAME1_2", Host.Log);

		LeaderBoard board = Make<LeaderBoard>();
		board.sendScore(1234, 1, 2);
		board.openLeaderBoardUI();
		GameControll.openAchievement("ACHIEVEMENT_ID_LIST_COMPLETE");
		GameControll.ShowAchievementsUI();
		// sendScore uses the same id mapping, and an achievement unlocked after sign-in is
		// recorded at 100 percent.
		Assert.Equal(new KeyValuePair<string, long>("LEADERBOARD_ID_MINIGAME1_2", 1234), Assert.Single(games.Scores));
		Assert.Equal(new KeyValuePair<string, double>("ACHIEVEMENT_ID_LIST_COMPLETE", 100), Assert.Single(games.Achievements));
		Assert.Contains("ShowLeaderboardUI", Host.Log);
		Assert.Contains("ShowAchievementsUI", Host.Log);

		GameControll.GPGS_Logout();
		Assert.False(GameControll.is_login);
		Assert.False(Social.localUser.authenticated);
		// Showing achievements after a logout signs in again.
		GameControll.ShowAchievementsUI();
		Assert.True(GameControll.is_login);
		GameControll.GPGS_Logout();
		GameControll.GPGS_Login();
		Assert.True(GameControll.is_login);
	}

	[Fact]
	public void PriritecBuildSkipsPlayGames()
	{
		// In the Priritec build, sign-in, leaderboards and score uploads all leave the local
		// platform empty.
		GameControll.GPGS_Login();
		GameControll.ShowLeaderboardUI();
		GameControll.Leaderboard_upScore(10, 2);
		Assert.False(GameControll.is_login);
		Assert.IsNotType<PlayGamesPlatform>(Social.Active);
		Assert.Empty(((Local)Social.Active).Scores);
	}
}
