/*
 * Switches two item images to their after sprites once condition flags 34 and 35 are set.
 */
using UnityEngine;

public class item0102 : MonoBehaviour {
	[SerializeField]
	private UnityEngine.UI.Image tmpImage_item01;
	[SerializeField]
	private UnityEngine.UI.Image tmpImage_item02;
	[SerializeField]
	private Sprite item01_before;
	[SerializeField]
	private Sprite item01_after;
	[SerializeField]
	private Sprite item02_before;
	[SerializeField]
	private Sprite item02_after;

	// Update is called once per frame
	void Update () {
		// overrideSprite is not cleared here, so an image stays on its after sprite even if the
		// flag later turns false.
		if(GameControll.ObjConFlag[34] == true){
			tmpImage_item01.overrideSprite = item01_after;
		}
		if(GameControll.ObjConFlag[35] == true){
			tmpImage_item02.overrideSprite = item02_after;
		}
	}
}
