/*
 * Implements a numeric keypad puzzle: digit buttons fill slots from left to right while a cursor
 * frame follows the next slot. Backspace clears a slot, and OK compares the filled slots with the
 * answer digits, sets GameControll.Puzzle_isSuccess on a match and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gimmick2 : MonoBehaviour{
	[SerializeField]
	GameObject[] Window_Input;
	[SerializeField]
	Sprite QuestionImage;
	[SerializeField]
	Sprite[] NumberImage;
	[SerializeField]
	Vector2 QuestionSize;
	[SerializeField]
	Vector2 NumberSize;
	[SerializeField]
	GameObject Window_Kursor;

	int Kursor_num;
	int[] input_num;
	int[] answer_num;

	public void num_10key(string ans_str)
	{
		set_default();
		//正解
		int ansi= int.Parse(ans_str);
		// Digits are filled from the right, so leading zeros survive; e.g. "0420" parses to 420
		// and gives 0, 4, 2, 0. A non-numeric string makes int.Parse throw.
		answer_num = new int[Mathf.Min(ans_str.Length, Window_Input.Length)];
		for (int i = 0; i < (ans_str.Length); i++)
		{
			answer_num[(ans_str.Length) - i - 1] = ansi%10;
			ansi /= 10;
		}
		this.gameObject.SetActive(true);
	}

	void num_10key_ok()
	{
		Debug.Log("正解！");
		close_Main();
	}
	
	void num_10key_ng()
	{
		Debug.Log("不正解！");
		close_Main();
	}

	void num_10key_close()
	{
		
	}
	void set_default(){
		GameControll.Puzzle_isSuccess = false;

		// Empty slots hold -1 and show the question sprite; the cursor returns to the first slot.
		input_num = new int[Window_Input.Length];
		for (int i = 0; i < Window_Input.Length; i++)
		{
			Window_Input[i].GetComponent<Image>().sprite = QuestionImage;
			Window_Input[i].GetComponent<RectTransform>().sizeDelta = QuestionSize;
			set_Kursor(0);
		}
		for (int i = 0; i < input_num.Length; i++)
		{
			input_num[i] = -1;
		}		
	}

	void set_Kursor(int i)
	{
		// Indexes outside the slot range are ignored, so after the last slot is filled the cursor
		// stays on it and another digit overwrites it.
		if (0 <= i && i < input_num.Length)
		{
			Window_Kursor.transform.position = Window_Input[i].transform.position;
			Window_Kursor.GetComponent<RectTransform>().sizeDelta = Window_Input[i].GetComponent<RectTransform>().sizeDelta * 1.2f;
			Window_Kursor.GetComponent<RectTransform>().localScale = Window_Input[i].GetComponent<RectTransform>().localScale;
			Kursor_num = i;
		}
	}

	void set_num(int i)
	{
		input_num[Kursor_num] = i;
		Window_Input[Kursor_num].GetComponent<Image>().sprite = NumberImage[i];
		Window_Input[Kursor_num].GetComponent<RectTransform>().sizeDelta = NumberSize;
		set_Kursor(Kursor_num + 1);
	}

	void back_space()
	{
		int k;
		// On an empty slot other than the first, the previous slot is cleared and the cursor moves
		// back; otherwise the current slot is cleared.
		if (input_num[Kursor_num] == -1 && Kursor_num > 0)
		{
			k = Kursor_num - 1;
		}
		else
		{
			k = Kursor_num;
		}
		input_num[k] = -1;
		Window_Input[k].GetComponent<Image>().sprite = QuestionImage;
		Window_Input[k].GetComponent<RectTransform>().sizeDelta = QuestionSize;
		set_Kursor(k);
	}

	public void button_n(int n)
	{
		SoundControll.PlaySE_byName("se004");//ボタンON
		set_num(n);
	}

	public void button_BS()
	{
		SoundControll.PlaySE_byName("se004");//ボタンON
		back_space();
	}

	bool check_answer()
	{
		// Only the overlapping length is compared; an unfilled slot holds -1 and never matches a
		// digit.
		for (int i = 0; i < Mathf.Min(input_num.Length,answer_num.Length); i++)
		{
			if (input_num[i] != answer_num[i])
			{
				return false;
			}
		}
		return true;
	}

	public void ok_button()
	{
		if (check_answer())
		{
			GameControll.Puzzle_isSuccess = true;
			num_10key_ok();
		}
		else
		{
			num_10key_ng();
		}
	}

	public void close_Main()
	{
		close_Main_bool();
	}

	public bool close_Main_bool()
	{
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
			num_10key_close();
			return true;
		}
		return false;
	}
}
