/*
 * Plays music and sound effects loaded by name from Resources. ChBGM switches tracks by a 1-based
 * index, with 0 meaning fade out and stop, and records the choice in GameControll.BGM_num. Music
 * volume is GameControll.BGM_Volume times BGM_Fade, which pause, resume and the fade-out change.
 * Each effect gets a temporary object with its own AudioSource, destroyed after the clip's length.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class SoundControll : MonoBehaviour {
	[SerializeField]
	private AudioSource BGM;
	//現在再生中のBGM
	private int playing_BGM_num = 0;
	/// <summary>
	/// Multiplier from 0 to 1 on BGM_Volume; FadeOutBGM lowers it and sets it back to 1 when it
	/// ends.
	/// </summary>
	private float BGM_Fade = 0;//フェード管理

	//Resouces内のファイル名
	private string[] BGM_Name = new string[] {
		"bgm001",
		"bgm002",
		"bgm003",
		"bgm004",
		"bgm005",
		"bgm006",
		"bgm007",
		"bgm008",
		"bgm009",
		"bgm010"
	};
	
	/// <summary>
	/// PlaySE(i) uses SE_Name[i-1], so valid values of i are 1..5.
	/// </summary>
	private string[] SE_Name = new string[] {
		"se001",
		"se002",
		"se003",
		"se004",
		"se005"
	};

	// Use this for initialization
	void Start () {
		// Restores the saved track unless GameControll.isOtherSide or isStartGame is set.
		if(GameControll.isOtherSide == false && GameControll.isStartGame == false){
			ChBGM(GameControll.BGM_num);
		}
	}

	//指定番号のBGM再生、0：再生停止
	public void ChBGM(int i){

		// Asking for the track already playing does nothing, so it is not restarted.
		if(i != playing_BGM_num){
			if(i == 0){
				GameControll.BGM_num = 0;
				playing_BGM_num = 0;
				StartCoroutine(FadeOutBGM());
			}else{
				// Valid values of i are 1..10, selecting BGM_Name[i-1]; a missing clip logs and
				// leaves the current track playing.
				AudioClip tmpAudioClip = Resources.Load<AudioClip>(ApkConfig.BGM_path + BGM_Name[i-1]);

				if(tmpAudioClip != null){
					GameControll.BGM_num = i;
					playing_BGM_num = i;

					BGM.Stop();
					BGM.clip = tmpAudioClip;
					BGM.Play();
					BGM_Fade = 1;
					ChBGM_Volume();
				}else{
					Debug.Log("ChBGM error");
				}
			}
			// Frees clips that are no longer referenced, such as the one just replaced.
			Resources.UnloadUnusedAssets();
		}
	}

	//BGMフェードPauseで使う
	public void PauseBGM(){//ホームボタンOFFPause
		if(playing_BGM_num != 0){
			BGM_Fade=0;
			ChBGM_Volume();
		}
	}

	//BGMフェードUnPauseで使う
	public void UnPauseBGM(){//ホームボタンONPause
		if(playing_BGM_num != 0){
			BGM_Fade=1;
			ChBGM_Volume();
		}
	}

	//BGMOFF用 最小値0 でとめる
	//いまのところ停止でしか使っていないので、もし他の使い方をするときはタイミングを確認すること
	/*変数Timeに関して
	 *	Timeはフェードにかける秒数。
	 */
	private IEnumerator FadeOutBGM(float time=1){
		// Fade seconds scale with the current level; for example, BGM_Fade 0.5 with time 1 gives
		// 0.5 s. The loop stops if a new track starts meanwhile, and BGM_Fade returns to 1 either
		// way.
		float tmp = time * BGM_Fade;

		while(tmp > 0 && playing_BGM_num == 0){
			tmp -= Time.deltaTime;
			if(tmp < 0){
				BGM.Stop();
				break;
			}
			this.BGM_Fade = tmp / time;
			BGM.volume = GameControll.BGM_Volume * BGM_Fade;
			yield return null;
		}
		if(playing_BGM_num == 0){
			BGM.Stop();
		}
		this.BGM_Fade = 1;
	}

	//指定番号のSE再生、1~で指定してください。
	public void PlaySE(int i){
		if(0 < i && i <= SE_Name.Length){
			AudioClip tmpAudioClip = Resources.Load<AudioClip>(ApkConfig.SE_path + SE_Name[i-1]);

			if(tmpAudioClip != null){
				myPlayClipAtPoint(tmpAudioClip,Vector3.zero, GameControll.SE_Volume);
			}
			Resources.UnloadUnusedAssets();
		}
	}

	//指定ファイル名のSE再生
	public static void PlaySE_byName(string seName){
		AudioClip tmpAudioClip = Resources.Load<AudioClip>(ApkConfig.SE_path + seName);

		if(tmpAudioClip != null){
			myPlayClipAtPoint(tmpAudioClip,Vector3.zero, GameControll.SE_Volume);
		}
		
		Resources.UnloadUnusedAssets();
	}

	//SE用関数
	public static float myPlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 0.5f){
		//逐次発生させる
		GameObject gameObject = new GameObject("One shot audio");
		gameObject.transform.position = position;
		// Keeps the effect playing across scene loads.
		DontDestroyOnLoad(gameObject);
		AudioSource audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play ();

		//再生終了で削除
		float clipLength = clip.length*Time.timeScale;
		Destroy (gameObject, clipLength);

		return clipLength;
	}


	//BGM音量設定
	public void ChBGM_Volume(){
		// With nothing playing, the volume is left unchanged.
		if(playing_BGM_num != 0){
			BGM.volume = GameControll.BGM_Volume * BGM_Fade;
		}
	}
	void OnApplicationPause(bool pauseStatus){
		// Only resuming acts, restoring the fade level to 1.
		if(pauseStatus){//フォーカスがアプリじゃなくなるとき。
			Debug.Log("applicationWillResignActive or onPause");
		}else{//アプリがフォーカスされるとき
			Debug.Log("applicationDidBecomeActive or onResume");

			UnPauseBGM();
		}
	}
}
