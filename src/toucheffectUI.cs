/*
 * On release, converts the pointer's pixel position into a centred, height-scaled space and plays
 * the touch animation there.
 */
using UnityEngine;

public class toucheffectUI : MonoBehaviour {
	
	
	private Vector3 clickPosition;
	private float tmpz;

	private float screenRate;
	private float offsetX;
	private float offsetY;

	void Start () {
		// Scales pixels to a 1280-unit height and shifts the origin to screen centre. For example,
		// on a 1280×720 screen the rate is about 1.78, so a click at (640,360) maps to (0,0).
		screenRate = 1280f/Screen.height;
		offsetX = -Screen.width * screenRate/2f;
		offsetY = -Screen.height * screenRate /2f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonUp(0)){
			clickPosition = Input.mousePosition;

			tmpz=this.gameObject.transform.localPosition.z;
			this.gameObject.transform.localPosition = new Vector3(clickPosition.x*screenRate+offsetX, clickPosition.y*screenRate+offsetY, tmpz);
			this.GetComponent<Animator>().Play("touch_uiObj", 0, 0);

		}
	}
}
