/*
 * Opens and closes two dialogs shown after a clear, filling each one's Text when it opens. It also
 * returns to the "start" scene through FadeManager with a 0.5 second fade. Opening a dialog only
 * sets its text and activates it; nothing here changes the state the messages describe.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearDialog : MonoBehaviour {
    [SerializeField] private GameObject ClearDialog1_Obj;
    [SerializeField] private Text ClearDialog1_Text;
    [SerializeField] private GameObject ClearDialog2_Obj;
    [SerializeField] private Text ClearDialog2_Text;

    public void Open_ClearDialog1() {
        ClearDialog1_Obj.SetActive(true);
        // The text is assigned on every open, replacing whatever the scene's Text held.
        ClearDialog1_Text.text = "【初回クリア特典】\n" +
                                    "\n" +
                                    "クリアおめでとうございます！\n" +
                                    "初回クリアの特典として\n" +
                                    "体力の上限を50アップ！\n" +
                                    "100 → 150";
    }
    public void Open_ClearDialog2() {
        ClearDialog2_Obj.SetActive(true);
        // Shown by DebugButton.Clear in place of the first dialog when GameControll.SP_Inf is on.
        ClearDialog2_Text.text = "タイトル画面に\n" +
                                 "【最初から】\n" +
                                 "ボタンが解放されました\n" +
                                 "\n" +
                                 "エンディングは3種類！\n" +
                                 "リストや回想に抜けがあるなら\n" +
                                 "探索をやり直してみては？";
    }

    public void Close_ClearDialog1() {
        ClearDialog1_Obj.SetActive(false);
    }
    public void Close_ClearDialog2() {
        ClearDialog2_Obj.SetActive(false);
    }

    public void gotoTitle() {
        FadeManager.Instance.LoadLevel("start", 0.5f);
    }
}
