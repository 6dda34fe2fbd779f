/*
 * Checks the share text and buttons: the Tweet command fills the pronoun and sentence-ending
 * placeholders from flagString[1], turns off skip and holds GameStop until the share dialog
 * closes. The share buttons build an Android send intent for the app's package, or show an error
 * when that app is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests : RoomTest
{
	[Theory]
	[InlineData("オレ", "オレはゲームするぜ。好きだ")]
	[InlineData("ボク", "ボクはゲームするぞ。好きだよ")]
	[InlineData("私", "私はゲームします。好きです")]
	[InlineData("拙者", "拙者はゲームするでござる。好きでござる")]
	[InlineData("あたし", "あたしはゲームしちゃう。好きなの")]
	[InlineData("ウチ", "ウチはゲームするねん。好きやねん")]
	[InlineData("わらわ", "わらわはゲームするのじゃ。好きじゃ")]
	[InlineData("吾輩", "オレはゲームするぜ。好きだ")]
	public void TweetFillsThePlaceholdersForThePronounAndWaitsWhileTheDialogIsOpen(string pronoun, string expected)
	{
		OpenRoom();
		GameControll.flagString[1] = pronoun;
		Room.Engine.Config.IsSkip = true;
		Room.Play("Tweet,［一人称］はゲーム［語尾動詞］。好き［語尾］");
		SNS sns = Room.Part<SNS>();
		Assert.Equal(expected, Get<string>(sns, "twitter_text"));
		Assert.False(Room.Engine.Config.IsSkip);
		Host.Run(3);
		Assert.True(Room.Main.GameStop);
		sns.Close_TwitterDialog();
		Host.Run(2);
		Assert.False(Room.Main.GameStop);
	}

	[Fact]
	public void ShareButtonsSendTheTextThroughTheShareIntentOrSayTheAppIsMissing()
	{
		SNS sns = Make<SNS>();
		sns.set_TWText("ボクの勝ち");
		AndroidDevice.InstalledPackages.Add("com.twitter.android");
		sns.Twitter_Button();
		// The intent is read back from the last startActivity call on the AndroidDevice fake.
		AndroidJavaObject intent = ((AndroidJavaObject)AndroidDevice.LastArgs("startActivity")[0]).Get<AndroidJavaObject>("intent");
		Assert.Equal("com.twitter.android", intent.Get<string>("setPackage"));
		Assert.Equal("android.intent.action.SEND", intent.Get<string>("setAction"));
		// The sent text begins with the set text and has more appended after a 【 bracket.
		Assert.StartsWith("ボクの勝ち【", intent.Get<string>("android.intent.extra.TEXT"));

		sns.FaceBook_Button();
		Assert.True(sns.errorDialog.activeSelf);
		Assert.Equal("FaceBook公式アプリがインストールされていません。", Get<Text>(sns, "errorDialog_text").text);
		sns.Close_errorDialog();
		Assert.False(sns.errorDialog.activeSelf);
	}
}
