/*
 * Passes scores and leaderboard display requests straight to GameControll; the stage defaults to
 * 1.
 */
using UnityEngine;

public class LeaderBoard : MonoBehaviour {

	public void sendScore(int score,int minigame_num,int minigame_stage = 1) {
		GameControll.Leaderboard_upScore(score,minigame_num,minigame_stage);
	}

	public void openLeaderBoardUI () {
		GameControll.ShowLeaderboardUI();
	}
}
