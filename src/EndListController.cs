/*
 * Ending list screen. Each button passes an index 0–2 into two parallel arrays. If
 * GameControll.isOpen_ED marks that ending open, its image is shown; otherwise its hint is shown.
 * HintList, EndImageNames and isOpen_ED must therefore keep the same order, and each must have an
 * entry for every index a button sends.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndListController : MonoBehaviour {

    // エンディングリストに表示するヒントの文章...
    // 普通、バッド、グッド、順で書いてください。
    private string[][] HintList =
        new string[][]{
            new string[]{"ノーマルEDヒント","まずは素直に脱出しよう。\nレディーファーストを\n忘れずに！"},
            new string[]{"バッドEDヒント","出口の周辺について何か\n言われてなかっただろうか？"},
            new string[]{"グッドEDヒント","chapter5にて、全ての思い出は\n思い出しているだろうか？"}
        };
        
    private string[] EndImageNames =
        new string[]{"ED01","ED02","ED03_2"};
        

    [SerializeField] private GameObject EndHintObj;
    [SerializeField] private Text Hint_Title;
    [SerializeField] private Text Hint_Text;

    [SerializeField] private GameObject EndImageObj;
    [SerializeField] private Image EndImage;

    public void EndListButton (int n) {
        // The same index picks the open flag, the hint pair and the image name.
        if(GameControll.isOpen_ED[n]){
            Open_Image(n);
        }else{
            Open_Hint(n);
        }
    }


    public void Open_Hint (int n) {
        Hint_Title.text=HintList[n][0];
        Hint_Text.text=HintList[n][1];
        EndHintObj.SetActive(true);
    }
    public void Close_Hint () {
        EndHintObj.SetActive(false);
    }

    public void Open_Image (int n) {
        // The image is loaded from ApkConfig.bg_path each time it opens; nothing is cached.
        EndImage.sprite = Resources.Load<Sprite>( ApkConfig.bg_path + EndImageNames[n] );
        EndImageObj.SetActive(true);
    }
    public void Close_Image () {
        // Clearing the sprite before UnloadUnusedAssets lets the ending texture be freed while the
        // viewer is closed.
        EndImage.sprite=null;
        Resources.UnloadUnusedAssets();
        EndImageObj.SetActive(false);
    }


}
