using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Fades a black cover over the screen between scenes. One instance, made on first use, outlives
/// scene loads; a new fade stops the running one.
/// </summary>
public class FadeManager : MonoBehaviour
{
	private static FadeManager instance;
	public static FadeManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject("FadeManager");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<FadeManager>();
			}
			return instance;
		}
	}

	//黒幕の濃さ（0:透明 1:真っ黒）
	public float fadeAlpha = 0f;
	//次のシーンが自前の黒背景で始まるので、次のフェードインを即時にする
	public bool black_on = false;

	//暗転
	public void blackOut(float time)
	{
		StopAllCoroutines();
		StartCoroutine(Fade(1f, time, 0f));
	}

	//明転（skip:即時、delay:開始までの秒数）
	public void blackIn(float time, bool skip = false, float delay = 0f)
	{
		StopAllCoroutines();
		StartCoroutine(FadeIn(time, skip, delay));
	}

	//暗転→シーン読込→明転
	public void LoadLevel(string scene, float interval)
	{
		StopAllCoroutines();
		StartCoroutine(TransScene(scene, interval));
	}

	private IEnumerator TransScene(string scene, float interval)
	{
		yield return StartCoroutine(Fade(1f, interval, 0f));
		SceneManager.LoadScene(scene);
		// The scene changes at the end of this frame.
		yield return null;
		yield return StartCoroutine(FadeIn(interval, false, 0f));
	}

	private IEnumerator FadeIn(float time, bool skip, float delay)
	{
		if (skip || black_on)
		{
			black_on = false;
			fadeAlpha = 0f;
		}
		else
		{
			yield return StartCoroutine(Fade(0f, time, delay));
		}
	}

	private IEnumerator Fade(float to, float time, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		float from = fadeAlpha;
		float t = 0f;
		while (t < time)
		{
			t += Time.deltaTime;
			fadeAlpha = Mathf.Lerp(from, to, t / time);
			yield return null;
		}
		fadeAlpha = to;
	}
}
