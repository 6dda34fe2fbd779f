/*
 * Each frame, compares each configured flag in GameControll.ObjConFlag with the value last applied
 * to it. When a flag has changed, swaps the sprite of changeObj, sets its alpha to 1 or 0, and
 * toggles its box colliders and those of its direct children. Flag names become indices through
 * mainscript.conditionDic. changeFlagName, changeSprite and changeAlpha are parallel arrays
 * indexed alike. Objects named P11 or M05_box walk the entries forward; all others walk backward,
 * so the lowest changed index is applied last and wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class objCondition : MonoBehaviour {
	[SerializeField] MainObject mainscript;
	/// <summary>
	/// Holds the flag value last applied for each entry and starts all false, so entries whose flag
	/// is already true fire on the first Update.
	/// </summary>
	private bool[] isChanged;

	[SerializeField] GameObject changeObj;
	[SerializeField] string[] changeFlagName;
	[SerializeField] Sprite[] changeSprite;
	[SerializeField] bool[] changeAlpha;

	// Use this for initialization
	void Start () {
		isChanged = new bool[changeFlagName.Length];
	}
	
	// Update is called once per frame
	void Update () {
		// spriteはサイズ設定に独特なところがあるが、共通化して記述するのは難しいため、動作的に都合のいい二択で書いている
		if (this.gameObject.name != "P11" && this.gameObject.name != "M05_box") { // 透明を活用して表示非表示切換したいやつ
			for (int i = isChanged.Length-1; i > -1; i--) {
				bool flag = GameControll.ObjConFlag[mainscript.conditionDic[changeFlagName[i]]];
				bool stateChange = isChanged[i] ^ flag;
				if (stateChange) {
					// The object is visible when flag equals changeAlpha[i]; with changeAlpha
					// true, flag true gives alpha 1 and flag false gives 0, and changeAlpha false
					// inverts this.
					bool alphaChangeFlag = !(changeAlpha[i] ^ flag);
					SpriteRenderer objSpriteRenderer = changeObj.GetComponent<SpriteRenderer>();
					Image objImage = changeObj.GetComponent<Image>();
					// A SpriteRenderer takes precedence; an Image is used only when there is no
					// SpriteRenderer, and with neither only the colliders change.
					if (objSpriteRenderer != null) {
						if (alphaChangeFlag) {
							objSpriteRenderer.sprite = changeSprite[i];
							objSpriteRenderer.color = new Color(objSpriteRenderer.color.r,objSpriteRenderer.color.g,objSpriteRenderer.color.b,1);
						} else {
							objSpriteRenderer.sprite = changeSprite[i];
							objSpriteRenderer.color = new Color(objSpriteRenderer.color.r,objSpriteRenderer.color.g,objSpriteRenderer.color.b,0);
						}
					} else if (objImage != null) {
						if (alphaChangeFlag) {
							objImage.overrideSprite = changeSprite[i];
							objImage.color = new Color(objImage.color.r,objImage.color.g,objImage.color.b,1);
						} else {
							objImage.overrideSprite = changeSprite[i];
							objImage.color = new Color(objImage.color.r,objImage.color.g,objImage.color.b,0);
						}
					}



					// Colliders are enabled only while the object is visible; only direct children
					// are checked, not deeper descendants.
					if (changeObj.GetComponent<BoxCollider>() != null) { // B16ビレッジメニュー対応用
						changeObj.GetComponent<BoxCollider>().enabled = alphaChangeFlag;
						foreach (Transform child in changeObj.transform) {
							if (child.GetComponent<BoxCollider>() != null) {
								child.GetComponent<BoxCollider>().enabled = alphaChangeFlag;
							}
						}
					}

					// Flipping makes this entry match the flag, since this branch runs only when
					// the two differ.
					isChanged[i] = !(isChanged[i]);
				}
			}
		} else { // 使いまわさずに存在を消したいやつ
			// Same steps as above in forward order, so for these objects the highest changed index
			// is applied last.
			for (int i = 0; i < isChanged.Length; i++) {
				bool flag = GameControll.ObjConFlag[mainscript.conditionDic[changeFlagName[i]]];
				bool stateChange = isChanged[i] ^ flag;
				if (stateChange) {
					bool alphaChangeFlag = !(changeAlpha[i] ^ flag);
					SpriteRenderer objSpriteRenderer = changeObj.GetComponent<SpriteRenderer>();
					Image objImage = changeObj.GetComponent<Image>();
					if (objSpriteRenderer != null) {
						if (alphaChangeFlag) {
							objSpriteRenderer.sprite = changeSprite[i];
							objSpriteRenderer.color = new Color(objSpriteRenderer.color.r,objSpriteRenderer.color.g,objSpriteRenderer.color.b,1);
						} else {
							objSpriteRenderer.sprite = changeSprite[i];
							objSpriteRenderer.color = new Color(objSpriteRenderer.color.r,objSpriteRenderer.color.g,objSpriteRenderer.color.b,0);
						}
					} else if (objImage != null) {
						if (alphaChangeFlag) {
							objImage.overrideSprite = changeSprite[i];
							objImage.color = new Color(objImage.color.r,objImage.color.g,objImage.color.b,1);
						} else {
							objImage.overrideSprite = changeSprite[i];
							objImage.color = new Color(objImage.color.r,objImage.color.g,objImage.color.b,0);
						}
					}

					if (changeObj.GetComponent<BoxCollider>() != null) { // B16ビレッジメニュー対応用
						changeObj.GetComponent<BoxCollider>().enabled = alphaChangeFlag;
						foreach (Transform child in changeObj.transform) {
							if (child.GetComponent<BoxCollider>() != null) {
								child.GetComponent<BoxCollider>().enabled = alphaChangeFlag;
							}
						}
					}

					isChanged[i] = !(isChanged[i]);
				}
			}
		}


	}
}
