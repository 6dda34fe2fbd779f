using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Drag rotates the main camera; pitch and yaw are clamped, with limits that depend on the
/// 【Con_Stand】 flag.
/// </summary>
public class StartDrag : MonoBehaviour, IDragHandler
{
	//評価クラスオブジェクト
	private MainObject mainscript;

	private float cR_x;
	private float cR_y;
	private float cR_x2;	
	private float cR_y2;

	//変わるべきフラグの名前
	private string okflagname = "【Con_Stand】";

	void Start()
	{
		//評価クラスオブジェクト
		mainscript = Camera.main.GetComponent<MainObject>();
	}

	//ドラッグされているとき、毎フレーム呼ばれます。
	public void OnDrag(PointerEventData data)
	{
		// eulerAngles are in 0..360, so upward pitch appears as values just below 360; the 180
		// split tells up from down.
		cR_x = Camera.main.transform.eulerAngles.x;//上下移動
		cR_y = Camera.main.transform.eulerAngles.y;//左右移動
		
		//上下移動		UpDownSpeed = 12
		cR_x2 = cR_x + (data.delta.y / 12);
		//左右移動		LeftRightSpeed = 12
		cR_y2 = cR_y - (data.delta.x / 12);
		
		
		//カメラ注視オブジェクト回転制限
		//上側		180 <= UpLimit < 320	cR_x2 > 180 が上限
		if(180 < cR_x2 && cR_x2 < 320){
			if(GameControll.ObjConFlag[mainscript.conditionDic[okflagname]] == false){
				cR_x2 = 320;
			}
		}
		//下側		 0 <= DownLimit < 180	cR_x2 < 180 が下限
		else{
			if(GameControll.ObjConFlag[mainscript.conditionDic[okflagname]] == false){
				if(cR_x2 < 180 && cR_x2 > 54){
					cR_x2 = 54;
				}
			}else{
				if(cR_x2 < 180 && cR_x2 > 51){
					cR_x2 = 51;
				}
			}
		}
		//リミット外への移動を制限
			//左側			180 <= LeftLimit < 360	cR_y2 < 360 が左限
			if(GameControll.ObjConFlag[mainscript.conditionDic[okflagname]] == false){
				if(180 < cR_y2 && cR_y2  < 342){
					cR_y2 = 342;
				}
				//右側			  0 <= RightLimit < 180	cR_y2 > 0 が右限
				else if(cR_y2 < 180 && cR_y2 > 20){
					cR_y2 = 20;
				}
			}

		Camera.main.transform.eulerAngles = new Vector3(cR_x2, cR_y2, 0);//回転方向設定
	}
}
