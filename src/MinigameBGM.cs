using UnityEngine;

public class MinigameBGM : MonoBehaviour
{
	[SerializeField]
	private AudioSource AudioSource;
	[SerializeField]
	private AudioClip AudioClip_notYarikomi;

	/// <summary>
	/// Multiplier of 0 or 1 applied on top of the player's BGM volume setting.
	/// </summary>
	float BGM_Fade;

	void Start () {
		BGM_Fade = 1f;
		ChBGM_Volume ();
		//やり込みでなければ専用のBGMに差し替え
		if (GameControll.minigame_isYarikomi) {
			AudioSource.Play ();
		} else {
			AudioSource.clip = AudioClip_notYarikomi;
			AudioSource.Play ();
		}
	}


	/// <summary>
	/// BGM一時停止
	/// </summary>
	public void PauseBGM(){
		BGM_Fade = 0f;
		ChBGM_Volume ();
	}

	/// <summary>
	/// BGMを再生
	/// </summary>
	public void UnPauseBGM(){
		BGM_Fade = 1f;
		ChBGM_Volume ();
	}

	/// <summary>
	/// BGMの音量を設定に合わせる
	/// </summary>
	public void ChBGM_Volume(){
		// Example: a BGM_Volume of 0.8 gives 0.8 while playing and 0 while paused.
		AudioSource.volume = GameControll.BGM_Volume * BGM_Fade;
	}

	/// <summary>
	/// アプリが一時停止（ホーム画面に戻ったり）したときに発生するイベント
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> アプリが一時停止したらtrue（iOS: applicationWillResignActive or Android: onPause） 戻ってきたらfalse（iOS: applicationDidBecomeActive or Android: onResume）.</param>
	void OnApplicationPause(bool pauseStatus)
	{
		// Pausing changes nothing here; on resume the volume is restored even if PauseBGM had been
		// called.
		if (pauseStatus) {
			Debug.Log ("applicationWillResignActive or onPause");
		} else {
			Debug.Log ("applicationDidBecomeActive or onResume");
			UnPauseBGM ();
		}
	}
}
