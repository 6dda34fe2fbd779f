/*
 * On each left-button or touch release, moves this object to the click's world point and restarts
 * its touch animation from the start.
 */
using UnityEngine;

public class toucheffect : MonoBehaviour {
	
	
	private Vector3 clickPosition;
	private float tmpz;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0)){
			clickPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// Keeps the current depth so only x and y follow the click.
			tmpz=this.gameObject.transform.localPosition.z;
			this.gameObject.transform.localPosition = new Vector3(clickPosition.x, clickPosition.y, tmpz);
			this.GetComponent<Animator>().Play("touch", 0, 0);

		}
	}
}
