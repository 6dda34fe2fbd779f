/*
 * Shows the canvas at index n, which must be in range, and hides this button's object.
 */
using UnityEngine;

public class minigame_1_DebugButton : MonoBehaviour {
	[SerializeField] GameObject[] Canvas;
	[SerializeField] Vector2 button_size;

	public void button_push (int n) {
		Canvas[n].SetActive(true);
		this.gameObject.SetActive(false);
	}
}
