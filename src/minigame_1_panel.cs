/*
 * Drives one puzzle tile. A press records it in minigame_1_main.touch_panel_num_Pdown, and
 * push_this_panel asks minigame_1_main.touch_panel_n to move it, which updates the grid at once.
 * The returned direction starts move_this_panel, which slides the tile one cell while panel_moving
 * blocks other moves. It then clears the flag and starts the result sequence if that move solved
 * the puzzle. GameController must reference the object holding minigame_1_main.
 */
using UnityEngine;
using System.Collections;

public class minigame_1_panel : MonoBehaviour {

    [SerializeField]
    private GameObject GameController;
    public int this_panel_num;
    private minigame_1_main minigame_1_main;
    private float panel_space;

    private void Start()
    {
        minigame_1_main = GameController.GetComponent<minigame_1_main>();
        panel_space = minigame_1_main.panel_space;
    }
    //panel移動
    public void push_this_panel () {
        // Refused after the puzzle is cleared or while any tile is sliding.
        if (!minigame_1_main.is_clear && !minigame_1_main.panel_moving) {
            int move;
            move = minigame_1_main.touch_panel_n (this_panel_num);
            if ( move != -1) {
                minigame_1_main.panel_moving = true;
                StartCoroutine(move_this_panel (move));
            }
        }
	}

	IEnumerator move_this_panel (int i){     //1,2,3,4 1:上へ移動 2:...
		Vector3 move_vec = Vector3.zero;
        // One cell pitch: tile width plus the gap, the same spacing set_panels uses.
        float move = GetComponent<RectTransform>().sizeDelta.x + panel_space;
        // Covers the distance in about three steps of a third, with the else branch taking any
        // float remainder.
        float speed = move / 3;
		switch (i) {
		// Code 1 (blank moved up) slides the tile down, 2 left, 3 up and 4 right, mirroring
		// touch_panel.
		case 1:
			move_vec = Vector3.down;
			break;
		case 2:
			move_vec = Vector3.left;
			break;
		case 3:
			move_vec = Vector3.up;
			break;
		case 4:
			move_vec = Vector3.right;
			break;
		default:
			move_vec = Vector3.zero;
			break;
		}
		if (move_vec != Vector3.zero) {
			while (move > 0) {
				if (move > speed) {
					transform.localPosition += move_vec * speed;
					move -= speed;
				} else {
					transform.localPosition += move_vec * move;
					move = 0;
				}
				yield return null;
			}
		}
        // Cleared only after the slide, so input stays blocked for its whole length; touch_panel
        // has already set is_clear if this move solved the grid.
        minigame_1_main.panel_moving = false;
        if (this.minigame_1_main.is_clear)
        {
            minigame_1_main.start_result();
        }
	}

    //押したパネル情報取得
    public void Pdown_this_panel() {
        // The first pressed tile keeps the hold until minigame_1_main frees it.
        if (minigame_1_main.touch_panel_num_Pdown == 0)  //0はデフォルト
        {
            minigame_1_main.touch_panel_num_Pdown = this_panel_num;
        }
    }	
}
