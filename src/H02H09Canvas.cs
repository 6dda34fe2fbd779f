/*
 * Every frame, copies the parent sprite's alpha onto this object's CanvasGroup, and enables the
 * child's BoxCollider only when the named condition flag is set and the parent is fully opaque.
 */
using UnityEngine;

public class H02H09Canvas : MonoBehaviour {

	//評価クラスオブジェクト
	[SerializeField]
	private MainObject mainscript;
	//親オブジェクト
	[SerializeField]
	private GameObject parentObj;
	//子オブジェクト
	[SerializeField]
	private GameObject childObj;
	//このスクリプトが評価する対象のフラグ（flaglabel.txt内の記述と一致して下さい）
	[SerializeField]
	private string changeFlag;
	
	//親オブジェクトのCanvasGroup情報
	private CanvasGroup canvasgroup;
	//子オブジェクトのBoxCollider
	private BoxCollider boxcollider;

	void Start () {
		canvasgroup = GetComponent<CanvasGroup>();
		boxcollider = childObj.GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// The alpha is compared with exactly 1f, so the collider stays off during any fade even when
	/// the flag is true. A changeFlag label missing from conditionDic throws on lookup.
	/// </summary>
	void Update () {
		//親オブジェクトの透明度をそのまま取得
		canvasgroup.alpha = parentObj.GetComponent<SpriteRenderer>().color.a;
		//対象フラグがtrue
		bool isChangeFlagTrue = GameControll.ObjConFlag[mainscript.conditionDic[changeFlag]];
		//透明度が1
		bool isCanvasGroupAlphaOne = parentObj.GetComponent<SpriteRenderer>().color.a == 1f;

		//両者ともtrueなら当たり判定が有効になる
		boxcollider.enabled = isChangeFlagTrue && isCanvasGroupAlphaOne;
		
	}
}
