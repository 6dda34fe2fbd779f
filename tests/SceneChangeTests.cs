/*
 * Follows FadeManager.LoadLevel through a fade out, the loading scene and the target scene named
 * in GameControll.loadTargetName. The fade in waits for FadeInDelay, which is used up and reset to
 * 0, and FadeInSkip skips the fade entirely and is then cleared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneChangeTests : GameTest
{
	[Fact]
	public void LoadLevelFadesOutThroughTheLoadingSceneAndFadesBackOnce()
	{
		Scenes.Register();
		Host.RegisterScene("next", () => new GameObject("next"));
		GameControll.loadTargetName = "next";
		GameControll.FadeInDelay = 0.3f;
		FadeManager fade = FadeManager.Instance;

		// Partway through the 0.5 fade out, alpha is between 0 and 1 and no scene has been loaded
		// yet.
		fade.LoadLevel("loading", 0.5f);
		Host.Run(5);
		Assert.InRange(fade.fadeAlpha, 0.1f, 0.99f);
		Assert.Equal("", SceneManager.GetActiveScene().name);

		Host.Run(10);
		Assert.Equal("loading", SceneManager.GetActiveScene().name);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "next"));
		// On arrival alpha stays at 1 while the 0.3 FadeInDelay runs, then falls to 0 over about
		// 20 more frames.
		Assert.Equal(1f, fade.fadeAlpha);
		Assert.Equal(0f, GameControll.FadeInDelay);
		Host.Run(5);
		Assert.Equal(1f, fade.fadeAlpha);
		Host.Run(10);
		Assert.InRange(fade.fadeAlpha, 0.01f, 0.99f);
		Host.Run(10);
		Assert.Equal(0f, fade.fadeAlpha);

		// Loading the loading scene directly with FadeInSkip set reaches the target with no fade
		// at all.
		GameControll.FadeInSkip = true;
		SceneManager.LoadScene("loading");
		Host.Step();
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "next"));
		Assert.Equal(0f, fade.fadeAlpha);
		Assert.False(GameControll.FadeInSkip);
	}
}
