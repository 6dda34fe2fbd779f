/*
 * Implements a knob puzzle: each press steps one knob through its sprite states, and OK succeeds
 * when the first four knobs are in states 1, 2, 0 and 3. The check needs at least four knobs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gimmick3 : MonoBehaviour {

	[SerializeField]
	Image[] tsumami_Image;
	int[] tsumami_vec;

	[SerializeField]
	Sprite[] tsumami_sprite;


	//順番1231
	public void tsumami()
	{
		set_Default();
		this.gameObject.SetActive(true);
	}

	void tsumami_ok()
	{
		Debug.Log("正解！");
		close_Main();
	}

	void tsumami_ng()
	{
		Debug.Log("不正解！");
		close_Main();
	}

	void tsumami_close()
	{

	}

	void set_Default()
	{
		GameControll.Puzzle_isSuccess = false;
		tsumami_vec = new int[tsumami_Image.Length];

		for (int i = 0; i < tsumami_Image.Length; i++)
		{
			tsumami_vec[i] = 0;
			tsumami_Image[i].sprite = tsumami_sprite[0];
		}
	}

	public void push_tsumami(int n)
	{
		// Out-of-range knobs are ignored; the state wraps modulo the sprite count, e.g. with 4
		// sprites, state 3 goes to 0.
		if (0 <= n && n < tsumami_Image.Length)
		{
			if (tsumami_vec[n] < tsumami_sprite.Length)
			{
				tsumami_vec[n] = (tsumami_vec[n] + 1) % (tsumami_sprite.Length);
				tsumami_Image[n].sprite = tsumami_sprite[tsumami_vec[n]];
			}
		}
	}

	bool check_answer()
	{
		if (tsumami_vec[0] == 1 && tsumami_vec[1] == 2 && tsumami_vec[2] == 0 && tsumami_vec[3] == 3)
		{
			return true;
		}
		return false;
	}

	public void ok_button()
	{
		if (check_answer())
		{
			GameControll.Puzzle_isSuccess = true;
			tsumami_ok();
		}
		else
		{
			tsumami_ng();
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
			tsumami_close();
			return true;
		}
		return false;
	}
}
