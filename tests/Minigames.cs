/*
 * Builds the two minigame scenes in code as factories for the test Host, alongside the shared
 * scenes. Each factory puts its game component on the main camera, adds the scene's own objects,
 * then calls Stamina. Stamina creates the stamina controller, its ad script and the BGM player,
 * and links them to the game and to a LeaderBoard on the camera by setting private fields by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The minigame scenes as their scene files hold them: the game object on the main camera, the
/// stamina controller, its ad script and the BGM, and for minigame 2 the countdown and judge
/// prefabs, whose clips end with the animation events endAnime and endAnimeJudge.
/// </summary>
public static class Minigames
{
	public static void Register()
	{
		// Shared scenes first, so the loading and start scenes the minigames leave for exist.
		Scenes.Register();
		Host.RegisterScene("minigame_1", () => One());
		Host.RegisterScene("minigame_2", () => Two());
	}

	static SPControll_mini Stamina(GameObject camera, int number, MonoBehaviour game)
	{
		camera.AddComponent<LeaderBoard>();
		SPControll_mini stamina = Host.Fill(new GameObject("SPControll_mini").AddComponent<SPControll_mini>());
		AdsScript_mini ads = new GameObject("AdsScript_mini").AddComponent<AdsScript_mini>();
		MinigameBGM bgm = Host.Fill(new GameObject("MinigameBGM").AddComponent<MinigameBGM>());
		Get<AudioSource>(bgm, "AudioSource").clip = Resources.Load<AudioClip>("sound/bgm/bgm004");
		Host.Set(bgm, "AudioClip_notYarikomi", Resources.Load<AudioClip>("sound/bgm/bgm005"));
		ads.Android_Reward = "reward-mini";
		Host.Set(ads, "SPController", stamina);
		Host.Set(ads, "MinigameBGM", bgm);
		Host.Set(stamina, "minigame_N", number);
		// The controller's field for its game depends on the number: 1 sets minigame_1_main and
		// any other sets minigame_2_main.
		Host.Set(stamina, number == 1 ? "minigame_1_main" : "minigame_2_main", game);
		Host.Set(stamina, "AdsScript", ads);
		Host.Set(game, "SPControll_mini", stamina);
		Host.Set(game, "LeaderBoard_script", camera.GetComponent<LeaderBoard>());
		return stamina;
	}

	static T Get<T>(object target, string field) { return Host.Get<T>(target, field); }

	/// <summary>
	/// clipLength and endEvent set the length and the closing event of the prefab's clip; the
	/// countdown, for example, ends with endAnime after 3 seconds.
	/// </summary>
	static GameObject Prefab(string name, float clip, string endEvent, System.Type script)
	{
		GameObject go = new GameObject(name);
		Animator animator = go.AddComponent<Animator>();
		animator.clipLength = clip;
		animator.endEvent = endEvent;
		go.AddComponent(script);
		return Host.Prefab(go);
	}

	public static void Two()
	{
		GameObject camera = Scenes.MainCamera();
		new GameObject("Canvas").AddComponent<GraphicRaycaster>();
		minigame_2_main game = Host.Fill(camera.AddComponent<minigame_2_main>());
		// Both touch areas are active and have 2D colliders so taps on them can be hit.
		game.touchLeft.SetActive(true);
		game.touchRight.SetActive(true);
		game.touchLeft.AddComponent<BoxCollider2D>();
		game.touchRight.AddComponent<BoxCollider2D>();
		game.sprite_quiz1 = new Sprite { name = "quiz1" };
		game.sprite_quiz2 = new Sprite { name = "quiz2" };
		game.UiGroup_start.SetActive(true);
		game.cdObj = Prefab("countdown", 3f, "endAnime", typeof(cdAnime));
		game.judgeObj_correct = Prefab("correct", 0.5f, "endAnimeJudge", typeof(judgeAnime));
		game.judgeObj_wrong = Prefab("wrong", 0.5f, "endAnimeJudge", typeof(judgeAnime));
		Stamina(camera, 2, game);
	}

	public static void One()
	{
		GameObject camera = Scenes.MainCamera();
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<GraphicRaycaster>();
		minigame_1_main game = Host.Fill(camera.AddComponent<minigame_1_main>());
		GameObject board = Get<GameObject>(game, "panels_parent");
		board.SetActive(true);
		board.AddComponent<Image>();
		// The 400×400 board sets the space the tile cells are laid out in.
		board.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
		// An inactive template that the game copies for each of the 15 tiles.
		GameObject panel = Room.Child(canvas.transform, "panel", false);
		panel.AddComponent<Image>();
		Host.Set(panel.AddComponent<minigame_1_panel>(), "GameController", camera);
		Host.Set(game, "panel", panel);
		Host.Set(game, "sprite_sheets", Enumerable.Range(0, 5).Select(i => new Texture2D(420, 420) { name = "sheet" + i }).ToArray());
		Host.Set(game, "Stages", Enumerable.Range(0, 3).Select(i => { GameObject stage = Room.Child(canvas.transform, "Stage" + i); stage.AddComponent<Image>(); return stage; }).ToArray());
		// Page buttons at x 0, 100 and 200; PushedButton moves to the chosen one's position.
		Host.Set(game, "PageButtons", Enumerable.Range(0, 3).Select(i => { GameObject page = Room.Child(canvas.transform, "Page" + i); page.transform.localPosition = new Vector3(i * 100, 0, 0); return page; }).ToArray());
		Host.Set(game, "notOpenImage", new Sprite { name = "notOpen" });
		Stamina(camera, 1, game);
	}
}
