using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;

public class InputText : MonoBehaviour 
{
	private bool ison_dialog;

	// ダイアログ変数
	[SerializeField]
	public GameObject input_dialog_obj;	// ダイアログを格納しているGameObject
	private string ret_str;				// ダイアログの文字列を格納する変数
	[SerializeField]
	InputField IF_Text;
	public bool IsWait=false;


	#if UNITY_IOS
	[DllImport("__Internal")]
	private static extern string SetInputKey(string title);//from objective_c
	[DllImport("__Internal")]
	private static extern bool GetIsonDialog();//from objective_c
	[DllImport("__Internal")]
	private static extern string GetInputKey();//from objective_c
	#endif

	private string[] Answer = { "ｲｽの下", "ｲｽノ下", "ｲｽﾉ下", "ｲｽのした", "ｲｽノした", "ｲｽﾉした", "イスの下", "イスノ下", "イスﾉ下", "イスのした", "イスノした", "イスﾉした", "いすの下", "いすノ下", "いすﾉ下", "いすのした", "いすノした", "いすﾉした",
		"椅子の下", "椅子ノ下", "椅子ﾉ下", "椅子のした", "椅子ノした", "椅子ﾉした" };

	public void inputTextA()
	{
		GameControll.Puzzle_isSuccess = false;

		if (!IsWait)
		{
			IsWait = true;
			open_input_dialog();
		}
	}

	public void inputTextB()
	{
		GameControll.Puzzle_isSuccess = false;

		if (!IsWait)
		{
			IsWait = true;
			StartCoroutine(inputText_cor("書かれている文字は？"));
		}
	}

	public void OKbutton_input_dialog()
	{
		if (IsWait)
		{
			ret_str = IF_Text.text;
			check_InputStr();
		}
		close_input_dialog();
	}

	public void open_input_dialog()
	{
		IF_Text.text = string.Empty;
		input_dialog_obj.SetActive(true);
	}

	public void close_input_dialog()
	{
		if (IsWait)
		{
			IsWait = false;
		}
		input_dialog_obj.SetActive(false);
	}

	public void inputText(string title)
	{
		StartCoroutine(inputText_cor(title));
	}

	IEnumerator inputText_cor(string title)
	{
		ison_dialog = true;

		using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				joCurrentActivity.Call("inputText", title);

				while (ison_dialog)
				{
					yield return null;

					ison_dialog = joCurrentActivity.Call<bool>("get_ison_dialog");
				}
				ret_str = joCurrentActivity.Call<string>("get_InputStr");

				if (ret_str.Equals(string.Empty))
				{
					if (IsWait)
					{
						IsWait = false;
					}
				}
				else
				{
					check_InputStr();
				}
			}
		}
	}

	void check_InputStr()
	{
		Debug.Log("input:" + ret_str);

		bool judge = false;
		for (int i = 0; i < Answer.Length; i++)
		{
			if (ret_str.Equals(Answer[i]))
			{
				judge = true;
				break;
			}
		}
		if (judge)
		{
			GameControll.Puzzle_isSuccess = true;
			Debug.Log("正解！");
		}
		else
		{
			Debug.Log("不正解！");
		}
		IsWait = false;
	}
}
