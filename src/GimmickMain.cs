/*
 * Opens one of three puzzles chosen by a string key. A coroutine polls at each frame end until
 * that puzzle deactivates itself, and IsWait blocks new requests until then. close_Gimmick closes
 * the first open puzzle in order 1, 2, 3 and reports whether one was closed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GimmickMain : MonoBehaviour{
	[SerializeField]
	Gimmick1 Gimmick1;
	[SerializeField]
	Gimmick2 Gimmick2;
	[SerializeField]
	Gimmick3 Gimmick3;

	public bool IsWait=false;

	public bool close_Gimmick()
	{
		if (Gimmick1.close_Main_bool())
		{
			return true;
		}
		if (Gimmick2.close_Main_bool())
		{
			return true;
		}
		if (Gimmick3.close_Main_bool())
		{
			return true;
		}
		return false;
	}

	public void open_Gimmick(string str1,string str2="0")
	{
		if (!IsWait)
		{
			IsWait = true;
			StartCoroutine(open_Gimmick_cor(str1, str2));
		}
	}
	IEnumerator open_Gimmick_cor(string str1,string str2) {
		switch (str1)
		{
			case "1"://数字遠心
				// An empty argument becomes "0", so the lock answer is 000.
				if (str2.Equals(string.Empty))
				{
					str2 = "0";
				}
				Gimmick1.num_lock(int.Parse(str2));
				while (Gimmick1.gameObject.activeSelf)
				{
					yield return new WaitForEndOfFrame();
				}
				break;
			case "2"://10キー
				// This puzzle ignores str2 and always uses this code. An unrecognised key matches
				// no case, so IsWait is cleared at once.
				Gimmick2.num_10key("623138");
				while (Gimmick2.gameObject.activeSelf)
				{
					yield return new WaitForEndOfFrame();
				}
				break;
			case "3"://ノブ
				Gimmick3.tsumami();
				while (Gimmick3.gameObject.activeSelf)
				{
					yield return new WaitForEndOfFrame();
				}
				break;

		}


		IsWait = false;
	}


}
