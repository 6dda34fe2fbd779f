/*
 * Tests the stamina system, in which SPController reads the server time, refills SP from the
 * seconds elapsed since getSP_timestamp, draws the gauge and confirms spending through dialogs. A
 * use always starts a fresh server read before spending, and IsWait stays true until the dialogs
 * are done. The alarm is set for the time to full and cancelled when not needed. SPControll_mini
 * offers the same flow for minigames and adds escape handling for its stacked dialogs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StaminaTests : RoomTest
{
	/// <summary>
	/// Server time in whole seconds, since DateTime ticks are 100 ns and 10,000,000 of them make a
	/// second.
	/// </summary>
	static long ServerSeconds() { return DateTime.Now.Ticks / 10000000; }

	SPController Connected()
	{
		OpenRoom();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		// A zero-length step lets the gauge draw without any refill time passing.
		Host.Step(0f);
		return Room.Part<SPController>();
	}

	[Fact]
	public void ServerReadsFillThenRefillByElapsedTimeAndTheGaugeFollows()
	{
		SPController sp = Connected();
		Text amount = Get<Text>(sp, "GuageText_Text"), toFull = Get<Text>(sp, "GuageText_Time");
		Assert.Equal(100f, GameControll.SP);
		Assert.Equal("100/100", amount.text);
		Assert.Equal("全快まであと 00:00:00", toFull.text);

		// SP refills 1 point per 180 seconds, so a stamp 1800 seconds old turns 10 into 20, and
		// the ad wait of 2000 loses the same 1800, leaving about 200.
		GameControll.SP = 10f;
		GameControll.getSP_timestamp = ServerSeconds() - 1800;
		GameControll.Ads_wt = 2000f;
		sp.get_date();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting, 10f, 0f));
		Assert.InRange(GameControll.SP, 19.9f, 20.1f);
		Assert.InRange(GameControll.Ads_wt, 195f, 205f);

		GameControll.SP = 40f;
		long stamp = GameControll.getSP_timestamp;
		// About one second passes over 21 frames, adding 1/180, about 0.0056, and moving the stamp
		// forward by 1.
		Host.Run(21);
		Assert.InRange(GameControll.SP, 40.0055f, 40.006f);
		Assert.Equal(stamp + 1, GameControll.getSP_timestamp);
		// At 40 of 100, the missing 60 points take 60 × 180 = 10800 seconds, shown as 03:00:00,
		// and the gauge is 80 wide, 2 units per point.
		GameControll.SP = 40f;
		Host.Step(0f);
		Assert.Equal("40/100", amount.text);
		Assert.Equal("全快まであと 03:00:00", toFull.text);
		Assert.Equal(80f, Get<RectTransform>(sp, "Guage").sizeDelta.x);
	}

	[Fact]
	public void OfflineShowsTheErrorAndTheWidgetRetriesOrOpensBilling()
	{
		SPController sp = Connected();
		Text amount = Get<Text>(sp, "GuageText_Text"), error = Get<Text>(sp, "Guage_ErrorText");
		// A failed read shows --/-- with the retry message, and tapping the widget then opens the
		// connection dialog.
		Offline();
		sp.get_date();
		Assert.True(Host.RunUntil(() => amount.text == "--/--"));
		Assert.True(error.gameObject.activeSelf);
		Assert.Equal("【通信エラー】タップでリトライします", error.text);
		Assert.False(sp.Dialog.activeSelf);
		sp.push_Widget();
		Assert.True(Host.RunUntil(() => sp.Dialog.activeSelf));

		Online();
		// Once connected, tapping the widget opens the billing dialog on the assigned
		// MenuController instead.
		sp.push_Widget();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		GameObject holder = new GameObject("Menu");
		holder.SetActive(false);
		MenuController menu = Host.Fill(holder.AddComponent<MenuController>());
		Host.Set(sp, "MenuControllerScript", menu);
		sp.push_Widget();
		Assert.True(Get<GameObject>(menu, "DialogBilling").activeSelf);

		// This fixed reply from the server is also treated as a failed read, and going online
		// recovers.
		Answering("2026-12-14 21:56:11\n");
		sp.get_date();
		Assert.True(Host.RunUntil(() => amount.text == "--/--"));
		Online();
		sp.get_date();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
	}

	[Fact]
	public void SpendingAsksToConfirmThenSpendsAfterAFreshReadEvenTheLastPoints()
	{
		SPController sp = Connected();
		// With infinite stamina, useSP approves at once without a dialog or a wait.
		GameControll.SP_Inf = true;
		sp.useSP(10);
		Assert.True(Room.Main.isSPOK);
		Assert.False(sp.IsWait);
		GameControll.SP_Inf = false;

		sp.useSP(10);
		Assert.True(sp.Dialog_SP.activeSelf);
		Assert.Equal("10 消費します。", Get<Text>(sp, "Dialog_SP_message").text);
		Assert.True(Get<GameObject>(sp, "button_a").activeSelf);
		Assert.False(Room.Main.isSPOK);
		Host.Run(3);
		Assert.True(sp.IsWait);
		// Submit starts a fresh read and only then spends, 100 to 90, sets the alarm and writes
		// the save file.
		sp.useSP_submit_button();
		Assert.True(Host.RunUntil(() => !sp.IsWait));
		Assert.InRange(GameControll.SP, 90f, 90.5f);
		Assert.True(Room.Main.isSPOK);
		Assert.True(AndroidDevice.Called("setAlarm"));
		Assert.True(File.Exists(SaveFile));

		// Spending all 5 remaining points leaves exactly 0 and still approves, even with SP_base
		// raised.
		ApkConfig.SP_base = 1e9f;
		GameControll.SP = 5f;
		sp.useSP(5);
		sp.useSP_submit_button();
		Assert.True(Host.RunUntil(() => !sp.IsWait, 10f, 0f));
		Assert.Equal(0f, GameControll.SP);
		Assert.True(Room.Main.isSPOK);
	}

	[Fact]
	public void TooLittleShowsTheShortageAndOfflineAsksToReconnectThenAsksAgain()
	{
		SPController sp = Connected();
		GameControll.SP = 3f;
		// With 3 of 5, the message shows the shortage and only button_b is offered.
		sp.useSP(5);
		Assert.Equal("5 消費\n体力が足りません。", Get<Text>(sp, "Dialog_SP_message").text);
		Assert.True(Get<GameObject>(sp, "button_b").activeSelf);
		Assert.False(Get<GameObject>(sp, "button_a").activeSelf);
		sp.close_dialog_SP();
		Assert.True(Host.RunUntil(() => !sp.IsWait));

		// Without a finished read, useSP first asks to reconnect; submitting that reads again and
		// then asks again.
		GameControll.is_success_connecting = false;
		sp.useSP(5);
		Assert.True(sp.Dialog_alsp.activeSelf);
		Assert.False(sp.Dialog_SP.activeSelf);
		sp.submit_dialog_alsp();
		Assert.True(Host.RunUntil(() => sp.Dialog_SP.activeSelf));
		Host.Run(3);
		Assert.True(sp.IsWait);
		sp.close_all_dialog();
		Assert.True(Host.RunUntil(() => !sp.IsWait));

		sp.useSP(5);
		Host.Run(3);
		// Disabling and enabling the object mid-wait does not stop close_all_dialog from ending
		// the wait.
		sp.gameObject.SetActive(false);
		sp.gameObject.SetActive(true);
		sp.close_all_dialog();
		Assert.True(Host.RunUntil(() => !sp.IsWait));
	}

	[Fact]
	public void TheAlarmIsSetForTheTimeToFullAndCancelledWhenFullOffOrInfinite()
	{
		GameControll.SP_max = 100f;
		GameControll.SP = 40f;
		GameControll.SetAlarm();
		// Alarm arguments are the notification title, its text and the seconds to full, 10800 for
		// 40 of 100.
		Assert.Equal(new object[] { "脱出　２人きりの部屋", "体力がＭＡＸになったみたいだ", 10800 }, AndroidDevice.LastArgs("setAlarm"));

		int cancels = 0;
		// Each case starts again from 40: full stamina, the alarm switch off and infinite stamina
		// each cancel once more.
		foreach (Action change in new Action[] { () => GameControll.SP = 100f, () => GameControll.Alarm_on = false, () => GameControll.SP_Inf = true })
		{
			GameControll.SP = 40f;
			change();
			GameControll.SetAlarm();
			Assert.Equal(++cancels, AndroidDevice.Calls.FindAll(c => c.Key == "cancelAlarm").Count);
		}

		// SP_plus caps at SP_max, so 98 + 5 gives 100, and reaching full cancels the alarm once
		// more.
		GameControll.SP = 98f;
		GameControll.SP_plus(5f);
		GameControll.SP_plus(5f);
		Assert.Equal(100f, GameControll.SP);
		Assert.Equal(cancels + 1, AndroidDevice.Calls.FindAll(c => c.Key == "cancelAlarm").Count);
	}
}

public class MinigameStaminaTests : GameTest
{
	[Fact]
	public void MinigameStartsWhenPaidInfiniteOrFreeAndEscapeClosesTheTopmostDialog()
	{
		Minigames.Register();
		// Yarikomi mode charges stamina, so the scene's SPControll_mini asks before starting.
		GameControll.minigame_isYarikomi = true;
		Host.LoadScene("minigame_2");
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		minigame_2_main game = Camera.main.GetComponent<minigame_2_main>();
		SPControll_mini mini = UnityEngine.Object.FindObjectOfType<SPControll_mini>();

		// Infinite stamina or a cost of 0 starts the countdown at once.
		GameControll.SP_Inf = true;
		mini.useSP(10);
		Assert.Equal("startCountDown", game.nowState);
		GameControll.SP_Inf = false;
		game.nowState = "start";
		mini.useSP(0);
		Assert.Equal("startCountDown", game.nowState);
		game.nowState = "start";

		game.PressStart();
		Assert.True(mini.Dialog_SP.activeSelf);
		Assert.Equal("10 消費します。", Get<Text>(mini, "Dialog_SP_message").text);
		mini.useSP_submit_button();
		Assert.True(Host.RunUntil(() => game.nowState != "start"));
		Assert.InRange(GameControll.SP, 90f, 90.5f);
		Assert.True(AndroidDevice.Called("setAlarm"));
		game.nowState = "end";

		GameControll.SP = 3f;
		mini.useSP(10);
		Assert.Equal("10 消費\n体力が足りません。", Get<Text>(mini, "Dialog_SP_message").text);
		mini.push_Widget();
		Assert.True(Get<GameObject>(mini, "DialogBilling").activeSelf);
		GameControll.is_success_connecting = false;
		mini.useSP(10);
		Assert.True(mini.Dialog_alsp.activeSelf);
		mini.open_dialog();
		mini.open_dialog_SP();

		// Each escape closes the topmost open dialog in the order Dialog, billing, reconnect and
		// SP, and returns false once none is open.
		Assert.True(mini.push_escape());
		Assert.False(mini.Dialog.activeSelf);
		Assert.True(mini.push_escape());
		Assert.False(Get<GameObject>(mini, "DialogBilling").activeSelf);
		Assert.True(mini.push_escape());
		Assert.False(mini.Dialog_alsp.activeSelf);
		Assert.True(mini.push_escape());
		Assert.False(mini.Dialog_SP.activeSelf);
		Assert.False(mini.push_escape());

		mini.submit_dialog_alsp();
		Assert.True(Host.RunUntil(() => mini.Dialog_SP.activeSelf));

		// A maintenance reply counts as a failed read and shows --/--; going online recovers.
		Answering("maintenance");
		mini.get_date();
		Assert.True(Host.RunUntil(() => Get<Text>(mini, "GuageText_Text").text == "--/--"));
		Online();
		mini.get_date();
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
	}
}
