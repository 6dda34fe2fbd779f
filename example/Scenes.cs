// What Unity's scene files would hold for the way in: the objects of the scenes start, loading and
// testEscape that their scripts touch, with their inspector fields set. Scene files are not written.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utage;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("start", Title);
		Host.RegisterScene("loading", Loading);
		Host.RegisterScene("testEscape", Escape);
	}

	public static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		return camera;
	}

	public static void Title()
	{
		MainCamera();
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<GraphicRaycaster>();
		Host.Fill(canvas.AddComponent<GameControll>());
		canvas.AddComponent<PriritecBilling>();
		new GameObject("delNotification").AddComponent<delNotification>();
	}

	public static void Loading()
	{
		MainCamera();
		new GameObject("loadNext").AddComponent<loadNext>();
	}

	public static void Escape()
	{
		GameObject camera = MainCamera();
		camera.AddComponent<PhysicsRaycaster>();
		MainObject main = camera.AddComponent<MainObject>();
		StartAdv startAdv = Host.Fill(camera.AddComponent<StartAdv>());
		GameObject h2 = new GameObject("H02"), h9 = new GameObject("H09");
		h2.transform.localPosition = new Vector3(2.88f, 0.4f, 3.26f);
		h9.transform.localPosition = new Vector3(0.411f, 0.4f, 2.009f);

		GameObject advObj = new GameObject("AdvEngine");
		AdvEngine engine = advObj.AddComponent<AdvEngine>();
		AdvConfig config = advObj.AddComponent<AdvConfig>();

		GameObject ui = new GameObject("EscapeUI");
		ui.AddComponent<GraphicRaycaster>();
		engine.MessageTarget = ui;
		MesFromUtage mes = Host.Fill(ui.AddComponent<MesFromUtage>());
		mes.engine = engine;
		AdvPart advPart = Host.Fill(ui.AddComponent<AdvPart>());
		AdMobManager admob = Host.Fill(ui.AddComponent<AdMobManager>());
		Excape_UI_controll overlay = Host.Fill(ui.AddComponent<Excape_UI_controll>());
		SoundControll sound = Host.Fill(ui.AddComponent<SoundControll>());
		AdsScript ads = ui.AddComponent<AdsScript>();
		SPController sp = Host.Fill(ui.AddComponent<SPController>());

		Host.Set(main, "H2", h2);
		Host.Set(main, "H9", h9);
		Host.Set(main, "AdvPart", advPart);
		startAdv.engine = engine;
		startAdv.advconfig = config;
		Host.Set(startAdv, "MainScript", main);
		Host.Set(startAdv, "AdMobManager", admob);
		Host.Set(startAdv, "escape_ui_controll", overlay);
		startAdv.ButtonSkipToggle = overlay.checkSkip;
		overlay.checkSkip.onValueChanged.AddListener(overlay.OnTapSkip);
		Host.Set(mes, "SPControll", sp);
		Host.Set(mes, "SoundControll", sound);
		Host.Set(mes, "AdvPart", advPart);
		Host.Set(mes, "Excape_UI_controll", overlay);
		Host.Set(sp, "MainObject", main);
		Host.Set(sp, "AdMobManager", admob);
		Host.Set(sp, "AdsScript", ads);
	}
}
