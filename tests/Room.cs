/*
 * Builds the escape room for tests and gives shortcuts into it. Load registers testEscape as the
 * shared Escape scene plus Extras, which adds the components the scene's commands reach to the
 * EscapeUI object and wires them into MesFromUtage and MenuController by private field name. The
 * accessors look objects up on each call, so they hold only while the scene is loaded. Part reads
 * from EscapeUI; Main and Adv read from the main camera.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utage;

/// <summary>
/// The escape room as its scene holds it: the start's testEscape scene plus the scripts that its
/// commands and overlay reach (puzzles, dialogs, faces, the overlay's item and memory lists).
/// </summary>
public static class Room
{
	public static GameObject UI { get { return GameObject.Find("EscapeUI"); } }
	public static MesFromUtage Mes { get { return UI.GetComponent<MesFromUtage>(); } }
	public static AdvEngine Engine { get { return Object.FindObjectOfType<AdvEngine>(); } }
	public static MainObject Main { get { return Camera.main.GetComponent<MainObject>(); } }
	public static StartAdv Adv { get { return Camera.main.GetComponent<StartAdv>(); } }
	public static T Part<T>() { return UI.GetComponent<T>(); }

	/// <summary>Registers the scenes with the full room and loads it; its scripts wake, nothing has started yet.</summary>
	public static void Load()
	{
		Scenes.Register();
		Host.RegisterScene("testEscape", () => { Scenes.Escape(); Extras(); });
		Host.LoadScene("testEscape");
	}

	/// <summary>Plays a scenario of commands as the game starts one, through StartAdv.</summary>
	public static void Play(params string[] commands)
	{
		// The commands go one per line under the label test, which StartAdvTextSendLabel then
		// starts; one frame runs them.
		Engine.ScenarioText = "*test\n" + string.Join("\n", commands);
		Adv.StartAdvTextSendLabel("test");
		Host.Step();
	}

	static T Get<T>(object target, string field) { return Host.Get<T>(target, field); }

	/// <summary>
	/// Named sprite0, sprite1 and so on; the puzzle tests read digits and states back by these
	/// names.
	/// </summary>
	public static Sprite[] Sprites(int count) { return Enumerable.Range(0, count).Select(i => new Sprite { name = "sprite" + i }).ToArray(); }

	public static GameObject Child(Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Activity is set before parenting, and worldPositionStays false keeps the local transform
		// at its defaults.
		go.SetActive(active);
		go.transform.SetParent(parent, false);
		return go;
	}

	static void Extras()
	{
		GameObject ui = UI;
		MesFromUtage mes = ui.GetComponent<MesFromUtage>();
		// The same SNS, InputText and puzzles go to MesFromUtage and MenuController, so state set
		// through one is seen by the other.
		SNS sns = Host.Fill(ui.AddComponent<SNS>());
		InputText input = Host.Fill(ui.AddComponent<InputText>());
		GimmickMain puzzles = Gimmicks(ui.transform);
		Host.Set(mes, "SNS", sns);
		Host.Set(mes, "InputText", input);
		Host.Set(mes, "ClearDialog", Host.Fill(ui.AddComponent<ClearDialog>()));
		ChangeFace face = Host.Fill(ui.AddComponent<ChangeFace>());
		Host.Set(mes, "ChangeFace", face);
		Host.Set(ui.GetComponent<AdvPart>(), "ChangeFace", face);
		Host.Set(mes, "GimmickMain", puzzles);

		MenuController menu = ui.AddComponent<MenuController>();
		Host.Set(menu, "SNS", sns);
		Host.Set(menu, "InputText", input);
		Host.Set(menu, "GimmickMain", puzzles);
		Host.Set(menu, "WV_script", Host.Fill(ui.AddComponent<WV_test>()));
		Host.Set(menu, "AdMobManager_script", ui.GetComponent<AdMobManager>());
		Host.Set(menu, "SPController", ui.GetComponent<SPController>());
		Host.Set(menu, "SoundControll", ui.GetComponent<SoundControll>());
		Host.Set(menu, "MainScript", Main);
		Host.Set(menu, "pages", new[] { Child(ui.transform, "page0"), Child(ui.transform, "page1"), Child(ui.transform, "page2") });
		Host.Set(menu, "PageButtons", new[] { 0, 100, 200 }.Select(x => { GameObject b = Child(ui.transform, "pageButton" + x); b.transform.localPosition = new Vector3(x, 0, 0); return b; }).ToArray());
		Host.Set(menu, "Alarm_on_sprite", new Sprite { name = "alarm_on" });
		Host.Set(menu, "Alarm_off_sprite", new Sprite { name = "alarm_off" });
		Host.Fill(menu);

		SPController stamina = ui.GetComponent<SPController>();
		// Gives the stamina gauges a width to scale.
		Get<RectTransform>(stamina, "Guage").sizeDelta = new Vector2(200, 20);
		Get<RectTransform>(stamina, "Dialog_SP_Guage").sizeDelta = new Vector2(200, 20);

		Excape_UI_controll overlay = ui.GetComponent<Excape_UI_controll>();
		GameObject items = Child(overlay.itemList.transform, "button_all");
		GameObject buttons = Child(overlay.buttonItem.transform, "Button_item_all");
		// Seven inactive items, buttons and views, indices 0–6, found by name under these parents.
		for (int i = 0; i < 7; i++)
		{
			Child(items.transform, "Item_" + i, false);
			Child(overlay.itemView.transform, "IView_" + i, false);
			Child(buttons.transform, "Button_item_" + i, false);
		}
		// Memories sit under MaskObj/button_all, the path the talk test reads; ten entries.
		GameObject memories = Child(Child(overlay.MemoryList.transform, "MaskObj").transform, "button_all");
		for (int i = 0; i < 10; i++) Child(memories.transform, "Memory_" + i, false);
	}

	/// <summary>GimmickMain with its three puzzles, closed, as the room holds them.</summary>
	public static GimmickMain Gimmicks(Transform parent)
	{
		GimmickMain main = Child(parent, "GimmickMain").AddComponent<GimmickMain>();
		// Each puzzle starts inactive until open_Gimmick shows it.
		Gimmick1 lockPuzzle = Child(parent, "Gimmick1", false).AddComponent<Gimmick1>();
		foreach (string wheel in new[] { "N1", "N2", "N3" })
		{
			foreach (string cell in new[] { "_L2", "_L", "_C", "_R", "_R2" })
			{
				// Five 95-px cells per wheel, from L2 to R2, each stored in the field named wheel
				// plus cell.
				GameObject digit = Child(lockPuzzle.transform, wheel + cell);
				digit.AddComponent<Image>();
				digit.GetComponent<RectTransform>().sizeDelta = new Vector2(95, 95);
				Host.Set(lockPuzzle, wheel + cell, digit);
			}
		}
		Host.Set(lockPuzzle, "NumberImage", Sprites(10));

		Gimmick2 keypad = Child(parent, "Gimmick2", false).AddComponent<Gimmick2>();
		Host.Set(keypad, "Window_Input", Enumerable.Range(0, 6).Select(i => { GameObject slot = Child(keypad.transform, "slot" + i); slot.AddComponent<Image>(); return slot; }).ToArray());
		GameObject cursor = Child(keypad.transform, "cursor");
		cursor.AddComponent<RectTransform>();
		Host.Set(keypad, "Window_Kursor", cursor);
		Host.Set(keypad, "QuestionImage", new Sprite { name = "question" });
		Host.Set(keypad, "NumberImage", Sprites(10));
		// The keypad test checks these sizes: 50 for an empty slot and 60 for a digit.
		Host.Set(keypad, "QuestionSize", new Vector2(50, 50));
		Host.Set(keypad, "NumberSize", new Vector2(60, 60));

		Gimmick3 knobs = Child(parent, "Gimmick3", false).AddComponent<Gimmick3>();
		Host.Set(knobs, "tsumami_Image", Enumerable.Range(0, 4).Select(i => Child(knobs.transform, "knob" + i).AddComponent<Image>()).ToArray());
		Host.Set(knobs, "tsumami_sprite", Sprites(4));

		Host.Set(main, "Gimmick1", lockPuzzle);
		Host.Set(main, "Gimmick2", keypad);
		Host.Set(main, "Gimmick3", knobs);
		return main;
	}
}
