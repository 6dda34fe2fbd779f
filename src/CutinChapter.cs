/*
 * Hides the debug start button while a three-second cut-in coroutine runs, then shows the button
 * again.
 */
using UnityEngine;
using System.Collections;

public class CutinChapter : MonoBehaviour {
	[SerializeField] private GameObject DebugStartButton;

	public void push_DebugStart () {
		CutinStart();
	}

	void CutinStart () {
		DebugStartButton.SetActive(false);
		StartCoroutine(CutinChap());
	}

	void CutinEnd () {
		DebugStartButton.SetActive(true);
	}
	
	IEnumerator CutinChap () {
		yield return new WaitForSeconds(3.0f);
		CutinEnd();
	}
}
