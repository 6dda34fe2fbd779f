/*
 * Each frame, drives this object's sprite from two condition flags whose indexes come from
 * MainObject.conditionDic. Condition 1 swaps either before sprite for its after version. Condition
 * 3 hides the sprite and disables its collider; otherwise alpha follows lookalpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class P04 : MonoBehaviour {
	private MainObject mainscript;
	private SpriteRenderer tmpSR;

	[SerializeField]
	private Sprite omote_before;
	[SerializeField]
	private Sprite omote_after;
	[SerializeField]
	private Sprite ura_before;
	[SerializeField]
	private Sprite ura_after;
	[SerializeField]
	private CanvasGroup lookalpha;
	private Color color;

	void Start () {
		mainscript = Camera.main.GetComponent<MainObject> ();
		tmpSR = GetComponent<SpriteRenderer>();
	}

	void Update () {
		//条件1が満たされた時，画像を差し替え
		if(GameControll.ObjConFlag[mainscript.conditionDic["【Con_P04_1】"]]==true){
			if (tmpSR.sprite == omote_before) {
				tmpSR.sprite = omote_after;
			}
			if (tmpSR.sprite == ura_before) {
				tmpSR.sprite = ura_after;
			}
		}
		//条件3が満たされたら，非表示，当たり判定offへ
		if(GameControll.ObjConFlag[mainscript.conditionDic["【Con_P04_3】"]]==true){
			color = tmpSR.color;
			color.a = 0f;
			tmpSR.color = color;
			GetComponent<BoxCollider> ().enabled = false;
        }
        //基本は，lookalphaの透明度に合わせる
        else{
			color = tmpSR.color;
			color.a = lookalpha.alpha;
			tmpSR.color = color;
        }
    }
}
