/*
 * On start, loads GameControll.loadTargetName in the background, fades to black, starts the
 * fade-in with the shared skip and delay settings, resets those settings, then activates the
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class loadNext : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("LoadScene");
	}
	
	IEnumerator LoadScene() {
		AsyncOperation async = SceneManager.LoadSceneAsync(GameControll.loadTargetName);
		async.allowSceneActivation = false;
		// With activation held back, Unity stops progress at 0.9, so waiting for 1 would never
		// end.
		while (async.progress < 0.9f) {
			yield return new WaitForEndOfFrame();
		}
		FadeManager.Instance.blackOut(0.2f);
		yield return new WaitForSeconds(0.2f);
		FadeManager.Instance.blackIn(0.5f,GameControll.FadeInSkip,GameControll.FadeInDelay);
		GameControll.FadeInSkip = false;
		GameControll.FadeInDelay = 0;
		async.allowSceneActivation = true;
	}
}
