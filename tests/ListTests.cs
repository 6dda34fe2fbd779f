/*
 * Drives the event list, the ending list and the sound controllers through the test Host, setting
 * GameControll statics first and then reading private fields by name to check what each component
 * shows or plays. The event panel is built inactive inside Host.Build, so its enable-time rebuild
 * runs only after the flags are set. Music fades and one-shot lifetimes are checked by stepping or
 * running the Host frame clock.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ListTests : GameTest
{
	[Fact]
	public void RecollectionsAreRebuiltOnEnableWithLockedEntriesHiddenAndOpenOnesReadable()
	{
		// These start null because they are assigned inside the Build lambda and read after it
		// returns.
		GameObject panel = null;
		EventListController list = null;
		GameObject[] chapters = null;
		Host.Build(() =>
		{
			panel = new GameObject("EventList");
			// Kept inactive so that activating it later, once the open flags and names are set, is
			// what triggers the rebuild of the list.
			panel.SetActive(false);
			list = Host.Fill(panel.AddComponent<EventListController>());
			list.transform.Find("Scrollrect_obj").gameObject.AddComponent<ScrollRect>();
			// Seven chapter headers with only the first active; the later check that all are
			// active shows the rebuild turns every header on.
			Host.Set(list, "Chapter_objs", Enumerable.Range(0, 7).Select(i => Room.Child(panel.transform, "Chapter" + i, i == 0)).ToArray());
			// The rebuild fills these containers with 2, 7, 7, 10, 8, 5 and 1 entries, 40 in all.
			chapters = Enumerable.Range(0, 7).Select(i => Room.Child(panel.transform, "Events" + i)).ToArray();
			Host.Set(list, "ChN_Events_obj", chapters);
			GameObject button = Get<GameObject>(list, "Event_button");
			button.AddComponent<Button>();
			Room.Child(button.transform, "Label").AddComponent<Text>();
		});
		// Chapter 0 holds two entries, so index 4 is the third entry of chapter 1; Open_Event
		// reaches that same entry as 5 and leaves the window shut for 0.
		GameControll.list_isOpen[4] = true;
		// These two strings are substituted into the event text, as the Event_Text check shows.
		GameControll.flagString[0] = "ゲーム好き";
		GameControll.flagString[1] = "ボク";
		panel.SetActive(true);

		Assert.Equal(new[] { 2, 7, 7, 10, 8, 5, 1 }, chapters.Select(c => c.transform.childCount));
		Assert.True(Get<GameObject[]>(list, "Chapter_objs").All(c => c.activeSelf));
		// Reads the label of the entry at that position in chapter 1.
		Text Label(int entry) { return chapters[1].transform.GetChild(entry).GetComponentInChildren<Text>(); }
		Assert.Equal("？？？", Label(0).text);
		Assert.Equal("？？？", Get<Text>(list, "otherside_objs_Text").text);
		// Clicking a locked entry leaves the event window closed.
		Label(0).transform.parent.GetComponent<Button>().onClick.Invoke();
		Assert.False(Get<GameObject>(list, "EventObj").activeSelf);

		Assert.Equal("ＳＮＳの事・１", Label(2).text);
		Label(2).transform.parent.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("ＳＮＳの事・１", Get<Text>(list, "Event_Title").text);
		Assert.Equal("ボクのＳＮＳは匿名で、\nプロフィールはゲーム好きに設定している。", Get<Text>(list, "Event_Text").text);
		list.Close_Event();
		list.Open_Event(0);
		Assert.False(Get<GameObject>(list, "EventObj").activeSelf);
		list.Open_Event(5);
		Assert.Equal("ＳＮＳの事・１", Get<Text>(list, "Event_Title").text);

		// Toggling the panel reruns the rebuild; the child count staying at 7 shows the old
		// entries are not duplicated.
		GameControll.isOpen_otherside = true;
		panel.SetActive(false);
		panel.SetActive(true);
		// One frame passes before the scroll position is checked as reset to the top.
		Host.Step();
		Assert.Equal(7, chapters[1].transform.childCount);
		Assert.Equal("Otherside", Get<Text>(list, "otherside_objs_Text").text);
		Assert.Equal(1f, Get<GameObject>(list, "Scrollrect_obj").GetComponent<ScrollRect>().verticalNormalizedPosition);
	}

	[Fact]
	public void EndingsShowTheirImageWhenOpenAndAHintOtherwise()
	{
		EndListController ends = Make<EndListController>();
		Image image = Get<Image>(ends, "EndImage");
		GameControll.isOpen_ED[0] = true;
		// Ending index 0 loads the sprite named ED01, one above the index.
		ends.EndListButton(0);
		Assert.Equal("ED01", image.sprite.name);
		Assert.True(Get<GameObject>(ends, "EndImageObj").activeSelf);
		ends.Close_Image();
		// Closing clears the sprite as well as hiding the window.
		Assert.Null(image.sprite);
		Assert.False(Get<GameObject>(ends, "EndImageObj").activeSelf);

		// Ending 2 is not open, so a hint is shown and no image is loaded.
		ends.EndListButton(2);
		Assert.Equal("グッドEDヒント", Get<Text>(ends, "Hint_Title").text);
		Assert.True(Get<GameObject>(ends, "EndHintObj").activeSelf);
		Assert.Null(image.sprite);
		ends.Close_Hint();
		Assert.False(Get<GameObject>(ends, "EndHintObj").activeSelf);
	}
}

public class SoundTests : GameTest
{
	[Fact]
	public void MusicPlaysByNumberOnceFadesOutOnZeroAndReportsAMissingClip()
	{
		// With isStartGame false the controller starts track BGM_num on its first frame.
		GameControll.isStartGame = false;
		GameControll.BGM_num = 4;
		SoundControll sound = Make<SoundControll>();
		AudioSource bgm = Get<AudioSource>(sound, "BGM");
		Host.Step();
		Assert.Equal("bgm004", bgm.clip.name);
		Assert.True(bgm.isPlaying);
		bgm.Stop();
		// Asking for the track already current does not restart it, even though it was stopped.
		sound.ChBGM(4);
		Assert.False(bgm.isPlaying);

		sound.ChBGM(2);
		Assert.Equal("bgm002", bgm.clip.name);
		Assert.Equal(2, GameControll.BGM_num);
		// 0.5 is the default BGM volume the controller applies.
		Assert.Equal(0.5f, bgm.volume);
		sound.PauseBGM();
		Assert.Equal(0f, bgm.volume);
		// Pausing and resuming the application restores the volume that PauseBGM zeroed.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal(0.5f, bgm.volume);

		// Zero means silence: the number is set at once, the volume fades over about 10 frames to
		// 0.2–0.3, and within 12 more frames the source stops.
		sound.ChBGM(0);
		Assert.Equal(0, GameControll.BGM_num);
		Host.Run(10);
		Assert.InRange(bgm.volume, 0.2f, 0.3f);
		Host.Run(12);
		Assert.False(bgm.isPlaying);

		// With the clip missing the error is logged and BGM_num is left at 0 rather than 3.
		ApkConfig.BGM_path = "missing/";
		sound.ChBGM(3);
		Assert.Contains("ChBGM error", Host.Log);
		Assert.Equal(0, GameControll.BGM_num);
	}

	[Fact]
	public void SoundEffectsPlayOnceAtTheSetVolumeAndGoAfterTheirLength()
	{
		SoundControll sound = Make<SoundControll>();
		GameControll.SE_Volume = 0.3f;
		sound.PlaySE(0);
		// Numbers 0 and 6 play nothing, so no one-shot object exists yet.
		sound.PlaySE(6);
		Assert.Null(GameObject.Find("One shot audio"));
		sound.PlaySE(2);
		AudioSource shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
		Assert.Equal("se002", shot.clip.name);
		Assert.Equal(0.3f, shot.volume);
		Assert.True(shot.isPlaying);
		// The one-shot object is gone once its clip length has passed.
		Host.Run(3);
		Assert.Null(GameObject.Find("One shot audio"));
		SoundControll.PlaySE_byName("se004");
		Assert.Equal("se004", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void MinigameMusicPicksTheChallengeOrStoryTrackAndFollowsVolumeAndPause()
	{
		AudioClip challenge = Resources.Load<AudioClip>("sound/bgm/bgm004"), story = Resources.Load<AudioClip>("sound/bgm/bgm005");
		MinigameBGM[] players = new MinigameBGM[2];
		// One player per mode: the challenge player keeps its assigned clip, and the story player
		// swaps in AudioClip_notYarikomi.
		foreach (bool yarikomi in new[] { true, false })
		{
			GameControll.minigame_isYarikomi = yarikomi;
			MinigameBGM player = players[yarikomi ? 0 : 1] = Make<MinigameBGM>();
			Get<AudioSource>(player, "AudioSource").clip = challenge;
			Host.Set(player, "AudioClip_notYarikomi", story);
			Host.Step();
		}
		AudioSource source = Get<AudioSource>(players[1], "AudioSource");
		Assert.Same(challenge, Get<AudioSource>(players[0], "AudioSource").clip);
		Assert.Same(story, source.clip);
		Assert.True(source.isPlaying);
		Assert.Equal(0.5f, source.volume);
		players[1].PauseBGM();
		Assert.Equal(0f, source.volume);
		// Resuming reads the current BGM_Volume, not the value held before the pause.
		GameControll.BGM_Volume = 0.8f;
		Host.Pause(false);
		Assert.Equal(0.8f, source.volume);
	}
}
