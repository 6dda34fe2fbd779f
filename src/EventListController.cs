/*
 * Builds the recollection list. EventList groups entries by chapter, each a title and a text, and
 * the entries' flattened order indexes GameControll.list_isOpen. OnEnable calls ListReset, which
 * destroys the old buttons and creates one button per entry under its chapter's container. Locked
 * entries show "？？？" and get no click handler. The list is then scrolled to the top and every
 * container is shown. Clicking an open entry fills the detail panel, substituting flagString
 * values into the placeholders of the SNS entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventListController : MonoBehaviour {

    //---------------------------
    // 回想リストを作成する処理
    //---------------------------

    [SerializeField] private GameObject Scrollrect_obj;
    [SerializeField] private GameObject[] Chapter_objs;
    [SerializeField] private GameObject Events_obj;
    [SerializeField] private GameObject[] ChN_Events_obj;
    [SerializeField] private Text otherside_objs_Text;
    [SerializeField] private GameObject Event_button;
    
    // 先に必要サイズのリストを作っておいて、必要な分だけ表示する方式

    public void reset_Eventlist () {
        // Must run in this order: delete first, then rebuild.
        delete_Eventlist();
        set_Eventlist();
    }
    
    private void delete_Eventlist () {
        foreach(GameObject s in ChN_Events_obj){
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // new buttons are added in the same frame.
            foreach(Transform n in s.transform){
                GameObject.Destroy(n.gameObject);
            }
        }
        
        // Starts at 1, so the first chapter header stays active. The other headers are shown again
        // only when an entry is added to them.
        for(int i=1;i<Chapter_objs.Length;i++){
            Chapter_objs[i].SetActive(false);
        }
    }
    
    private void set_Eventlist () {
        // Total number of entries across all chapters; 40 with the current data.
        int Length=0;
        for(int i=0;i<EventList.Length;i++){
            Length+=EventList[i].Length;
        }

        for(int k=0;k<Length;k++){
            add_EventList(k);
        }
        
        set_othersideText();
    }
    
    /// <summary>
    /// Converts a zero-based flat index into a chapter and event. For example, 10 skips chapter 0
    /// (2 entries, leaving 8) and chapter 1 (7 entries, leaving 1), giving chapter 2, event 1. The
    /// flag index sum+list_n equals the original 10. Indices at or beyond the total add nothing.
    /// </summary>
    private void add_EventList (int list_n) {
        if(list_n>=0){
            int sum=0;
            for(int i=0;i<EventList.Length;i++){
                if(list_n<EventList[i].Length){
                    add_EventList(i,list_n,GameControll.list_isOpen[sum+list_n]);
                    break;
                }else{
                    list_n-=EventList[i].Length;
                    sum+=EventList[i].Length;
                }
            }            
        }
    }
    
    private void add_EventList (int ch_n,int ev_n,bool is_Open) {
        if(!Chapter_objs[ch_n].activeSelf){
            Chapter_objs[ch_n].SetActive(true);
        }
        
        // Clones the Event_button template. localScale is reset after SetParent because keeping
        // the world scale under the new parent can change the local scale.
        GameObject choice = Instantiate(Event_button);
        choice.transform.SetParent(ChN_Events_obj[ch_n].transform);
        choice.transform.localScale=new Vector3(1f,1f,1f);
        choice.SetActive(true);
        
        if(is_Open){
            // The lambda captures this call's ch_n and ev_n, so each button opens its own entry.
            choice.GetComponent<Button>().onClick.AddListener(()=>{Open_Event(ch_n,ev_n);});
            choice.transform.GetComponentInChildren<Text>().text=EventList[ch_n][ev_n][0];
        }else{
            choice.transform.GetComponentInChildren<Text>().text="？？？";
        }
    }

    private void set_othersideText () {
        // Switches the Otherside label text according to GameControll.isOpen_otherside; it is not
        // part of EventList.
        if(GameControll.isOpen_otherside){
            otherside_objs_Text.text="Otherside";
        }else{
            otherside_objs_Text.text="？？？";
        }        
    }

    //---------------------------
    // UI管理
    //---------------------------

    public void Button_ToggleObject(GameObject obj) {
        // Flips activeSelf on any object passed in from a button's OnClick.
        if(obj.activeSelf){
            obj.SetActive(false);
        }else{
            obj.SetActive(true);
        }
    }
    
    public void ListReset () {
        reset_Eventlist();
        // For verticalNormalizedPosition, 1 is the top of the scroll area.
        Scrollrect_obj.GetComponent<ScrollRect>().verticalNormalizedPosition=1;
        
        // Re-expands every chapter container a toggle may have collapsed.
        foreach(GameObject s in ChN_Events_obj){
            if(!s.activeSelf){
                s.SetActive(true);
            }
        }
    }

    //---------------------------
    // イベントリスト情報
    //---------------------------
    
    // 回想の並びは、ゲーム進行順で
    private string[][][] EventList = new string[][][]{
        // Chapter0.5
        new string[][]{
            new string[]{"謎の指示","スピーカーから流れた謎の音声。\n２人で謎を解け？\u3000さもないと、\n一生ここから出られない？\nなんだよソレ！"},
            new string[]{"桃野の意見","オレ達は監視カメラで見張られて\nいるらしいので、逆らえば\n何をされるかわからない。\nくそっ、従うしかないのか。"}
        },
        // Chapter1
        new string[][]{
            new string[]{"桃野の誕生日","桃野の誕生日は６月１９日。\n覚えておけば好感度が上がった\nだろうか。\n……そんなマメな男でなくて\n悪かったな。"},
            new string[]{"足枷の解除","桃野の足枷のナンバーロックは\n【９１６】で解除できた。\nこれで桃野は自由に動ける。"},
            new string[]{"ＳＮＳの事・１","[TWI02]のＳＮＳは匿名で、\nプロフィールは[TWI01]に設定している。"},
            new string[]{"memory00","オレ達は犯人の偽装メールで\n別々に公園に呼び出されて\n襲われたらしい。\n何でオレ達がこんな目に？"},
            new string[]{"memory01","高校の入学式の日、\n俺と桃野、拓真、宮本は初めて\n４人で顔を合わせた。\n……楽しかったな、あの頃は。"},
            new string[]{"memory02","……中２の時、桃野に恥ずかしい\n所を見られたショックで、\n俺は高校の途中まで\n兄貴の真似をする事になった。\n黒歴史だ。"},
            new string[]{"memory03","高１の桃野の誕生日、オレは\nスマホを学校に忘れて\n桃野に家まで届けてもらっていた。\n情けない。"}
        },
        // Chapter2
        new string[][]{
            new string[]{"ＲＰＧ的戦術","コマンドＲＰＧの戦術談義。\n高校の頃のオレと桃野の間の会話は\nいつもこんなだったな……。"},
            new string[]{"自宅の部屋番号","オレの下宿は４０７号室。\n桃野の家は５０２号室。\nオレの身長は１７５ｃｍ、\n桃野は１５０ｃｍ。\n個人情報漏れ過ぎだろ。"},
            new string[]{"ＳＮＳの事・２","ゲームの話をＳＮＳでしたか？\n[TWI03]。"},
            new string[]{"ボックスのつまみ","勇者はスキル、魔法使いは道具、\n戦士は攻撃、僧侶は防御。\nオレとしてはもっと\nガンガン攻める戦術の方が好きだ。"},
            new string[]{"両足の落書き","左右の足に書かれた落書きは、\nくっつけると『イスの下』と\n読む事ができた。\n……なんだそれ。犯人、器用だな。"},
            new string[]{"memory04","高２の春先、拓真と宮本が\n付き合いだした。\nそして桃野のゲーム好きが発覚して\n意気投合した。楽しかったな。"},
            new string[]{"memory05","高２の夏休み、\nオレは宮本と桃野から別々に\n誕生日プレゼントを貰った。\n今思えば贅沢な話だったな。"}
        },
        // Chapter3
        new string[][]{
            new string[]{"ベーコンバーガー","ベーコンバーガー単品、３７０円。\nバイトで染みついた知識だ。\nちなみにポテトセットで\nプラス４２０円。"},
            new string[]{"チーズバーガー","チーズバーガー単品、３００円。\nバイトで染みついた知識だ。\n持ち帰ってレタスを追加して食うと\n旨いぞ。"},
            new string[]{"目玉焼きバーガー","目玉焼きバーガー単品、４００円。\nバイトで染みついた知識だ。\nオレは目玉焼きテリヤキバーガーの\n方が好きだ。"},
            new string[]{"レタスバーガー","レタスバーガー単品、３５０円。\nバイトで染みついた知識だ。\nレタス大盛りで女性に大人気……\nとうたわれている。"},
            new string[]{"ＳＮＳの事・３","バイトの話をＳＮＳでしたか？\n[TWI04]。"},
            new string[]{"左手のロック解除","左手のロックは\n【７５０】で解除できた。\nこれでかなり楽になる。\nアザになったらどうしてくれよう。"},
            new string[]{"右手のロック解除","右手のロックは\n【６７０】で解除できた。\nこれでかなり楽になる。\n……肩も凝ったな。風呂入りたい。"},
            new string[]{"memory06","高２の終わり頃、\n１度だけ桃野とデートした。\n……デートだよな？\nいやデートだって、あれは。"},
            new string[]{"memory07","高３の文化祭、\n拓真と宮本が別れた。\n宮本はこの時から何かに追い詰め\nられているように見えた……。"},
            new string[]{"memory08","高３の年末、オレは電話で\n桃野を傷つけてしまった。\n……あの時の事は\nまだ許してもらえていない。"}
        },
        // Chapter5
        new string[][]{
            new string[]{"スマホの機種","オレの今のスマホは【エクサス６】\n桃野のは【ゼッタリア２３】。\n桃野は高校の頃と同じ機種を\n今でも使っている。"},
            new string[]{"ＳＮＳの事・４","スマホ機種名をＳＮＳに書いたか？\n[TWI05]。"},
            new string[]{"天井の数字入力","天井の数式には、上から\n【６，２，３，１，３，８】と\n入力すればよかった。\nしかしその次の画面が……！"},
            new string[]{"体重","桃野の体重は３５キロ以上……。\nいやだから何だ。\n特に意味はない。ないぞ。"},
            new string[]{"桃野のウソ","監視カメラなんて、無い。\n桃野は何で嘘をついた？\n……確かめなくちゃ。\nきっと、答えは\nこの部屋の中にある――。"},
            new string[]{"memory09","卒業式の日、オレ達は拓真から、\n宮本が自殺したと知らされた。\nどうしてこんな事に\nなってしまった……？"},
            new string[]{"End.失望","……まあ、これは流石に無いよな。\nうん。"},
            new string[]{"End.命の恩人","過去の傷は癒せないが、これから\n桃野と精一杯生きていこうと思う。\nそれでいいよな……？"},
        },
        // Chapter6
        new string[][]{
            new string[]{"ネカマ","いやんっ！\u3000まさか桃野に見られ\nてるなんて思わないわよ！\n恥ずかし～☆彡\n……匿名ＳＮＳにはお気をつけて。"},
            new string[]{"裏表の作れない正直者","良いように言えば正直者、\n悪いように言えば粗忽者。\nいや桃野の根性があり過ぎるだけな\n気がするけど。"},
            new string[]{"注意深いしっかり者","極力ＳＮＳに個人情報を出さない\nよう注意していたオレだが、\n桃野の根性には敵わなかった……。\n恐るべし。"},
            new string[]{"End.ずっと一緒","愛され続けるのは幸せだろうか？\n愛し続けるのは幸せだろうか？\n……桃野、教えてくれよ。"},
            new string[]{"End.また遊ぼう","実際、あの部屋を１人で作った\n桃野は超凄いと思う。\n……オレ、本当に次も勝てるかな？"}
        },
        // Chapter7
        new string[][]{
            new string[]{"Restart!","\u3000\u3000\u3000幸せでありますように！"}
        }
    };

    
    [SerializeField] private GameObject EventObj;
    [SerializeField] private Text Event_Title;
    [SerializeField] private Text Event_Text;

    /// <summary>
    /// Takes a one-based flat index, unlike add_EventList; 0 or less does nothing. For example, 3
    /// passes chapter 0 (2 entries, leaving 1) and opens chapter 1, event 0.
    /// </summary>
    public void Open_Event (int list_n) {
        if(list_n>0){
            for (int i=0; i<EventList.Length; i++){
                if(list_n<=EventList[i].Length){
                    Open_Event(i,list_n-1);
                    break;
                }else{
                    list_n-=EventList[i].Length;
                }
            }
        }
    }
    
    public void Open_Event (int ch_n, int ev_n) {
        // The title text decides which placeholders are replaced, so renaming an SNS title skips
        // substitution. flagString must have entries 0–4.
        Event_Title.text=EventList[ch_n][ev_n][0];
        if(EventList[ch_n][ev_n][0].Equals("ＳＮＳの事・１")){
            Event_Text.text=EventList[ch_n][ev_n][1].Replace("[TWI01]",GameControll.flagString[0]).Replace("[TWI02]",GameControll.flagString[1]);
        }else if(EventList[ch_n][ev_n][0].Equals("ＳＮＳの事・２")){
            Event_Text.text=EventList[ch_n][ev_n][1].Replace("[TWI03]",GameControll.flagString[2]);
        }else if(EventList[ch_n][ev_n][0].Equals("ＳＮＳの事・３")){
            Event_Text.text=EventList[ch_n][ev_n][1].Replace("[TWI04]",GameControll.flagString[3]);
        }else if(EventList[ch_n][ev_n][0].Equals("ＳＮＳの事・４")){
            Event_Text.text=EventList[ch_n][ev_n][1].Replace("[TWI05]",GameControll.flagString[4]);
        }else{
            Event_Text.text=EventList[ch_n][ev_n][1];
        }
        EventObj.SetActive(true);
    }
    
    public void Close_Event () {
        EventObj.SetActive(false);
    }
    
    private void OnEnable () {
        // OnEnable runs every time the list is activated, so unlocks made since the last opening
        // appear.
        ListReset();
    }
}
