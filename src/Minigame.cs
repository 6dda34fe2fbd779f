/*
 * Sends the scenario to the matching label when a minigame scene returns, and starts minigames
 * from buttons. Start checks GameControll.fromMinigame once, clearing it so a later load of this
 * scene does not repeat the jump. It then passes the stored minigame number and outcome to
 * EndMinigame.
 */
using UnityEngine;
using Utage;

public class Minigame : MonoBehaviour
{
	[SerializeField]
	private StartAdv startadv;

	void Start () {
		//もどってきたら
		if (GameControll.fromMinigame) {
			GameControll.fromMinigame = false;
			EndMinigame (GameControll.Play_minigame_N, GameControll.minigame_isSuccess);	//もどってきたら終了処理へ
		}
	}
		
	/// <summary>
	/// ミニゲームから終了
	/// </summary>
	public void EndMinigame (int minigame_N,bool isSuccess){
		// The number and the result pick one of six labels; numbers other than 1 to 3 only log and
		// start nothing.
		if(isSuccess){
			Debug.Log ("ミニゲーム" + minigame_N + " : 成功！");
			switch (minigame_N) {
			case 1:
				startadv.StartAdvTextSendLabel ("ミニゲームパズル１クリア後");
				break;
			case 2:
				startadv.StartAdvTextSendLabel ("ミニゲームパズル２クリア後");
				break;
			case 3:
				startadv.StartAdvTextSendLabel ("ミニゲーム赤白クリア後");
				break;
			default:
				break;
			}
		}else{
			Debug.Log ("ミニゲーム" + minigame_N + " : 失敗！");
			switch (minigame_N) {
			case 1:
				startadv.StartAdvTextSendLabel ("ミニゲームパズル１失敗後");
				break;
			case 2:
				startadv.StartAdvTextSendLabel ("ミニゲームパズル２失敗後");
				break;
			case 3:
				startadv.StartAdvTextSendLabel ("ミニゲーム赤白失敗後");
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// ミニゲームに入る
	/// </summary>
	/// <param name="num">Minigameの番号（Inspecterで設定したボタンに付ける番号）</param>
	public void gotoMinigame(string num){
		// Makes the same scene choice as StartMiniGame in MesFromUtage. num must be an integer
		// string, or int.Parse throws.
		GameControll.Play_minigame_N = int.Parse(num);
		if (GameControll.Play_minigame_N == 1 || GameControll.Play_minigame_N == 2 || GameControll.Play_minigame_N == 3) {
			string tmp_loadSceneName;
			//赤白のインタラクションなのでSceneはミニゲーム2をロードする
			if (GameControll.Play_minigame_N == 3) {
				tmp_loadSceneName = "minigame_2";
			} else {
				tmp_loadSceneName = "minigame_1";
			}
			GameControll.minigame_isYarikomi = false;
			GameControll.loadTargetName = tmp_loadSceneName;
			FadeManager.Instance.LoadLevel ("loading", 1f);
		}
	}
}
