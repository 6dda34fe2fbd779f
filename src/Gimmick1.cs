/*
 * Implements a three-digit combination lock whose digits sit on horizontally dragged reels. Each
 * reel is five images, two on each side of a center slot, that all move together. Once the center
 * passes half a slot, the reel jumps back one slot and Number_Shift steps the digit and reassigns
 * the sprites, so the scroll looks continuous. A reel that is not being dragged eases back toward
 * zero. ok_button compares the digits with the answer set by num_lock, records success in
 * GameControll.Puzzle_isSuccess and closes the lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gimmick1 : MonoBehaviour{
	/// <summary>
	/// Answer digits for reels 1 to 3, filled by num_lock from the hundreds, tens and ones places.
	/// </summary>
	int answerN1;
	int answerN2;
	int answerN3;
	/// <summary>
	/// Slot spacing, measured in Start as the center image width plus 5; a reel wraps when its
	/// center moves past half of this.
	/// </summary>
	float Nn_C_width;
	/// <summary>
	/// Multiplier applied to pointer movement before it moves a reel.
	/// </summary>
	float speed=1.5f;

	int N1;
	[SerializeField]
	GameObject N1_L2;
	[SerializeField]
	GameObject N1_L;
	[SerializeField]
	GameObject N1_C;
	[SerializeField]
	GameObject N1_R;
	[SerializeField]
	GameObject N1_R2;

	int N2;
	[SerializeField]
	GameObject N2_L2;
	[SerializeField]
	GameObject N2_L;
	[SerializeField]
	GameObject N2_C;
	[SerializeField]
	GameObject N2_R;
	[SerializeField]
	GameObject N2_R2;

	int N3;
	[SerializeField]
	GameObject N3_L2;
	[SerializeField]
	GameObject N3_L;
	[SerializeField]
	GameObject N3_C;
	[SerializeField]
	GameObject N3_R;
	[SerializeField]
	GameObject N3_R2;

	[SerializeField]
	Sprite[] NumberImage;

	/// <summary>
	/// Reel being dragged: 1 to 3, or 0 for none. pointer_down sets it, and pointer_exit or
	/// releasing all input clears it.
	/// </summary>
	int Kursor = 0;

//--------------------------

	private Vector2 touch_start;		// タッチの始点
	private Vector2 touch_end;			// タッチの終点

	public void num_lock(int ans)
	{
		GameControll.Puzzle_isSuccess = false;

		// Values outside 0..999 are ignored and the lock is not shown, although Puzzle_isSuccess
		// has already been cleared. For example, 472 gives digits 4, 7, 2, and 5 gives 0, 0, 5.
		if (0 <= ans && ans < 1000)
		{
			//入力されたもの
			answerN3 = ans % 10;
			ans /= 10;
			answerN2 = ans % 10;
			ans /= 10;
			answerN1 = ans % 10;

			Number_Reset();

			//表示
			this.gameObject.SetActive(true);
		}
	}

	void num_lock_ok()
	{
		Debug.Log("正解！");
		close_Main();
	}

	void num_lock_ng()
	{
		Debug.Log("不正解！");
		close_Main();
	}

	void num_lock_close()
	{

	}

	//--------------------------
	// Use this for initialization
	void Start () {
		N1 = 0;
		N2 = 0;
		N3 = 0;
		// Nn_C_width stays zero until Start runs on the object's first activation.
		Nn_C_width = N1_C.GetComponent<RectTransform>().sizeDelta.x + 5;
	}
	
	// Update is called once per frame
	void Update () {
		touch_cont();
	}

	void touch_cont()
	{
		// タッチ操作
		if (Input.touchCount > 0)
		{
			// Only the first touch counts; touch_start is reset after each move, so every frame
			// applies only the distance moved since the previous frame.
			Touch touch = Input.GetTouch(0);

			switch (touch.phase)
			{
				case TouchPhase.Began:
					this.touch_start = touch.position;
					this.touch_end = touch.position;
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					this.touch_end = touch.position;
					move(this.touch_end.x - this.touch_start.x);
					this.touch_start = this.touch_end;
					break;
				case TouchPhase.Ended:
				default:
					break;
			}
		}
		//マウス操作
		else if (Input.GetMouseButtonDown(0))
		{
			this.touch_start = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			this.touch_end = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		else if (Input.GetMouseButton(0))
		{
			// Mouse dragging mirrors the touch path so the lock works in the editor and on
			// desktop.
			this.touch_end = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			move(this.touch_end.x - this.touch_start.x);
			this.touch_start = this.touch_end;
		}
		else
		{
			// With no touch and no mouse button held, no reel is dragged, so the spring-back below
			// applies to all three.
			Kursor = 0;
		}

		//0に戻し
		if (N1_C.transform.localPosition.x != 0 && Kursor != 1)
		{
			// Moves toward zero by at most a twentieth of a slot per frame, and Max/Min stop it
			// exactly at zero; e.g. width 100 and x 12 give 7, then 2, then 0.
			if (N1_C.transform.localPosition.x > 0)
			{
				moveN1(Mathf.Max(-N1_C.transform.localPosition.x, -Nn_C_width/20));
			}
			else
			{
				moveN1(Mathf.Min(-N1_C.transform.localPosition.x, Nn_C_width/20));
			}
		}
		if (N2_C.transform.localPosition.x != 0 && Kursor != 2)
		{
			if (N2_C.transform.localPosition.x > 0)
			{
				moveN2(Mathf.Max(-N2_C.transform.localPosition.x, -Nn_C_width / 20));
			}
			else
			{
				moveN2(Mathf.Min(-N2_C.transform.localPosition.x, Nn_C_width / 20));
			}
		}
		if (N3_C.transform.localPosition.x != 0 && Kursor != 3)
		{
			if (N3_C.transform.localPosition.x > 0)
			{
				moveN3(Mathf.Max(-N3_C.transform.localPosition.x, -Nn_C_width / 20));
			}
			else
			{
				moveN3(Mathf.Min(-N3_C.transform.localPosition.x, Nn_C_width / 20));
			}
		}
	}

	void move(float delta)
	{
		// With Kursor 0 the drag is ignored.
		switch (Kursor) {
		case 1:
			moveN1(delta*speed);
			break;
		case 2:
			moveN2(delta * speed);
			break;		
		case 3:
			moveN3(delta * speed);
			break;
		default:
			break;
		}

	}

	void moveN1(float delta)
	{
		Vector3 st = Vector3.right * delta;
		N1_L2.transform.localPosition += st;
		N1_L.transform.localPosition += st;
		N1_C.transform.localPosition += st;
		N1_R.transform.localPosition += st;
		N1_R2.transform.localPosition += st;

		// Past half a slot to the right, the reel shifts back one full slot and the digit
		// decreases; e.g. width 100 and x 60 give x -40 with one shift. The recursive call
		// rechecks, so a jump to x 170 gives two shifts and ends at -30.
		if (N1_C.transform.localPosition.x * 2 > Nn_C_width)
		{
			moveN1(-Nn_C_width);
			Number_Shift(-1,1);
		}
		else if (N1_C.transform.localPosition.x * 2 < -Nn_C_width)
		{
			moveN1(Nn_C_width);
			Number_Shift(1, 1);
		}
	}

	void moveN2(float delta)
	{
		// Same scheme as moveN1 for reel 2.
		Vector3 st = Vector3.right * delta;
		N2_L2.transform.localPosition += st;
		N2_L.transform.localPosition += st;
		N2_C.transform.localPosition += st;
		N2_R.transform.localPosition += st;
		N2_R2.transform.localPosition += st;

		if (N2_C.transform.localPosition.x * 2 > Nn_C_width)
		{
			moveN2(-Nn_C_width);
			Number_Shift(-1, 2);
		}
		else if (N2_C.transform.localPosition.x * 2 < -Nn_C_width)
		{
			moveN2(Nn_C_width);
			Number_Shift(1, 2);
		}
	}

	void moveN3(float delta)
	{
		// Same scheme as moveN1 for reel 3.
		Vector3 st = Vector3.right * delta;
		N3_L2.transform.localPosition += st;
		N3_L.transform.localPosition += st;
		N3_C.transform.localPosition += st;
		N3_R.transform.localPosition += st;
		N3_R2.transform.localPosition += st;

		if (N3_C.transform.localPosition.x * 2 > Nn_C_width)
		{
			moveN3(-Nn_C_width);
			Number_Shift(-1, 3);
		}
		else if (N3_C.transform.localPosition.x * 2 < -Nn_C_width)
		{
			moveN3(Nn_C_width);
			Number_Shift(1, 3);
		}
	}

	bool check_answer()
	{
		if (N1 == answerN1 && N2 == answerN2 && N3 == answerN3)
		{
			return true;
		}
		return false;
	}

	public void ok_button() {
		// Both outcomes close the lock; only success sets the flag, which was cleared in num_lock.
		if (check_answer())
		{
			GameControll.Puzzle_isSuccess = true;
			num_lock_ok();
		}
		else
		{
			num_lock_ng();
		}
	}

	void Number_Reset()
	{
		//1位
		N1 = 0;
		//0をもとに
		N1_L2.GetComponent<Image>().sprite = NumberImage[8];
		N1_L.GetComponent<Image>().sprite = NumberImage[9];
		N1_C.GetComponent<Image>().sprite = NumberImage[0];
		N1_R.GetComponent<Image>().sprite = NumberImage[1];
		N1_R2.GetComponent<Image>().sprite = NumberImage[2];

		//2位
		N2 = 0;
		//0をもとに
		N2_L2.GetComponent<Image>().sprite = NumberImage[8];
		N2_L.GetComponent<Image>().sprite = NumberImage[9];
		N2_C.GetComponent<Image>().sprite = NumberImage[0];
		N2_R.GetComponent<Image>().sprite = NumberImage[1];
		N2_R2.GetComponent<Image>().sprite = NumberImage[2];

		//3位
		N3 = 0;
		//0をもとに
		N3_L2.GetComponent<Image>().sprite = NumberImage[8];
		N3_L.GetComponent<Image>().sprite = NumberImage[9];
		N3_C.GetComponent<Image>().sprite = NumberImage[0];
		N3_R.GetComponent<Image>().sprite = NumberImage[1];
		N3_R2.GetComponent<Image>().sprite = NumberImage[2];
	}

	/// <summary>
	/// i is the step (+1 or -1) and n selects the reel; any other n does nothing. The digit wraps
	/// within 0..9, so 9+1 gives 0 and 0-1 gives 9.
	/// </summary>
	void Number_Shift(int i,int n)
	{
		int num;

		switch (n) {
			case 1:
				num = N1;
				break;
			case 2:
				num = N2;
				break;
			case 3:
				num = N3;
				break;
			default:
				return;
		}
		num += i;
		//値を調整
		if (num > 9)
		{
			num -= 10;
		}
		else if(num < 0)
		{
			num += 10;
		}

		// Holds the five visible digits centred on num, each wrapped once; e.g. num 9 gives 7, 8,
		// 9, 10, 11, which becomes 7, 8, 9, 0, 1.
		int[] arry = new int[] {num-2,num-1,num,num+1,num+2};

		if (arry[0] < 0)
		{
			arry[0] += 10;
		}
		if(arry[1]<0)
		{
			arry[1]+=10;
		}
		if(arry[3]>9)
		{
			arry[3]-=10;
		}
		if(arry[4]>9)
		{
			arry[4]-=10;
		}
		
		switch (n) {
			case 1:
				N1 = num;
				N1_L2.GetComponent<Image>().sprite = NumberImage[arry[0]];
				N1_L.GetComponent<Image>().sprite = NumberImage[arry[1]];
				N1_C.GetComponent<Image>().sprite = NumberImage[arry[2]];
				N1_R.GetComponent<Image>().sprite = NumberImage[arry[3]];
				N1_R2.GetComponent<Image>().sprite = NumberImage[arry[4]];
				break;
			case 2:
				N2 = num;
				N2_L2.GetComponent<Image>().sprite = NumberImage[arry[0]];
				N2_L.GetComponent<Image>().sprite = NumberImage[arry[1]];
				N2_C.GetComponent<Image>().sprite = NumberImage[arry[2]];
				N2_R.GetComponent<Image>().sprite = NumberImage[arry[3]];
				N2_R2.GetComponent<Image>().sprite = NumberImage[arry[4]];
				break;
			case 3:
				N3 = num;
				N3_L2.GetComponent<Image>().sprite = NumberImage[arry[0]];
				N3_L.GetComponent<Image>().sprite = NumberImage[arry[1]];
				N3_C.GetComponent<Image>().sprite = NumberImage[arry[2]];
				N3_R.GetComponent<Image>().sprite = NumberImage[arry[3]];
				N3_R2.GetComponent<Image>().sprite = NumberImage[arry[4]];
				break;
			default:
				return;
		}
	}

	//ボタンを押したとき、n番のものが動くモードへ
	public void pointer_down(int n)
	{
		// A reel is taken only if none is already held, so a second press cannot take over the
		// drag.
		if(Kursor==0)
		{
			Kursor = n;
		}
	}

	public void pointer_exit(int n)
	{
		// Releases the drag only when the pointer leaves the reel that holds it.
		if (Kursor == n)
		{
			Kursor = 0;
		}
	}
	public void close_Main()
	{
		close_Main_bool();
	}

	public bool close_Main_bool()
	{
		// Returns true only when the lock was open and is now closed; GimmickMain relies on this
		// to close one puzzle at a time.
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
			num_lock_close();
			return true;
		}
		return false;
	}
}
