/*
 * Runs a timed left/right quiz minigame as a string-keyed state machine that Update advances once
 * per frame. A round goes setQuiz, select, judge, judgeAnime, setEnd, and setEnd either loops back
 * to setQuiz or finishes in end. The countDown and judgeAnime states idle until nowState is
 * assigned from outside Update. TapLegs flips the two leg flags, and judge compares them against
 * the quiz flags set in setQuiz. The button handlers branch on GameControll.minigame_isYarikomi:
 * in that mode they go through SPControll_mini and the start scene, otherwise they record success
 * in GameControll and leave through the loading scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using LitJson;

public class minigame_2_main : MonoBehaviour
{
    /// <summary>
    /// Drives the switch in Update; any value the switch does not know only logs "no status" on
    /// every frame.
    /// </summary>
    public string nowState = "start";

    public GameObject touchLeft;
    public GameObject touchRight;
    public GameObject leftObj;
    public GameObject rightObj;

    public Text textBoxQuiz;
    public Image imageQuiz;
    public Sprite sprite_quiz1;
    public Sprite sprite_quiz2;

    public Text textBoxCount;
    /// <summary>
    /// Counts correct answers in the current run; it is also checked against the 15-answer
    /// threshold for success and is the score that gets saved and sent.
    /// </summary>
    int intCount;

    public Text textBoxEndScore;

    public GameObject timeBar;
    /// <summary>
    /// Seconds for the time bar to drain from scale 1 to 0 during select.
    /// </summary>
    float timeLimit = 1.25f;
    public GameObject cdObj;

    //判定文字
    public GameObject judgeObj_correct;
    public GameObject judgeObj_wrong;
    Animator judgeAnim;
    /// <summary>
    /// Current leg toggles set by TapLegs; judge compares them with nowQuizLeft and nowQuizRight.
    /// </summary>
    bool LegLeft = false;
    bool LegRight = false;
    /// <summary>
    /// Target leg states chosen in setQuiz.
    /// </summary>
    bool nowQuizLeft = false;
    bool nowQuizRight = false;
    /// <summary>
    /// Set by judge; setEnd reads it to choose between ending the run and showing another quiz.
    /// </summary>
    bool gameEnd = false;


    public GameObject UiGroup_start;
    public GameObject UiGroup_game;
    public GameObject UiGroup_end;

    //libやり込み&SP
    //--start--
    [SerializeField]
    SPControll_mini SPControll_mini;

    [SerializeField]
    LeaderBoard LeaderBoard_script;

    [SerializeField]
    Text HiscoreText;

    public GameObject YarikomiHiscore_start;
    public GameObject YarikomiBack;
    [SerializeField]
    GameObject SP_obj;

    [SerializeField]
    GameObject Dialog_window;
    [SerializeField]
    Text Dialog_text;
    //--end--

    void Start()
    {
        Update_Hiscore();
    }

    void Update_Hiscore()
    {
        HiscoreText.text = GameControll.mGame2_highScore.ToString();
    }

    void Update()
    {
        switch (nowState)
        {
            // Runs on every frame while the start screen is shown, so the counters, quiz display,
            // time bar and leg flags are held reset until gameStart changes the state.
            case "start":

                //やりこみ
                //--start--
                YarikomiHiscore_start.SetActive(GameControll.minigame_isYarikomi);
                YarikomiBack.SetActive(GameControll.minigame_isYarikomi);
                SP_obj.SetActive(GameControll.minigame_isYarikomi);
                //--end--

                textBoxCount.text = " ";
                intCount = 0;

                textBoxQuiz.text = " ";
                // Alpha 0 hides the quiz image but keeps its colour; setQuiz restores alpha 1.
                imageQuiz.color = new Color(imageQuiz.color.r, imageQuiz.color.g, imageQuiz.color.b, 0);

                timeBar.transform.localScale = new Vector3(1, timeBar.transform.localScale.y, timeBar.transform.localScale.z);

                LegLeft = false;
                LegRight = false;

                nowQuizLeft = false;
                nowQuizRight = false;

                leftObj.SetActive(false);
                rightObj.SetActive(false);

                gameEnd = false;

                Update_Hiscore();

                //やりこみ
                //--start--
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape is handled here only when push_escape returns false; an open dialog
                    // is then closed first, and otherwise PressBack runs.
                    if (!SPControll_mini.push_escape())
                    {
                        if (Dialog_window.activeSelf)
                        {
                            close_Dialog();
                        }
                        else
                        {
                            PressBack();
                        }
                    }
                }
                //--end--

                break;


            case "startCountDown":

                // The position given to Instantiate is overwritten by localPosition right after;
                // with no parent the two are the same space. The state moves on at once, so only
                // one countdown object is made.
                GameObject cdObj2 = Instantiate(cdObj, new Vector3(0, 17, 0), Quaternion.identity);
                cdObj2.transform.localPosition = new Vector3(0, -2.4f, -80);

                nowState = "countDown";

                break;


            // Update does nothing here; the state stays put until nowState is assigned elsewhere.
            case "countDown":

                break;

            case "setQuiz":

                // The touch colliders are on only from here until judge, so leg taps are taken
                // while the bar runs.
                touchLeft.GetComponent<BoxCollider2D>().enabled = true;
                touchRight.GetComponent<BoxCollider2D>().enabled = true;

                textBoxCount.text = (intCount + 1).ToString();

                // Range with int arguments excludes the upper bound, so randomNum is 0 to 3 and
                // randomText is 0 or 1.
                int randomNum = UnityEngine.Random.Range(0, 4);
                int randomText = UnityEngine.Random.Range(0, 2);

                imageQuiz.color = new Color(imageQuiz.color.r, imageQuiz.color.g, imageQuiz.color.b, 1);

                // Cases 0 and 1 use sprite_quiz1 and set nowQuizLeft, while cases 2 and 3 use
                // sprite_quiz2 and set nowQuizRight. Cases 0 and 2 set the flag true, cases 1 and
                // 3 set it false, and each case picks one of two phrasings at random.
                switch (randomNum)
                {
                    case 0:
                        nowQuizLeft = true;
                        imageQuiz.sprite = sprite_quiz1;
                        if (randomText == 0)
                        {
                            textBoxQuiz.text = "あげる";
                        }
                        else
                        {
                            textBoxQuiz.text = "さげない";
                        }
                        break;

                    case 1:
                        nowQuizLeft = false;
                        imageQuiz.sprite = sprite_quiz1;
                        if (randomText == 0)
                        {
                            textBoxQuiz.text = "さげる";
                        }
                        else
                        {
                            textBoxQuiz.text = "あげない";
                        }
                        break;

                    case 2:
                        nowQuizRight = true;
                        imageQuiz.sprite = sprite_quiz2;
                        if (randomText == 0)
                        {
                            textBoxQuiz.text = "あげる";
                        }
                        else
                        {
                            textBoxQuiz.text = "さげない";
                        }
                        break;

                    case 3:
                        nowQuizRight = false;
                        imageQuiz.sprite = sprite_quiz2;
                        if (randomText == 0)
                        {
                            textBoxQuiz.text = "さげる";
                        }
                        else
                        {
                            textBoxQuiz.text = "あげない";
                        }
                        break;

                    default:
                        Debug.Log("setQuiz>rondom error");
                        break;
                }

                nowState = "select";

                break;


            case "select":

                //TimeBar
                float timeBarNum = timeBar.transform.localScale.x - (1 / timeLimit * Time.deltaTime);
                // Judging happens only when the bar runs out, not on a tap, so the answer is
                // whatever the leg flags hold at that moment; clamping to 0 keeps the scale from
                // going negative.
                if (timeBarNum < 0)
                {
                    timeBarNum = 0;

                    nowState = "judge";
                }
                timeBar.transform.localScale = new Vector3(timeBarNum, timeBar.transform.localScale.y, timeBar.transform.localScale.z);

                break;

            case "judge":

                touchLeft.GetComponent<BoxCollider2D>().enabled = false;
                touchRight.GetComponent<BoxCollider2D>().enabled = false;

                // The answer is correct only when both legs match. For example, case 0 sets
                // nowQuizLeft true, so LegLeft must be true and LegRight must equal nowQuizRight.
                if (nowQuizLeft == LegLeft && nowQuizRight == LegRight)
                {
                    intCount++;

                    SoundControll.PlaySE_byName("se002");

                    GameObject judgeObj_correct2 = Instantiate(judgeObj_correct, new Vector3(0, 17, -80), Quaternion.identity);
                    judgeObj_correct2.transform.localPosition = new Vector3(0, 4, -80);

                    // Outside yarikomi mode the run ends after 15 correct answers; in yarikomi
                    // mode only a wrong answer ends it.
                    if (!GameControll.minigame_isYarikomi && intCount >= 15)
                    {
                        gameEnd = true;
                    }
                }
                else
                {
                    SoundControll.PlaySE_byName("se003");

                    GameObject judgeObj_wrong2 = Instantiate(judgeObj_wrong, new Vector3(0, 17, -80), Quaternion.identity);
                    judgeObj_wrong2.transform.localPosition = new Vector3(0, 4, -80);

                    gameEnd = true;
                }

                nowState = "judgeAnime";

                break;


            // Idles like countDown until nowState is set from elsewhere.
            case "judgeAnime":

                break;

            case "setEnd":

                if (gameEnd)
                {
                    textBoxEndScore.text = intCount.ToString();

                    // The high score only ever rises, but Data_Save is called at every run end
                    // regardless.
                    if (intCount > GameControll.mGame2_highScore)
                    {
                        GameControll.mGame2_highScore = intCount;
                    }
                    GameControll.Data_Save();

                    // Scores are submitted only when the player is logged in and in yarikomi mode.
                    if (GameControll.is_login && GameControll.minigame_isYarikomi)
                    { 
                        LeaderBoard_script.sendScore(intCount, 2, 1);
                    }

                    UiGroup_end.SetActive(true);
                    UiGroup_game.SetActive(false);

                    nowState = "end";
                }
                else
                {
                    // Refills the bar before the next quiz, since select drains it from its
                    // current scale.
                    timeBar.transform.localScale = new Vector3(1, timeBar.transform.localScale.y, timeBar.transform.localScale.z);
                    nowState = "setQuiz";
                }
                
                break;


            case "end":

                break;

            default:
                Debug.Log("no status");
                break;
        }
    }

    /// <summary>
    /// Each call flips one leg flag and shows or hides its object to match, so two taps on the same
    /// side cancel out. Any name other than left or right only logs.
    /// </summary>
    public void TapLegs(string tmpName)
    {
        switch (tmpName)
        {
            case "left":
                if (LegLeft)
                {
                    LegLeft = false;
                    leftObj.SetActive(false);
                }
                else
                {
                    LegLeft = true;
                    leftObj.SetActive(true);
                }
                break;
            case "right":
                if (LegRight)
                {
                    LegRight = false;
                    rightObj.SetActive(false);
                }
                else
                {
                    LegRight = true;
                    rightObj.SetActive(true);
                }
                break;
            default:
                Debug.Log(tmpName + "：leftかrightを渡す必要が");
                break;
        }
    }

    /// <summary>
    /// Disabling the canvas GraphicRaycaster stops UI clicks during the fade; loadTargetName is set
    /// before the fade to the loading scene starts.
    /// </summary>
    void return_game()
    {
        GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;

        GameControll.loadTargetName = "testEscape";
        FadeManager.Instance.LoadLevel("loading", 1.0f);
    }

    /// <summary>
    /// In yarikomi mode the game is not started here; useSP is called with ApkConfig.useSP_mini
    /// instead of gameStart.
    /// </summary>
    public void PressStart()
    {
        //やりこみ
        //--start--
        if (GameControll.minigame_isYarikomi)
        {
            SPControll_mini.useSP(ApkConfig.useSP_mini);
        }
        else
        {
            gameStart();
        }
        //--end--
    }


    /// <summary>
    /// Leaves the start state; the start case of Update stops resetting the round once nowState
    /// changes.
    /// </summary>
    public void gameStart()
    {
        nowState = "startCountDown";
        UiGroup_game.SetActive(true);
        UiGroup_start.SetActive(false);
    }


    public void PressRetry()
    {
        //やりこみ
        //--start--
        if (GameControll.minigame_isYarikomi)
        {
            // In yarikomi mode, retry returns to the start screen, where Update resets the round
            // state.
            nowState = "start";
            UiGroup_start.SetActive(true);
            UiGroup_end.SetActive(false);
        }
        else
        {
            GameControll.fromMinigame = true;

            // Success means at least 15 correct answers, the same count at which judge ends a run
            // outside yarikomi mode.
            if (intCount >= 15)
            {
                GameControll.minigame_isSuccess = true;
            }
            else
            {
                GameControll.minigame_isSuccess = false;
            }

            return_game();
        }
        //--end--
    }

    public void PressBack()
    {
        //やりこみ
        //--start--
        if (GameControll.minigame_isYarikomi)
        {
            GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;
            FadeManager.Instance.LoadLevel("start", 0.5f);
        }
        else
        {
            // The success flags are written before the dialog opens, not after the player answers
            // it.
            GameControll.fromMinigame = true;

            if (intCount >= 15)
            {
                GameControll.minigame_isSuccess = true;
            }
            else
            {
                GameControll.minigame_isSuccess = false;
            }

            open_Dialog("あきらめてミニゲームを\n終了しますか？");
        }
        //--end--
    }


    //--start--
    public void open_Dialog(string text)
    {
        // Only sets the text and shows the window; the start state's Escape handling calls
        // close_Dialog when the window is active.
        Dialog_text.text = text;
        Dialog_window.SetActive(true);
    }

    public void close_Dialog()
    {
        Dialog_window.SetActive(false);
    }
    //--end--
}
