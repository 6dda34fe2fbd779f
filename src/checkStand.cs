/*
 * Each frame, moves the main camera between a seated and a standing position according to the
 * Con_Stand condition flag.
 */
using UnityEngine;

public class checkStand : MonoBehaviour {

	//評価クラスオブジェクト
	private MainObject mainscript;
	
	//立ち姿勢時
	private Vector3 posDefault = new Vector3(0, 1.2f, 14.6f);
	private Vector3 posStand = new Vector3(0, 2.0f, 17.55f);
	//変わるべきフラグの名前
	private string okflagname = "【Con_Stand】";
	
	void Start () {
		//評価クラスオブジェクト
		mainscript = Camera.main.GetComponent<MainObject>();
	}
	
	// Update is called once per frame
	void Update () {
		bool isChange = GameControll.ObjConFlag[mainscript.conditionDic[okflagname]];
		
		// Testing against 1.5, between the preset heights 1.2 and 2.0, means the position is set
		// once per flag change instead of every frame.
		if (isChange) {
			if(Camera.main.transform.localPosition.y < 1.5){
				Camera.main.transform.localPosition = posStand;
			}
		}else{
			if(Camera.main.transform.localPosition.y > 1.5){
				Camera.main.transform.localPosition = posDefault;
			}
		}
	}
}
