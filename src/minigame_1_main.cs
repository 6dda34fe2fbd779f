/*
 * Runs a sliding-tile puzzle. panels holds the grid row by row, with 0 as the blank at index p0,
 * and set_panels builds one tile object per number. Taps and flicks reach touch_panel_n through
 * minigame_1_panel; it swaps the blank and checks for the solved order. A solving move stops the
 * timer, and when that tile's slide ends, start_result animates the board and show_result scores
 * it. GameControll.minigame_isYarikomi switches between a stage-select mode with timing, high
 * scores and a leaderboard, and a single untimed round that returns to the calling scene.
 */
#pragma warning disable 0414

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class minigame_1_main : MonoBehaviour
{
    [SerializeField]
    private GameObject panels_parent;   //panelのペアレント

    [HideInInspector]
    public float panel_space;   //panelの間隔
    /// <summary>
    /// Row-major grid of size*size cells: values 1..size*size-1 are tiles and 0 is the blank; index
    /// i*size+j is row i, column j.
    /// </summary>
    private int[] panels;  //panel配置1~15,0=空欄
    /// <summary>
    /// Kept equal to the index where panels holds 0; every move in touch_panel swaps the cells and
    /// updates this together.
    /// </summary>
    private int p0;     //panels配列の空欄位置
    /// <summary>
    /// Minimum drag length, in screen pixels, before a press counts as a flick rather than a tap.
    /// </summary>
    private float flick_magnitude_panel = 25f; //panelにフリックを認識させる最低長さ

    [HideInInspector]
    public int size;   //パズルのサイズ
    [HideInInspector]
    public bool panel_moving;  //panelが移動してるか
    public bool is_clear;  //もうクリアしたか

    [SerializeField]
    private GameObject Start_window, Select_window, SP_obj, Main_window, Main_board, akirame_button;     //メイン画面, main
    [SerializeField]
    private GameObject result_window, Dialog_window;  //リザルト画面、ダイアログ, result end
    [SerializeField]
    private Text Dialog_text;  //ダイアログ内のテキスト
    [SerializeField]
    private GameObject Main_score; //ゲーム中のスコア(tutorial時消す)
    [SerializeField]
    private SPControll_mini SPControll_mini;  //SPを管理
    [SerializeField]
    private LeaderBoard LeaderBoard_script;     //ランキング
	

    private int selecting_stage;  //次に遊ぶステージ 1~

    [SerializeField]
    private GameObject panel;  //hierarchyに複製する用のpanel
    /// <summary>
    /// Indexed by tile number, so slot 0 (the blank) is never filled.
    /// </summary>
    private GameObject[] panel_objs;   //panelのオブジェクトを保持

    [SerializeField]
    private Texture2D[] sprite_sheets;   //panelのobjが参照するテクスチャ
    /// <summary>
    /// Chosen by set_sprite_sheet; it keeps the previous round's sheet when the stage number is out
    /// of range.
    /// </summary>
    private Texture2D sprite_sheet;
    private float speed;  //Start_result

    /// <summary>
    /// Whole milliseconds floored from game_time; lower is better, and 0 in mGame1_highScore means
    /// no record.
    /// </summary>
    private int result_score;  //timerのスコア（１/１０００）
    [SerializeField]
    private GameObject result_score_obj, new_record_obj;  //リザルトのタイムの部分、スクロールと、newの線
    [SerializeField]
    private Text result_score_text;         //タイムテキスト

    [SerializeField]
    private GameObject[] Stages;  //各ステージのボタンが格納されている
    /// <summary>
    /// Seconds, advanced in LateUpdate only while is_start is true and the dialog is closed.
    /// </summary>
    public float game_time;  //経過時間
    private bool is_start;  //ゲーム中かどうか

    [SerializeField]
    private Text timer_text, HiScore_text; //タイムテキスト、自己ベストテキスト

    [SerializeField]
    private GameObject clear_button_obj;  //デバッグ用　クリアボタン

    [HideInInspector]
    public int touch_panel_num_Pdown, touch_panel_num_Pup;  //touchされたパネルの番号
    [HideInInspector]
    public Vector2 touch_start, touch_end;   //パネル移動用タッチ判定　始点と終点

    //stage_select
    //ステージ選択
    [SerializeField]
    private ScrollRect Stages_ScrollRect;
    /// <summary>
    /// Fraction of the remaining distance PageUpdate covers per frame; it also scales the snap
    /// threshold.
    /// </summary>
    private float Scroll_speed = 0.25f;
    [SerializeField]
    private GameObject PushedButton;
    [SerializeField]
    private GameObject[] PageButtons;
    /// <summary>
    /// StagesDragging keeps PageUpdate from moving the list during a drag; StagesClick stays true
    /// until the pointer leaves, so a quick release can count as a tap.
    /// </summary>
    private bool StagesDragging, StagesClick;
    private float DragStart;
    /// <summary>
    /// Stage numbers by page: set_Stages fills it with i+1, so page k (0-based) holds stage k+1.
    /// </summary>
    private int[] stages_num;
    [SerializeField]
    private Sprite notOpenImage;


    private void Awake()
    {
        //[GameControll] 今後ステージ数が変わってデータ追加ができなくなるのを防ぐためサイズが一致するか確認
        if (GameControll.mGame1_highScore == null)
        {
            // First run: one zero (no record) per stage.
            GameControll.mGame1_highScore = new int[Stages.Length];
        }
        else if (GameControll.mGame1_highScore.Length < Stages.Length)
        {
            int[] tmp = new int[Stages.Length];
            for (int i = 0; i < Stages.Length; i++)
            {
                if (i < GameControll.mGame1_highScore.Length)
                {
                    tmp[i] = GameControll.mGame1_highScore[i];
                }
                else
                {
                    tmp[i] = 0;
                }
            }
            GameControll.mGame1_highScore = tmp;
        }

        // Gap between tiles in layout units; minigame_1_panel reads it in its Start to size each
        // slide.
        panel_space = 1f;  //panelの間隔
    }

    private void Start()
    {
        selecting_stage = 1;  //1面から遊べるように
        set_default();
    }

    //panel移動用タッチ判定
    private void Update()
    {
        // Refreshes the best time for the selected stage every frame, so it follows the pages as
        // they scroll.
        if (GameControll.minigame_isYarikomi) //ステージ選択時               -----------------
        {
            Update_HiScore_text();
        }

        //スマホでの移動用
        flick();

        //ステージ選択　移動用--------------------------------------
        PageUpdate();

        //ステージ選択　ページ移動用----------------------------------------
        PushedButtonUpdate();

        //ESCキー　入力時に特定ボタン操作-----------------------------------
        if (Input.GetKeyDown(KeyCode.Escape) && !SPControll_mini.push_escape())
        {
            // ESC is handled here only when SPControll_mini.push_escape returns false. The first
            // active window in this order decides the action; the result window comes first
            // because it opens while the game window is still active.
            if (result_window.activeSelf)//リトライ画面
            {
                push_retry();
            }
            else if (Main_window.activeSelf)  //ゲーム中
            {
                open_Dialog();
            }
            else if (Select_window.activeSelf)  //ステージ選択
            {
                goto_title();
            }
            else if (Start_window.activeSelf)   //タイトル　start ボタン
            {
                open_Dialog2();
            }
        }
    }

    //各ウィンドウの表示設定、SPから以降してきた場合
    private void set_default()
    {
        set_default_debug();
        set_Stages();
        // The board backdrop starts fully transparent; move_board fades it in at the end of a
        // round.
        panels_parent.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        if (GameControll.minigame_isYarikomi)  //ミニゲーム連打時
        {
            // Sets the scroll position at once to the remembered page instead of easing there.
            ToStage(selecting_stage);  //選択していた場所へ

            //ゲスト、ログイン情報はGameControlの変数確認で
            Start_window.SetActive(false);
            Select_window.SetActive(true);

            Main_score.SetActive(true);
            result_score_obj.SetActive(true);
            SP_obj.SetActive(true);
        }
        else
        {
            Start_window.SetActive(true);
            Select_window.SetActive(false);

            Main_score.SetActive(false);
            result_score_obj.SetActive(false);
            SP_obj.SetActive(false);
        }

        Main_window.SetActive(false);
        akirame_button.SetActive(true);
        // Resets the board to x and y 0, z 10, undoing the upward shift from move_board.
        Main_board.transform.localPosition = Vector3.forward * 10;
        result_window.SetActive(false);
        Dialog_window.SetActive(false);
        new_record_obj.SetActive(false);
    }

    //------------------スタートウィンドウ　ボタン--------------------

    //ステージ選択画面からもどる（通常版）
    public void goto_title()
    {
        // Disabling the canvas raycaster blocks further UI clicks while the fade to the "start"
        // scene runs.
        GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;

        FadeManager.Instance.LoadLevel("start", 0.5f);
    }

    //もとの画面へ(エスケープで暇つぶしに戻る)
    public void return_game()
    {
        // Passes the outcome back through GameControll, names the target scene in loadTargetName,
        // then fades to the "loading" scene.
        GameControll.fromMinigame = true;
        GameControll.minigame_isSuccess = is_clear;

        GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;

        //フェードの状態無視
        GameControll.loadTargetName = "testEscape";
        FadeManager.Instance.LoadLevel("loading", 1f);
    }

    public void push_retry()
    {
        // Ignored while a tile is sliding. In stage-select mode it resets this scene's windows;
        // otherwise it leaves the minigame.
        if (!panel_moving)
        {
            if (GameControll.minigame_isYarikomi) //ステージ選択時 ----------------------
            {
                set_default();
            }
            else
            {
                return_game();
            }
        }
    }
    //タイトルへ戻るボタン
    public void open_Dialog()
    {
        if (GameControll.minigame_isYarikomi)
        {
            Dialog_text.text = "ステージ選択画面に戻りますか？";
        }
        else
        {
            Dialog_text.text = "あきらめてミニゲームを\n終了しますか？";
        }
        Dialog_window.SetActive(true);
    }

    //もとの画面へ戻るボタン(ありこみなし)
    public void open_Dialog2()
    {
        // In stage-select mode this leaves for the title without a dialog; otherwise it asks
        // before quitting.
        if (GameControll.minigame_isYarikomi)
        {
            goto_title();
        }
        else
        {
            Dialog_text.text = "あきらめてミニゲームを\n終了しますか？";
            Dialog_window.SetActive(true);
        }
    }

    public void close_Dialog()
    {
        Dialog_window.SetActive(false);
    }

    //スタートボタン
    public void push_Start()
    {
        // In stage-select mode the stage is not started here. An open stage hands off to
        // SPControll_mini.useSP with the configured cost; a locked stage does nothing.
        if (GameControll.minigame_isYarikomi) //ステージ選択時
        {
            if (GameControll.isOpen_minigame1[selecting_stage - 1])
            {
                SPControll_mini.useSP(ApkConfig.useSP_mini);
            }
        }
        else  //通常時
        {
            Start_stage();
        }
    }

    //ステージ番号を参照し、乱数で配置、ゲームスタート
    public void Start_stage()
    {
        if (GameControll.minigame_isYarikomi) //ステージ選択時 ----------------------
        {
            // stages_num[selecting_stage-1] equals selecting_stage, so this passes the selected
            // stage's own number and the guard in Start_stage_Yarikomi passes.
            Start_stage_Yarikomi(stages_num[selecting_stage - 1]);
        }
        else
        {
            // Single round: fixed 4x4 layout, no shuffle.
            size = 4;
            game_start(false);
        }
    }

    //unityEditor ステーブボタンの参照先を、ステージ番号と一致させる
    public void Start_stage_Yarikomi(int n)
    {
        // Stage buttons call this with their own number; a call for any stage other than the
        // selected one is ignored.
        if (n == stages_num[selecting_stage - 1]) //n面のボタンをクリックしたかどうか
        {
            // Stages 1 to 5 all play a shuffled 4x4; any other number starts nothing.
            switch (n)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    size = 4;
                    game_start(true);
                    break;
                default:
                    break;
            }
        }
    }

    //各ウィンドウ、アイテムをセット
    private void game_start(bool random)
    {
        // Rebuilds panels in solved order with p0 at the last cell, so the shuffle loop below
        // always runs at least once.
        set_default_minigame1();
        if (random)
        {
            // Each pass makes 200 random swaps of two tiles (the blank is never picked) and
            // repeats until the grid is not in solved order.
            while (check_clear())
            {
                shuffle_n(100);
            }
        }
        else
        {
            //デバック用
            if (size != 4) size = 4;
            // Fixed layout; 0 is last, matching the p0 set by set_default_minigame1.
            panels = new int[] { 2, 3, 4, 8, 1, 7, 12, 15, 5, 6, 14, 13, 9, 10, 11, 0};
        }
        // Tiles are built only after panels is final, because each object's position and sprite
        // come from its cell.
        set_panels();

        Start_window.SetActive(false);
        Select_window.SetActive(false);
        SP_obj.SetActive(false);

        Main_window.SetActive(true);
        akirame_button.SetActive(true);

        panel_moving = false;
        Main_board.transform.localPosition = Vector3.forward * 10;

        if (GameControll.minigame_isYarikomi)
        {
            // Timed only in stage-select mode; the single round sets is_start without calling
            // timer_start, and its time is hidden.
            timer_start();
            Main_score.SetActive(true);
        }
        else
        {
            is_start = true;
            Main_score.SetActive(false);
        }
    }

    //debug用 panel配置確認
    private void Debug_output_panels()
    {
        // Prints the grid one row per line, tab-separated.
        string output = string.Empty;
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                output += panels[i * size + j] + "\t";
            }
            output += "\n";
        }
        Debug.Log(output);
    }

    //変数のデフォルト値
    private void set_default_minigame1()
    {
        is_clear = false;  //クリアしてない

        // Destroys the previous round's tile objects before the new array is built.
        clear_panels();
        if (size < 4) size = 4;
        int big_size = size * size;
        panels = new int[big_size];
        // For size 4, panels becomes 1..15 followed by 0, and p0 is 15.
        for (int i = 1; i < big_size; i++)
        {
            panels[i - 1] = i;
        }
        p0 = big_size - 1;
        panels[p0] = 0;
    }

    //ステージごとのスプライトを参照
    private void set_sprite_sheet()
    {
        if (GameControll.minigame_isYarikomi)
        {
            // Stage numbers are 1-based indexes into sprite_sheets; a number outside 1..Length
            // leaves sprite_sheet as it was.
            if (stages_num[selecting_stage - 1] > 0 && stages_num[selecting_stage - 1] <= sprite_sheets.Length)
            {
                sprite_sheet = sprite_sheets[stages_num[selecting_stage - 1] - 1];
            }
        }
        else
        {
            // The single round picks its sheet by GameControll.Play_minigame_N, with the same
            // 1-based rule.
            if (GameControll.Play_minigame_N > 0 && GameControll.Play_minigame_N <= sprite_sheets.Length)
            {
                sprite_sheet = sprite_sheets[GameControll.Play_minigame_N - 1];
            }
        }
    }

    //panelの複製、子要素、位置、大きさなどを設定
    private void set_panels()
    {
        set_sprite_sheet();

        panel_objs = new GameObject[panels.Length];

        Vector2 panel_back_size = panels_parent.GetComponent<RectTransform>().sizeDelta;
        // s is the shorter side of the backdrop, so the grid stays square.
        float s = Mathf.Min(panel_back_size.x, panel_back_size.y);  //panel_back(重なり合う板のこと)の大きさの内、小さい方

        // Three gaps of panel_space separate four tiles. Example: s = 400 and panel_space = 1 give
        // ch_size = (400 - 3) / 4 = 99.25.
        float ch_size = (s - panel_space * 3) / size;  //各panelの大きさの目安　正方形

        Debug.Log("panelsize = " + ch_size);
        // The backdrop shows an s-by-s region of the sheet, starting at the same origin the tile
        // rects below use.
        panels_parent.GetComponent<Image>().sprite = Sprite.Create(sprite_sheet, new Rect(8, 9, s, s), new Vector2(0, 0));

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                int t = panels[i * size + j];
                // The blank cell (0) gets no object.
                if (t != 0)
                {
                    GameObject panel_obj = Instantiate(panel);
                    panel_obj.transform.SetParent(panels_parent.transform);   //子要素として扱う
                    panel_obj.GetComponent<RectTransform>().sizeDelta = new Vector2(ch_size, ch_size); //panelの大きさ panelの子要素も更新される
                    panel_obj.transform.localScale = new Vector3(1, 1, 1);   //panelの大きさのスケール（テキストのため）
                    // Halving gives x = j*(ch_size+panel_space) + ch_size/2 - s/2 and the mirrored
                    // y, so cell (0,0) is centered ch_size/2 in from the top-left of an s-sized
                    // square around the parent's local origin. With the example above, j = 0 gives
                    // x = -150.375.
                    panel_obj.transform.localPosition = new Vector3(j * 2 * (ch_size + panel_space) + ch_size - s, -(i * 2) * (ch_size + panel_space) - ch_size + s, 0) / 2;  //panel_backの左上原点 position
                    panel_obj.GetComponent<minigame_1_panel>().this_panel_num = t;  //flick時の認識用

                    // Cuts the tile's image from the cell tile t holds when solved, using a fixed
                    // 4 columns. Rect rows count from the texture's bottom, hence 3 - row.
                    // Example: t = 6 is column 1, row 1 from the top, so it takes rect column 1
                    // and row 2 from the bottom.
                    panel_obj.GetComponent<Image>().sprite = Sprite.Create(sprite_sheet, new Rect(8 + (t - 1) % 4 * (ch_size + panel_space), 9 + (3 - (t - 1) / 4) * (ch_size + panel_space), ch_size, ch_size), new Vector2(0, 0));   //spriteの場所とサイズ

                    panel_obj.SetActive(true);

                    // Stored by tile number, not cell index, so flick can look a tile up from
                    // touch_panel_num_Pdown.
                    panel_objs[t] = panel_obj;
                }
            }
        }
    }

    //生成したpanelを削除
    private void clear_panels()
    {
        // Destroy takes effect at the end of the frame, so old children still exist while
        // set_panels adds new ones.
        foreach (Transform t1 in panels_parent.transform)
        {
            Destroy(t1.gameObject);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //クリアしているかpanels配列が1,2,3...15,0と一致してるか
    private bool check_clear()
    {
        // Only the first Length-1 cells are checked; since panels holds each value once, the last
        // cell must then be 0. For 4x4, 1..15 then 0 passes, and any tile out of place returns
        // false.
        for (int i = 1; i < panels.Length; i++)
        {
            if (panels[i - 1] != i) return false;
        }
        return true;
    }

    //クリア時処理
    private void gameClear()
    {
        // Called from touch_panel in the same move that solves the grid; the tile's slide still
        // plays, and minigame_1_panel calls start_result when it ends.
        timer_stop();

        is_clear = true;
        akirame_button.SetActive(false);
    }

    //乱数がかかってれば終わり n = panel配置変更回数
    private void shuffle_n(int n)
    {
        for (int i = 0; i < n; i++)
        {
            shuffle();
            shuffle();
        }
    }

    //panels配列をランダムに変更
    private void shuffle()
    {
        // Range with int arguments excludes its upper bound, so n and m fall in 0..Length-2. The
        // last cell, where the blank sits, is never swapped, so p0 stays valid.
        if (panels.Length > 3)//空欄1つの時とframeしかない状態時以外
        {
            int n = UnityEngine.Random.Range(0, panels.Length - 1);
            int m = UnityEngine.Random.Range(0, panels.Length - 1);
            while (n == m)
            {
                m = UnityEngine.Random.Range(0, panels.Length - 1);
            }
            Swap(n, m);  //n、mの要素番号を入れ替える
        }
    }

    //panels配列の要素n、mの番号交換
    private void Swap(int n, int m)
    {
        if (n < panels.Length && m < panels.Length)
        {
            int tmp = panels[n];
            panels[n] = panels[m];
            panels[m] = tmp;
        }
    }

    //panel移動のための対象n認識
    public int touch_panel_n(int n)
    {
        // Returns the direction the tile must slide, as minigame_1_panel reads it. 1 means the
        // tile is above the blank (slides down), 2 right of it (left), 3 below (up), 4 left of it
        // (right). -1 means not adjacent or the move was refused.
        int t = place_panel(n);
        if (t != -1)
        {
            if (t == p0 - size) {
                if (touch_panel(1)) return 1;
                else return -1;
            }
            // p0 + 1 and p0 - 1 can also match across a row edge, and touch_panel rejects those.
            // Example: with p0 = 3 in 4x4, the tile at index 4 (next row, first column) matches p0
            // + 1, but touch_panel(2) refuses because 3 % 4 is 3.
            if (t == p0 + 1) {
                if (touch_panel(2)) return 2;
                else return -1;
            }
            if (t == p0 + size)
            {
                if (touch_panel(3)) return 3;
                else return -1;
            }
            if (t == p0 - 1) {
                if (touch_panel(4)) return 4;
                else return -1;
            }
        }
        return -1;
    }

    private bool touch_panel(int n)
    {
        // Moves the blank one cell in direction n (1 up, 2 right, 3 down, 4 left) by swapping it
        // with that neighbor and updating p0. Each case first checks that the blank is not on the
        // matching edge and returns false without change if it is.
        switch (n)
        {
            case 1:
                // p0 / size is the blank's row and p0 % size its column.
                if (p0 / size != 0) {
                    Swap(p0, p0 - size);
                    p0 -= size;
                    if (check_clear()) gameClear();
                    return true;
                }
                return false;
            case 2:
                if (p0 % size != size - 1)
                {
                    Swap(p0, p0 + 1);
                    p0 += 1;
                    if (check_clear()) gameClear();
                    return true;
                }
                return false;
            case 3:
                if (p0 / size != size - 1)
                {
                    Swap(p0, p0 + size);
                    p0 += size;
                    if (check_clear()) gameClear();
                    return true;
                }
                return false;
            case 4:
                if (p0 % size != 0)
                {
                    Swap(p0, p0 - 1);
                    p0 -= 1;
                    if (check_clear()) gameClear();
                    return true;
                }
                return false;
            default:
                return false;
        }
    }

    //各パネルの配置
    private int place_panel(int n)
    {
        // Linear search for the cell holding n; returns -1 when absent.
        for (int i = 0; i < panels.Length; i++) {
            if(n == panels[i]) {
                return i;
            }
        }
        return -1;
    }

    public void start_result()
    {
        // Hides the running time and slides the board up by 150 before the result window opens.
        Main_score.SetActive(false);
        if (GameControll.minigame_isYarikomi)
        {
            StartCoroutine(move_board(150));
        }
        else
        {
            StartCoroutine(move_board(150));
        }
    }

    //盤面の移動と透明度
    private IEnumerator move_board(float f)
    {
        // Eight steps of f/8 per frame. With f = 150, speed = 18.75 and alpha after each step is 1
        // - f/150: 0.125, 0.25 ... 0.875. The eighth step lands in the else branch and sets alpha
        // to 1.
        speed = f / 8;
        while (f > 0)
        {
            if (f > speed)
            {
                Main_board.transform.localPosition += Vector3.up * speed;
                f -= speed;
                panels_parent.GetComponent<Image>().color = new Color(1, 1, 1, 1 - f / (speed * 8));
            }
            else
            {
                Main_board.transform.localPosition += Vector3.up * f;
                f = 0;
                panels_parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            yield return null;
        }
        // Runs once the board has finished moving.
        show_result();
    }

    //リザルトスコアのテキスト、新記録表示、リザルト画面表示
    private void show_result()
    {
        result_window.SetActive(true);
        result_score_obj.SetActive(true);

        if (GameControll.minigame_isYarikomi) //ステージ選択時
        {
            // Score is whole milliseconds, floored: 12.3456 s becomes 12345.
            result_score = Mathf.FloorToInt(game_time * 1000);
            if (GameControll.is_login)
            {
                // Sent to the leaderboard whenever the player is logged in, whether or not it
                // beats the saved best.
                LeaderBoard_script.sendScore(result_score, 1, selecting_stage);
            }
            // A saved 0 means no record yet; otherwise only a strictly lower time is a new record.
            // The index is the stage number minus 1.
            if (GameControll.mGame1_highScore[stages_num[selecting_stage - 1] - 1] == 0 || result_score < GameControll.mGame1_highScore[stages_num[selecting_stage - 1] - 1])  //0はデフォルト
            {
                GameControll.mGame1_highScore[stages_num[selecting_stage - 1] - 1] = result_score;
                new_record_obj.SetActive(true);
                // cnt_jump 0 makes the time hop until result_score_obj is deactivated.
                StartCoroutine(jumping_result_window(result_score_obj, 0, 50, 10));
                // Saves only when the record changed.
                GameControll.Data_Save();
            }
            result_score_text.text = timer_to_text(result_score);
        }
        else
        {
            result_score_text.text = "クリア！";
        }
    }

    //更新後にtimerをテキスト変換
    private void LateUpdate()
    {
        // The clock pauses while the dialog is open and stops once timer_stop clears is_start.
        if (!Dialog_window.activeSelf && is_start)
        {
            game_time += Time.deltaTime;
            timer_text.text = timer_to_text(Mathf.FloorToInt(game_time * 1000));
        }
    }

    //timerをテキストに変換 00:00:00
    public string timer_to_text(int time)  // 1 / 1000
    {
        // Values of 0 or below show dashes, which is how a stage with no record (0) is displayed.
        if (time <= 0) return "--:--:--";

        int h = 0, m = 0, s = 0;
        // c starts as hundredths of a second and becomes the remainder after whole seconds are
        // taken. Example: 75430 ms gives c = 7543, then s = 75 and c = 43, then m = 1 and s = 15,
        // shown as "01:15:43".
        int c = time / 10;

        // Below one second (c < 100), m and s stay 0 and c is shown directly: 950 ms gives
        // "00:00:95".
        if (c >= 100)
        {
            s = c / 100;
            c = c % 100;
            if (s >= 60)
            {
                m = s / 60;
                s = s % 60;
                if (m >= 60)
                {
                    h = m / 60;
                    m = m % 60;
                }
            }
        }
        // Hours appear only from one hour up, unpadded, as a fourth field.
        if (h > 0) return h + ":" + m.ToString("D2") + ":" + s.ToString("D2") + ":" + c.ToString("D2");
        else return m.ToString("D2") + ":" + s.ToString("D2") + ":" + c.ToString("D2");
    }

    //timerスタート
    public void timer_start()
    {
        game_time = 0;
        is_start = true;
    }

    //timerストップ
    public float timer_stop()
    {
        is_start = false;
        return game_time;
    }

    //ハイスコア選択したステージ対応分を変更
    private void Update_HiScore_text()
    {
        if (GameControll.minigame_isYarikomi) //ステージ選択時
        {
            // Runs every frame from Update in stage-select mode, following selecting_stage as the
            // pages scroll.
            HiScore_text.text = timer_to_text(GameControll.mGame1_highScore[stages_num[selecting_stage - 1] - 1]);
        }
    }

    //ゆらゆら　リザルトのタイム表示, 表示物、回数、高さ、変移間隔のフレーム
    IEnumerator jumping_result_window(GameObject obj, int cnt_jump = 0, float height = 50, float frame = 10)
    {
        // y is the current offset above the start. Each frame moves result_score_obj by the change
        // in y, so the final line can undo the whole offset.
        float t = 0f;
        float y = 0;
        while (obj.activeInHierarchy)  //破壊でループから外す
        {
            t += 1;
            float time = t / frame;
            // Parabola height*time*(2-time): with frame = 10 and height = 50, it peaks at 50 on
            // frame 10 and returns to exactly 0 on frame 20, which ends one hop.
            float new_y = time * (2 - time) * height;
            result_score_obj.transform.localPosition += Vector3.up * (new_y - y);
            y = new_y;
            if (y == 0)
            {
                // cnt_jump counts hops left: 1 stops after this hop, larger values count down, and
                // 0 repeats while obj stays active.
                if (cnt_jump > 0)
                {
                    if (cnt_jump == 1)  //０はループ
                    {
                        break;
                    }
                    cnt_jump--;
                }
                t = 0;  //一定間隔でループ
            }
            yield return null;
        }
        result_score_obj.transform.localPosition += Vector3.up * (-y); //リセット
    }

    //マウス,タッチ入力時メソッド n番目のパネル
    private void flick()
    {
        // Touch takes priority; mouse input is read only when no finger is down. Both paths apply
        // the same rules to the tile held in touch_panel_num_Pdown.
        if (Input.touchCount > 0)
        {
            // タッチ情報を取得
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                //タッチしたとき
                case TouchPhase.Began:
                    touch_start = touch.position;
                    break;
                //ドラッグ中
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    touch_end = touch.position;
                    Vector2 flickVector = touch_end - touch_start;

                    //pushしたパネル情報とフリックが一定量を超えたら、method実行
                    if (touch_panel_num_Pdown != 0 && !panel_moving && flickVector.magnitude > flick_magnitude_panel)
                    {
                        // Once the drag passes flick_magnitude_panel, the dominant axis picks one
                        // neighbor of the blank. A rightward drag moves the tile left of the blank
                        // and a leftward drag the tile on its right. An upward drag (screen y
                        // grows upward) moves the tile below the blank and a downward drag the
                        // tile above. Only the held tile moves.
                        if (Mathf.Abs(flickVector.x) > Mathf.Abs(flickVector.y))
                        {
                            if (flickVector.x > 0) //左
                            {
                                if (p0 % size != 0 && panels[p0 - 1] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                            }
                            else  //右
                            {
                                if (p0 % size != size - 1 && panels[p0 + 1] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                            }
                        }
                        else
                        {
                            if (flickVector.y > 0) //上
                            {
                                if (p0 / size != size - 1 && panels[p0 + size] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                            }
                            else   //下
                            {
                                if (p0 / size != 0 && panels[p0 - size] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                            }
                        }
                        // The hold is released after any qualifying flick, moved or not, so one
                        // drag moves at most one tile and the release that follows does nothing.
                        touch_panel_num_free();
                    }
                    break;
                //終了したとき
                case TouchPhase.Ended:
                    // A release without a long enough flick acts as a tap: the held tile moves if
                    // it borders the blank on any side. Each check re-tests touch_panel_num_Pdown,
                    // which the first successful move clears, so the changed p0 cannot trigger a
                    // second move.
                    if (touch_panel_num_Pdown != 0 && !panel_moving)
                    {
                        if (touch_panel_num_Pdown != 0 && p0 % size != 0 && panels[p0 - 1] == touch_panel_num_Pdown)//左
                        { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                        if (touch_panel_num_Pdown != 0 && p0 % size != size - 1 && panels[p0 + 1] == touch_panel_num_Pdown) //右
                        { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                        if (touch_panel_num_Pdown != 0 && p0 / size != size - 1 && panels[p0 + size] == touch_panel_num_Pdown)  //上
                        { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                        if (touch_panel_num_Pdown != 0 && p0 / size != 0 && panels[p0 - size] == touch_panel_num_Pdown)  //下
                        { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                    }
                    break;
                default:
                    // Any other phase (Canceled) drops the hold.
                    touch_panel_num_free();
                    break;
            }
        }
        // PCのマウス入力
        else
        {
            // 左クリック
            if (Input.GetMouseButtonDown(0))
            {
                //Input.mousePosition はカーソルの位置( 左下(0, 0), 右上(Screen.width, Screen.height) )
                touch_start = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            else if (Input.GetMouseButton(0))
            {
                // Same flick rules as the touch path.
                touch_end = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                Vector2 flickVector = touch_end - touch_start;

                //pushしたパネル情報とフリックが一定量を超えたら、method実行
                if (touch_panel_num_Pdown != 0 && !panel_moving && flickVector.magnitude > flick_magnitude_panel)
                {
                    if (Mathf.Abs(flickVector.x) > Mathf.Abs(flickVector.y))
                    {
                        if (flickVector.x > 0) //左
                        {
                            if (p0 % size != 0 && panels[p0 - 1] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                        }
                        else  //右
                        {
                            if (p0 % size != size - 1 && panels[p0 + 1] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                        }
                    }
                    else
                    {
                        if (flickVector.y > 0) //上
                        {
                            if (p0 / size != size - 1 && panels[p0 + size] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                        }
                        else   //下
                        {
                            if (p0 / size != 0 && panels[p0 - size] == touch_panel_num_Pdown) panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel();
                        }
                    }
                    touch_panel_num_free();
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Same tap rules as TouchPhase.Ended.
                if (touch_panel_num_Pdown != 0 && !panel_moving)
                {
                    if (touch_panel_num_Pdown != 0 && p0 % size != 0 && panels[p0 - 1] == touch_panel_num_Pdown)//左
                    { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                    if (touch_panel_num_Pdown != 0 && p0 % size != size - 1 && panels[p0 + 1] == touch_panel_num_Pdown) //右
                    { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                    if (touch_panel_num_Pdown != 0 && p0 / size != size - 1 && panels[p0 + size] == touch_panel_num_Pdown)  //上
                    { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                    if (touch_panel_num_Pdown != 0 && p0 / size != 0 && panels[p0 - size] == touch_panel_num_Pdown)  //下
                    { panel_objs[touch_panel_num_Pdown].GetComponent<minigame_1_panel>().push_this_panel(); touch_panel_num_free(); }
                }
            }
            else
            {
                // A frame with no button activity drops the hold.
                touch_panel_num_free();
            }
        }
    }

    private void touch_panel_num_free()
    {
        touch_panel_num_Pdown = 0;  //押しっぱなしのパネル参照を外す
    }

    //ステージ数(page)が2以上　ドラッグレイク状態か　yとステージ数が一致しなければ、向きか一定角度以上ならページ変更メソッド呼び出し
    private void PageUpdate()
    {
        // Needs at least two pages, since goal divides by stages_num.Length - 1, and stays idle
        // during a drag.
        if (stages_num.Length > 1 && !StagesDragging)
        {
            // goal is the selected page as a 0..1 scroll position: with 5 stages, stage 3 gives
            // 2/4 = 0.5.
            float goal = (float)(selecting_stage - 1) / (stages_num.Length - 1);
            if (Stages_ScrollRect.horizontalNormalizedPosition != goal)
            {
                // Eases 25% of the remaining gap each frame and snaps once the gap is at most
                // 0.0875 / (pages - 1), which is 0.021875 with 5 stages.
                if (Mathf.Abs(goal - Stages_ScrollRect.horizontalNormalizedPosition) > Scroll_speed * 0.35f / (stages_num.Length - 1))
                {
                    Stages_ScrollRect.horizontalNormalizedPosition += (goal - Stages_ScrollRect.horizontalNormalizedPosition) * Scroll_speed;
                }
                else
                {
                    Stages_ScrollRect.horizontalNormalizedPosition = goal;
                }
            }
        }
    }

    //selecting_stageを番号に合わせる
    void ToStage(int num)
    {
        selecting_stage = num;
        // Jumps straight to the page; with one page the position is 0, since the formula would
        // divide by zero.
        if (stages_num.Length > 1)
        {
            Stages_ScrollRect.horizontalNormalizedPosition = (float)(num - 1) / (stages_num.Length - 1);
        }
        else
        {
            Stages_ScrollRect.horizontalNormalizedPosition = 0;
        }
    }

    //ステージボタンでのステージ選択
    public void ButtonSelectingStage(int num)
    {
        // Only records the choice; PageUpdate then scrolls to it.
        selecting_stage = num;
    }

    private void PushedButtonChange(int page_num)
    {
        // Out-of-range page numbers leave the indicator where it is.
        if (0 <= page_num && page_num < PageButtons.Length)
        {
            PushedButton.transform.localPosition = PageButtons[page_num].transform.localPosition;
        }
    }

    private void PushedButtonUpdate()
    {
        if (Select_window.activeSelf)
        {
            // Marks the page nearest the current scroll position, so the indicator follows a drag
            // in progress.
            PushedButtonChange(Mathf.RoundToInt(Stages_ScrollRect.horizontalNormalizedPosition * (stages_num.Length - 1)));
        }
    }

    //イベントシステムによりobjectのメソッドを適用
    public void StagePointerBeginDrag()
    {
        StagesClick = true;
        StagesDragging = true;
        DragStart = Time.time;
    }

    //イベントシステムにより、objectのメソッドを適用
    public void StagePointerEndDrag()
    {
        if (StagesDragging)
        {
            StagesDragging = false;
            // curPage is the scroll position in 0-based page units; curPage - selecting_stage + 1
            // is how far the drag moved from the selected page.
            float curPage = Mathf.Clamp01(Stages_ScrollRect.horizontalNormalizedPosition) * (stages_num.Length - 1);
            // More than 0.2 page away selects a new page, rounding with a 0.3 bias in the drag's
            // direction. Example: on stage 2 (page 1), releasing at 1.25 gives round(1.55) = 2, so
            // stage 3; releasing at 0.7 gives round(0.4) = 0, so stage 1.
            if (Mathf.Abs(curPage - selecting_stage + 1) > 0.2f)
            {
                if (curPage - selecting_stage + 1 > 0)
                {
                    selecting_stage = Mathf.RoundToInt(curPage + 0.3f) + 1;
                }
                else
                {
                    selecting_stage = Mathf.RoundToInt(curPage - 0.3f) + 1;
                }
            }
            else if (StagesClick && Time.time - DragStart < 0.25f)
            {
                // A near-still release within 0.25 s of the drag start, with the pointer still
                // inside, counts as a tap on the stage and starts it.
                push_Start();
            }
        }
    }

    //イベントシステムによりobjectのメソッドが適用
    public void StagePointerExit()
    {
        // Leaving the stage area rules out the tap in StagePointerEndDrag.
        if (StagesClick)
        {
            StagesClick = false;
        }
    }

    //ステージの番号を入れ込む
    private void set_Stages()
    {
        stages_num = new int[Stages.Length];
        for (int i = 0; i < stages_num.Length; i++)
        {
            stages_num[i] = i + 1;
            // Locked stages only get notOpenImage here; push_Start checks the same
            // GameControll.isOpen_minigame1 flag before starting.
            if (!GameControll.isOpen_minigame1[i])
            {
                Stages[i].GetComponent<Image>().sprite = notOpenImage;
            }
        }
    }

    //---------------------debug用-------------------------------
    private void set_default_debug()
    {
        clear_button_obj.SetActive(false);
    }

    //クリアボタン
    public void clear_button()
    {
    }
}
