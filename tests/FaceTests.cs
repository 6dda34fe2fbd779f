/*
 * Checks the face and picture code. ChangeFace turns eye and mouth numbers into sprite names,
 * shows or hides the cheek, and keeps the face in GameControll. AdvPart fades the character in and
 * out and sets the background by file name. Frames are moved with Host.Step and Host.Run, and the
 * sprite names asserted show that a number is padded to two digits, as in "0" giving
 * chara_mouth_00.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FaceTests : GameTest
{
	[Fact]
	public void FaceNumbersArePaddedTheFaceIsStoredAndRestoredInStart()
	{
		// Face_cheek is set before Make so that the first Step, which runs Start, restores it: the
		// eye shows chara_eye_00 and the cheek is on.
		GameControll.Face_cheek = "TRUE";
		ChangeFace face = Make<ChangeFace>();
		Host.Step();
		Assert.Equal("chara_eye_00", Get<Image>(face, "eye").sprite.name);
		Assert.True(Get<GameObject>(face, "cheek").activeSelf);

		// A number that gives no sprite, such as "1-", returns null rather than throwing.
		Assert.Equal("chara_mouth_00", face.ChMouth("0").name);
		Assert.Null(face.ChEye("1-"));
		// ChFace stores all three values in GameControll and turns the cheek off, while the eye
		// sprite is still expected to read chara_eye_00.
		face.ChFace("7", "8", "FALSE");
		Assert.Equal("chara_eye_00", Get<Image>(face, "eye").sprite.name);
		Assert.False(Get<GameObject>(face, "cheek").activeSelf);
		Assert.Equal(new[] { "7", "8", "FALSE" }, new[] { GameControll.Face_eye, GameControll.Face_mouth, GameControll.Face_cheek });
	}

	[Fact]
	public void AdvPictureFadesTheCharacterInAndOutAndLoadsBackgroundsByFileName()
	{
		AdvPart adv = Make<AdvPart>();
		// Images are added to the body, its arm child and the extra layer so that the fade has
		// colours to change.
		Host.Set(adv, "ChangeFace", Make<ChangeFace>());
		Image body = Get<GameObject>(adv, "Chara_hontai").AddComponent<Image>();
		Image arm = Room.Child(body.transform, "arm").AddComponent<Image>();
		Image extra = Get<GameObject>(adv, "Chara_sabun").AddComponent<Image>();

		adv.ChFace("0", "0", "TRUE");
		Assert.Null(Get<Image>(adv, "eye").sprite);
		Assert.Equal("chara_mouth_00", Get<Image>(adv, "mouth").sprite.name);
		Assert.Equal("0", GameControll.Face_eye);

		adv.CharaSetActive(true);
		// The body's alpha reaches 0.5 after five frames, and the arm and extra layer reach full
		// alpha after eleven.
		Host.Run(5);
		Assert.True(Get<GameObject>(adv, "Chara").activeSelf);
		Assert.Equal(0.5f, body.color.a, 3);
		Host.Run(6);
		Assert.Equal(1f, arm.color.a);
		Assert.Equal(1f, extra.color.a);

		// A fade-out cut short after two frames and followed by a fade-in must end with the
		// character shown at full alpha.
		adv.CharaSetActive(false);
		Host.Run(2);
		adv.CharaSetActive(true);
		Host.Run(12);
		Assert.True(Get<GameObject>(adv, "Chara").activeSelf);
		Assert.Equal(1f, body.color.a);
		adv.CharaSetActive(false);
		Host.Run(12);
		Assert.False(Get<GameObject>(adv, "Chara").activeSelf);

		SpriteRenderer bg = Get<SpriteRenderer>(adv, "BackGround");
		// The extension is dropped: ED03_2.png gives the sprite ED03_2, and "clear" empties the
		// renderer.
		adv.setBG("ED03_2.png");
		Assert.Equal("ED03_2", bg.sprite.name);
		adv.setBG("clear");
		Assert.Null(bg.sprite);
	}
}
