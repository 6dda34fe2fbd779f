/*
 * Debug handlers wired to UI buttons. They toggle the debug panel and call AdvPart, ChangeFace and
 * GimmickMain directly with values set in the inspector. Others flip flags and unlocks held in
 * GameControll and ApkConfig static state. Of these, only Clear calls GameControll.Data_Save here.
 * The last three handlers call methods on the current Android activity through JNI, so they depend
 * on that activity defining those methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour {

// デバッグ用ボタン操作のスクリプト
// スマホをいじってたらデバッグ用に作ったので、
// 動作確認はゆる～いです。

    //-----------------------------
    // デバッグ用ボタンを押す＆隠す
    //-----------------------------
    [SerializeField] private GameObject DebugButtons;
    public void push_button () {
        // Toggles by activeSelf, which is the panel's own flag, not whether a parent hides it.
        if(DebugButtons.activeSelf){
            DebugButtons.SetActive(false);
        }else{
            DebugButtons.SetActive(true);
        }
    }
    
    //-----------------------------
    // 表情変更のデバッグ
    //-----------------------------
    [SerializeField] private ChangeFace ChangeFace;
    [SerializeField] private string eye_str;
    [SerializeField] private string mouth_str;
    [SerializeField] private string cheek_str;
    public void ChFace_Button () {
        // The same three inspector strings feed both the ChangeFace and AdvPart tests, so the eye
        // code must be non-empty for both.
        ChangeFace.ChFace(eye_str,mouth_str,cheek_str);
    }

    //-----------------------------
    // アドリブ表情変更のデバッグ
    //-----------------------------
    [SerializeField] private AdvPart AdvPart;

    public void ChFaceAdv_Button () {
        AdvPart.ChFace(eye_str,mouth_str,cheek_str);
    }
    
    public void AdvCharaSetActive_Button (bool active) {
        AdvPart.CharaSetActive(active,0.5f);
    }

    //-----------------------------
    // アドリブ背景変更のデバッグ
    //-----------------------------
    private int BGnum=0;
    [SerializeField] private string[] BG_filename;

    public void AdvBGChange_Button () {
        // BGnumが1スタートなので帳尻合わせ
        BGnum++;
        if(BGnum>BG_filename.Length){
            BGnum-=BG_filename.Length;
        }else if(BGnum<=0){
            BGnum=1;
        }

        AdvPart.setBG(BG_filename[BGnum-1]);
    }
    
    public void AdvBGClear_Button () {
        // Resetting to 0 makes the next change start again from the first name.
        BGnum=0;
        AdvPart.setBG("clear");
    }

    //-----------------------------
    // ギミック表示のデバッグ
    //-----------------------------    
    [SerializeField] private GimmickMain GimmickMain;

    public void open_Gimmick(string n) {
        GimmickMain.open_Gimmick(n,"0");
    }    
    
    //-----------------------------
    // EDクリアのデバッグ
    //-----------------------------    
    [SerializeField] private SPController SPControll;
    [SerializeField] private ClearDialog ClearDialog;
    // エンディングを見たことにする
    public void Clear() {
        // On a repeat clear the player goes straight to the title. On the first clear the flag is
        // set and SP is raised and topped up by 50 before Data_Save, so all of it is persisted.
        // The dialog then matches whether SP is infinite.
        if (GameControll.isFirstClear) {
            ClearDialog.gotoTitle();
        } else {
            GameControll.isFirstClear = true;
            
            GameControll.set_SP_max();
            SPControll.SP_plus(50f);
            GameControll.Data_Save();
            
            if (GameControll.SP_Inf) {
                ClearDialog.Open_ClearDialog2();
            } else {
                ClearDialog.Open_ClearDialog1();
            }
        }
    }
    
    //-----------------------------
    // SP無限化
    //-----------------------------
    [SerializeField] private GameObject SP_obj;
    [SerializeField] private Text SPInfButton_Text;
    [SerializeField] private Text SPSpeedButton_Text;

    private void Start() {
        SPInfButtonText();
    }
    public void SPInfButton() {
        if (GameControll.SP_Inf) {
            GameControll.SP_Inf = false;
        } else {
            // Turning infinity on also shows SP_obj. Turning it off leaves SP_obj as it is.
            GameControll.SP_Inf = true;
            SP_obj.SetActive(true);
        }
        SPInfButtonText();
    }
    public void SPInfButtonText() {
        if (GameControll.SP_Inf) {
            SPInfButton_Text.text = "SP無限\nON";
        } else {
            SPInfButton_Text.text = "SP無限\nOFF";
        }
    }
    
    //-----------------------------
    // SP回復スピードアップ
    //-----------------------------
    public void SPSpeedUpButton() {
        // Switches between 180 and 3, and 180/3 = 60 matches the button label. Any value other
        // than exactly 180 counts as sped up and is set back to 180.
        if (ApkConfig.SP_base == 180f) {
            ApkConfig.SP_base = 3f;
            SPSpeedButton_Text.text = "SP時間回復60倍\nON";
        } else {
            ApkConfig.SP_base = 180f;
            SPSpeedButton_Text.text = "SP時間回復60倍\nOFF";
        }
    }
    
    //-----------------------------
    // 回想の開放
    //-----------------------------
    
    public void OpenEventList (int i) {
        GameControll.list_isOpen[i]=true;
    }
    
    public void OpenEventListAll () {
        // Expects list_isOpen to have at least 40 entries. EventListController's list holds
        // 2+7+7+10+8+5+1 = 40 entries.
        for(int i=0;i<40;i++){
            GameControll.list_isOpen[i]=true;
        }
    }
    
    //-----------------------------
    // EDの開放
    //-----------------------------
    
    public void OpenEndList (int i) {
        GameControll.OpenED(i);
    }

    public void OpenEndListAll (int i) {
        // Opens indices 0–2, which match the three entries in EndListController's arrays.
        GameControll.OpenED(0);
        GameControll.OpenED(1);
        GameControll.OpenED(2);
    }

    //-----------------------------
    // ミニゲーム１の開放
    //-----------------------------
    
    public void OpenMinigame1 (int i) {
        GameControll.OpenMinigame1(i);
    }

    public void OpenMinigame1All () {
        // Opens stages 1 through 5; these indices start at 1, unlike the ending indices.
        for(int i=1;i<=5;i++){
            GameControll.OpenMinigame1(i);
        }
    }

    //-----------------------------
    // ミニゲーム２の開放
    //-----------------------------
    
    public void OpenMinigame2 () {
        GameControll.OpenMinigame2();
    }

    //-----------------------------
    // アザーサイドの開放
    //-----------------------------
    
    public void OpenOtherside () {
        GameControll.OpenOtherside();
    }
    //-----------------------------
    // 広告関係
    //-----------------------------
    private bool is_adV_on;

    public void adv_view() {
        // Calls the activity's "adv_view" with two int arguments. The using blocks release the JNI
        // references afterwards.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("adv_view",0,0);
    }

    public void adv_view_off() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("adv_view_off");
    }

    //-----------------------------
    // お問い合わせ
    //-----------------------------

    public void otoiawase() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("otoiawase");
    }
}
