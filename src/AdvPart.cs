/*
 * Drives a character portrait and a background sprite. ChFace asks a ChangeFace component for eye
 * and mouth sprites and a cheek flag, then applies them to this object's own Image references.
 * CharaSetActive fades the character in or out with coroutines that share the CharaActive flag.
 * Each fade loop stops as soon as that flag flips, so a later call in the opposite direction takes
 * over from a running fade instead of competing with it. setBG replaces the background sprite with
 * one loaded from Resources.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AdvPart : MonoBehaviour {

    [SerializeField] private ChangeFace ChangeFace;

    //   ==================
    //    顔についての処理
    //   ==================
    [SerializeField] private Image eye;
    [SerializeField] private Image mouth;
    [SerializeField] private GameObject cheek;

    /// <summary>
    /// A sprite that fails to load (null) leaves the current eye or mouth as it is. The cheek
    /// object is always set, and is shown only for the exact string "TRUE". Nothing is written back
    /// to GameControll here.
    /// </summary>
    public void ChFace(string eye_str, string mouth_str, string cheek_str) {
        Sprite eye_sp = ChangeFace.ChEye_kako(eye_str);
        Sprite mouth_sp = ChangeFace.ChMouth(mouth_str);
        if (eye_sp != null) { eye.sprite = eye_sp; }
        if (mouth_sp != null) { mouth.sprite = mouth_sp; }
        cheek.SetActive(ChangeFace.ChCheek(cheek_str));
    }

    //  ===============
    //   表示と非表示
    //  ===============
    [SerializeField] private GameObject Chara;
    [SerializeField] private GameObject Chara_hontai;
    [SerializeField] private GameObject Chara_kao;
    [SerializeField] private GameObject Chara_sabun;
    private bool CharaActive;
    
    //  表示フラグが切り替わったら実行
    public void CharaSetActive(bool isActive, float time = 0.5f) {
        // A coroutine starts only when the flag changes, so repeating the current value does
        // nothing.
        if (CharaActive != isActive) {
            CharaActive = isActive;
            if (isActive) {
                // The object is activated before the fade-in so the fade is visible. It is
                // deactivated only once a fade-out completes.
                Chara.SetActive(true);
                StartCoroutine(CharaFadeIn(time));
            } else {
                StartCoroutine(CharaFadeOut(time));
            }
        }
    }
    
    //  フェードイン実行中
    private IEnumerator CharaFadeIn(float time) {
        float tmp_time = 0f;
        // Alpha is elapsed/time. With time 0.5 and frames of about 0.0167s, alpha rises about
        // 0.033 per frame and reaches 1 after about 30 frames. A time of 0 or less skips the loop
        // and jumps straight to opaque.
        while (tmp_time < time && CharaActive) {
            tmp_time += Time.deltaTime;
            CharaChangeColor(new Color(1f, 1f, 1f, tmp_time / time));
            yield return new WaitForEndOfFrame();
        }
        // If the flag turned false mid-fade, the fade-out now controls the color, so this does not
        // snap to opaque.
        if (CharaActive) {
            CharaChangeColor(new Color(1f, 1f, 1f, 1f));
        }
    }
    
    //  フェードアウト実行中
    private IEnumerator CharaFadeOut(float time) {
        float tmp_time = 0f;
        // The fade-out starts from about full alpha, whatever alpha the character currently has.
        while (tmp_time < time && !CharaActive) {
            tmp_time += Time.deltaTime;
            CharaChangeColor(new Color(1f, 1f, 1f, 1f - tmp_time / time));
            yield return new WaitForEndOfFrame();
        }
        // The object is hidden only if it is still meant to be hidden. A fade-in started in the
        // meantime keeps it active.
        if (!CharaActive) {
            CharaChangeColor(new Color(1f, 1f, 1f, 0f));
            Chara.SetActive(false);
        }
    }
    
    //  色を切り替える
    private void CharaChangeColor(Color color) {
        ChangeColorOfGameObject(Chara_hontai, color);
        ChangeColorOfGameObject(Chara_kao, color);
    }
    
    //  子があれば再帰的に色を変更する処理
    private void ChangeColorOfGameObject(GameObject targetObject, Color color) {
        // Walks the hierarchy depth-first and colors every Image at every depth. childCount
        // includes inactive children.
        foreach (Image image in targetObject.GetComponents<Image>()) {
                image.color = color;
        }
        for (int i = 0; i < targetObject.transform.childCount; i++) {
            ChangeColorOfGameObject(targetObject.transform.GetChild(i).gameObject, color);
        }
    }

    //  =========================
    //   背景画像についての処理
    //  =========================
    [SerializeField] private SpriteRenderer BackGround;
    [SerializeField] private Sprite[] BG_Sprites;
    
    /// <summary>
    /// The sprite reference is dropped before UnloadUnusedAssets so the old texture can be freed
    /// before a new one loads. The comparison uses the stripped name, so "clear.png" also leaves
    /// the background empty.
    /// </summary>
    public void setBG(string filename) {
        string fname = get_fname(filename);
        BackGround.sprite = null;

        Resources.UnloadUnusedAssets();

        if(!fname.Equals("clear")){
            // If Resources.Load finds nothing it returns null, which leaves the background empty.
            BackGround.sprite = Resources.Load<Sprite>( ApkConfig.bg_path + fname );
        }
    }
    
    /// <summary>
    /// Removes only the last extension. "bg.night.png" splits into three parts and returns
    /// "bg.night". A name without a dot, such as "clear", is returned whole.
    /// </summary>
    private string get_fname(string filename){
        string[] name_ext = filename.Split('.');
        string fname = name_ext[0];
        
        for(int i=1; i < name_ext.Length-1; i++){
            fname = fname + "." + name_ext[i];
        }
        
        return fname;
    }

}
