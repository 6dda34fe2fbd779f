/*
 * Checks the save file round trip by writing a known value of each field's type into every static
 * GameControll field that matches a public GameData field, saving, relaunching and loading. The
 * memCamera fields are checked apart from the rest, because they come from the main camera's euler
 * angles. Deleting the save through a GameControll instance must remove the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	/// <summary>
	/// Picks one fixed non-default value per field type so that every saved field can be told apart
	/// from its default; any type not listed falls to the string-array branch.
	/// </summary>
	static object Sample(Type t)
	{
		if (t == typeof(bool)) return true;
		if (t == typeof(int)) return 7;
		if (t == typeof(float)) return 1.25f;
		if (t == typeof(long)) return 63912345678L;
		if (t == typeof(string)) return "3-";
		if (t == typeof(bool[])) return new[] { true, false, true };
		if (t == typeof(int[])) return new[] { 1, 2, 3 };
		return new[] { "オレ", "" };
	}

	[Fact]
	public void SaveThenLoadRoundTripsEveryFieldAndDeleteRemovesTheFile()
	{
		GameObject camera = Scenes.MainCamera();
		camera.transform.eulerAngles = new Vector3(10, 20, 30);
		GameControll title = new GameObject("Canvas").AddComponent<GameControll>();
		FieldInfo[] saved = typeof(GameData).GetFields().Where(f => !f.Name.StartsWith("memCamera")).ToArray();

		// Saving at this point leaves no file, and loading then gives the defaults, such as
		// ItemNow -1 and a camera X of 370.
		GameControll.Data_Save();
		Assert.False(File.Exists(SaveFile));
		GameControll.Data_Load();
		Assert.Equal(-1, GameControll.ItemNow);
		Assert.Equal(370f, GameControll.memCameraRotationX);

		foreach (FieldInfo f in saved) typeof(GameControll).GetField(f.Name).SetValue(null, Sample(f.FieldType));
		GameControll.Data_Save();
		// Relaunch resets the static state, and persistentDataPath is pointed back at the test's
		// save directory so Data_Load reads the file just written.
		Relaunch();
		Application.persistentDataPath = SaveDir;
		new GameObject("Canvas").AddComponent<GameControll>();
		GameControll.Data_Load();

		foreach (FieldInfo f in saved) Assert.Equal(Sample(f.FieldType), typeof(GameControll).GetField(f.Name).GetValue(null));
		Assert.Equal(new[] { 10f, 20f, 30f }, new[] { GameControll.memCameraRotationX, GameControll.memCameraRotationY, GameControll.memCameraRotationZ });

		title.Data_Delete();
		Assert.False(File.Exists(SaveFile));
	}
}
