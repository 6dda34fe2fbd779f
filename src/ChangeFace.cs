/*
 * Maps short expression codes to face sprites loaded from Resources under ApkConfig.face_path, and
 * applies them to this object's eye, mouth and cheek. On Start it restores the expression stored
 * in GameControll's static fields. Each ChFace call writes the codes back there, so those fields
 * hold the last expression set through this component. The lookup methods only return values, and
 * AdvPart also uses them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeFace : MonoBehaviour {
    
    //   ==================
    //    顔についての処理
    //   ==================
    [SerializeField] private Image eye;
    [SerializeField] private Image mouth;
    [SerializeField] private GameObject cheek;

    private void Start() {
        ChFace(GameControll.Face_eye,GameControll.Face_mouth,GameControll.Face_cheek);
    }
    
    public void ChFace(string eye_str, string mouth_str, string cheek_str) {

        // The codes are stored even when a sprite fails to load, so the saved code can differ from
        // what is on screen.
        Sprite eye_sp = ChEye(eye_str);
        Sprite mouth_sp = ChMouth(mouth_str);
        if (eye_sp != null) { eye.sprite = eye_sp; }
        if (mouth_sp != null) { mouth.sprite = mouth_sp; }
        cheek.SetActive(ChCheek(cheek_str));
        GameControll.Face_eye = eye_str;
        GameControll.Face_mouth = mouth_str;
        GameControll.Face_cheek = cheek_str;
    }
    
    // ここではSpriteを返すだけ。アタッチする場合は、各自で記述する。
    public Sprite ChEye(string eye_str) {
        // "-"で終わっていたら表情違い。
        bool condition = eye_str[eye_str.Length-1].ToString().Equals("-");
        // 条件による場合分け。ちなみに長さは最大で3。
        if (condition) {
            // The code must be non-empty, because its last character is read. "1-" becomes "01-",
            // which loads "chara_eye_01-". Three-character codes are left as they are.
            if (eye_str.Length == 2) { eye_str = "0" + eye_str; }    // 数字の後に"-"【例:1についてはハイフン】→0付ける
        } else {
            // "3" becomes "03". Codes of two characters or more are unchanged.
            if (eye_str.Length == 1) { eye_str = "0" + eye_str; }    // 数字【何もなければ目②】→0付ける
        }
        // ResourcesからSpriteをロード
        return Resources.Load<Sprite>(ApkConfig.face_path + "chara_eye_" + eye_str);
    }
    // ここではSpriteを返すだけ。アタッチする場合は、各自で記述する。
    public Sprite ChEye_kako(string eye_str) {
        // "-"で終わっていたら表情違い。
        bool condition = eye_str[eye_str.Length - 1].ToString().Equals("-");
        // 条件による場合分け。ちなみに長さは最大で3。
        if (condition) {
            // Same padding as ChEye; only the asset name prefix differs.
            if (eye_str.Length == 2) { eye_str = "0" + eye_str; }    // 数字の後に"-"【例:1についてはハイフン】→0付ける
        } else {
            if (eye_str.Length == 1) { eye_str = "0" + eye_str; }    // 数字【何もなければ目②】→0付ける
        }
        // ResourcesからSpriteをロード
        return Resources.Load<Sprite>(ApkConfig.face_path + "chara_eyekako_" + eye_str);
    }
    public Sprite ChMouth(string mouth_str) {
        // 1桁だったら前に0
        if (mouth_str.Length == 1) {
            // "7" becomes "07". Longer codes, and the empty string, are left unchanged.
            mouth_str = "0" + mouth_str;
        }
        // ResourcesからSpriteをロード
        return Resources.Load<Sprite>(ApkConfig.face_path + "chara_mouth_" + mouth_str);
    }
    public bool ChCheek(string cheek_str) {
        // Case-sensitive exact match, so "true" or null gives false.
        if (cheek_str == "TRUE") { return true; }
        return false;
    }
}
