/*
 * Shows or hides an in-game toolbar and drives its item and memory panels from shared game state.
 * From the second frame on, Update hides every element while the main script reports the game
 * stopped or the UI hidden. Otherwise it shows the item and memory buttons only when at least one
 * matching collected flag is set, and skips both paths while GameControll.isOtherSide is true.
 * LateUpdate copies the adventure engine's skip setting into a toggle, and OnTapSkip writes it
 * back. The selected item index lives in GameControll.ItemNow, which SetButtonItem and SetViewNow
 * read to activate the children named by that index.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;

public class Excape_UI_controll : MonoBehaviour {

	GameObject CameraM;
	MainObject mainScript;
	public GameObject buttonItem;
	public GameObject itemList;
	public GameObject itemView;
	public GameObject buttonMemory;
	public GameObject MemoryList;

	public GameObject guageSP;

	public GameObject buttonMenu;

	[SerializeField]
	AdvEngine engine;
	/// <summary>
	/// Falls back to searching the scene for an AdvEngine on first access when none was assigned in
	/// the inspector; later calls reuse the found instance.
	/// </summary>
	public AdvEngine Engine
	{
		get
		{
			if( engine == null)
			{
				engine = FindObjectOfType<AdvEngine>();
			}
			return engine;
		}
	}

	public Toggle checkSkip;
	
	// Use this for initialization
	void Start () {
		CameraM = Camera.main.gameObject;
		mainScript = CameraM.GetComponent<MainObject>();

		Hide_UI();
	}

	bool frame_wait = false;
	// Update is called once per frame
	void Update () {
		// The first Update call only sets frame_wait, so show/hide decisions begin on the second
		// frame.
		if (frame_wait)
		{
			if (!GameControll.isOtherSide)
			{
				if (mainScript.GameStop || mainScript.Escape_UI_Hide)
				{
					Hide_UI();
				}
				else
				{
					Show_UI();

				}
			}
		}
		else
		{
			frame_wait = true;
		}
	}

	void Hide_UI()
	{
		// Each element is checked before SetActive, so only elements whose state actually changes
		// are touched.
		if (buttonItem.activeSelf)
		{
			buttonItem.SetActive(false);
		}
		if (itemList.activeSelf)
		{
			itemList.SetActive(false);
		}
		if (itemView.activeSelf)
		{
			itemView.SetActive(false);
		}
		//-------------
		if (buttonMemory.activeSelf)
		{
			buttonMemory.SetActive(false);
		}
		if (MemoryList.activeSelf)
		{
			MemoryList.SetActive(false);
		}
		//-------------
		if (guageSP.activeSelf)
		{
			guageSP.SetActive(false);
		}
		//-------------
		if (buttonMenu.activeSelf)
		{
			buttonMenu.SetActive(false);
		}
	}
	void Show_UI()
	{
		//アイテム表示
		bool judge_item = false;
		// judge_item becomes true if any of the first ItemMaxNum flags is set; ItemGetFlag must
		// hold at least ItemMaxNum entries.
		for (int i = 0; i < mainScript.ItemMaxNum; i++)
		{
			if (GameControll.ItemGetFlag[i])
			{
				judge_item = true;
			}
		}
		if (judge_item)
		{
			if (!buttonItem.activeSelf)
			{
				buttonItem.SetActive(true);
			}
		}
		else
		{
			if (buttonItem.activeSelf)
			{
				buttonItem.SetActive(false);
			}
		}

		//思い出表示
		judge_item = false;
		for (int i = 0; i < mainScript.MemoryMaxNum; i++)
		{
			if (GameControll.MemoryGetFlag[i])
			{
				judge_item = true;
			}
		}
		if (judge_item)
		{
			if (!buttonMemory.activeSelf)
			{
				buttonMemory.SetActive(true);
			}
		}
		else
		{
			if (buttonMemory.activeSelf)
			{
				buttonMemory.SetActive(false);
			}
		}

		// The gauge should be visible exactly when SP_Inf is false, so equal values mean it is in
		// the wrong state; e.g. SP_Inf true with the gauge active gives true == true and hides it.
		if (guageSP.activeSelf == GameControll.SP_Inf)
		{
			guageSP.SetActive(!GameControll.SP_Inf);
		}
		//-------------
		if (!buttonMenu.activeSelf)
		{
			buttonMenu.SetActive(true);
		}
	}

	void LateUpdate()
	{
		// 設定が変更されていたら、トグルに反映
		if (checkSkip)
		{
			// Setting isOn on a Unity Toggle raises its onValueChanged event, so the value is
			// assigned only when it differs from the engine setting.
			if (checkSkip.isOn != Engine.Config.IsSkip)
			{
				checkSkip.isOn = Engine.Config.IsSkip;
			}
		}
	}

	// スキップのオンオフ
	public void OnTapSkip(bool isOn)
	{
		Engine.Config.IsSkip = isOn;
	}
	//-----------------------------------------------
	public void OpenItemList()
	{
		// Acts as a toggle: closing the list also closes the item view, and opening it refreshes
		// which entries are visible.
		if (itemList.activeSelf)
		{
			itemList.SetActive(false);
			if (itemView.activeSelf)
			{
				itemView.SetActive(false);
			}
		}
		else
		{
			itemList.SetActive(true);
			SetListNow();
		}
	}

	public void OpenSetItemView(int itemid)
	{
		GameControll.ItemNow = itemid;
		// The button is updated before the view so it reflects the new selection; -1 means nothing
		// is selected.
		SetButtonItem();

		if (itemid == -1)
		{
			if (itemView.activeSelf)
			{
				itemView.SetActive(false);
			}
		}
		else
		{
			if (!itemView.activeSelf)
			{
				itemView.SetActive(true);
			}
			SetViewNow();
		}
	}

	public void SetListNow()
	{
		//アイテム一覧ボックス
		GameObject Maskobj = itemList.transform.Find("button_all").gameObject;

		for (int i = 0; i < mainScript.ItemMaxNum; i++)
		{
			// Entries must be named "Item_0" up to "Item_{ItemMaxNum-1}"; a missing child makes
			// Find return null and the .gameObject access throws.
			GameObject Obj = Maskobj.transform.Find("Item_" + i).gameObject;
			
			if (GameControll.ItemGetFlag[i])
			{
				if (!Obj.activeSelf)
				{
					Obj.SetActive(true);
				}
			}
			else
			{
				if (Obj.activeSelf)
				{
					Obj.SetActive(false);
				}
			}
		}
	}

	public void SetViewNow()
	{
		foreach (Transform item in itemView.transform)
		{
			if (item.gameObject.activeSelf)
			{
				item.gameObject.SetActive(false);
			}
		}

		// Every child is hidden first so only one view is shown; e.g. ItemNow 3 activates
		// "IView_3". ItemNow must not be -1 here, which OpenSetItemView ensures.
		GameObject Obj = itemView.transform.Find("IView_" + GameControll.ItemNow).gameObject;
		
		if (!Obj.activeSelf)
		{
			Obj.SetActive(true);
		}
	}

	public void SetButtonItem()
	{
		GameObject Buttonobj = buttonItem.transform.Find("Button_item_all").gameObject;

		foreach (Transform item in Buttonobj.transform)
		{
			if (item.gameObject.activeSelf)
			{
				item.gameObject.SetActive(false);
			}
		}

		// With no selection, all button children stay hidden.
		if (GameControll.ItemNow != -1)
		{
			GameObject Obj = Buttonobj.transform.Find("Button_item_" + GameControll.ItemNow).gameObject;
			Debug.Log(Obj);
			if (!Obj.activeSelf)
			{
				Obj.SetActive(true);
			}
		}
	}

	//-----------------------------------------------
	public void OpenMemoryList()
	{
		if (MemoryList.activeSelf)
		{
			MemoryList.SetActive(false);
		}
		else
		{
			MemoryList.SetActive(true);
			SetListMemoryNow();
		}
	}

	public void SetListMemoryNow()
	{
		// Unlike the item list, memory entries sit under an extra "MaskObj" level.
		GameObject Maskobj = MemoryList.transform.Find("MaskObj").gameObject.transform.Find("button_all").gameObject;

		for (int i = 0; i < mainScript.MemoryMaxNum; i++)
		{
			GameObject Obj = Maskobj.transform.Find("Memory_" + i).gameObject;

			if (GameControll.MemoryGetFlag[i])
			{
				if (!Obj.activeSelf)
				{
					Obj.SetActive(true);
				}
			}
			else
			{
				if (Obj.activeSelf)
				{
					Obj.SetActive(false);
				}
			}
		}
	}
}
