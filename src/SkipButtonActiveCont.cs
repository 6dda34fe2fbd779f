/*
 * Shows or hides the assigned skip button.
 */
using UnityEngine;

public class SkipButtonActiveCont : MonoBehaviour {
	[SerializeField]
	private GameObject SkipButton;

    public void setActive(bool isActive){
		SkipButton.SetActive(isActive);
	}
}
