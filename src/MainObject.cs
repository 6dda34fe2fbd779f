/*
 * Keeps the main scene's camera rotation and the positions of two serialized objects in step with
 * static GameControll fields, and picks the opening adventure label and background. Awake runs
 * first. It either applies the stored camera and object state or records the scene's current
 * object positions. On a new game it also allocates the condition flag array. Start then sets
 * Escape_UI_Hide and calls LateStart in the same frame, which runs one of three branches driven by
 * GameControll's isOtherSide and isStartGame flags.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MainObject : MonoBehaviour
{
	public bool GameStop;
	public int ItemMaxNum = 7;
	public int MemoryMaxNum = 10;
	public bool isSPOK;
	[SerializeField]
	private GameObject H2;

	[SerializeField]
	private GameObject H9;
	public bool Escape_UI_Hide;
	[SerializeField]
	private AdvPart AdvPart;
	/// <summary>
	/// Maps scenario labels to contiguous indices 0–63. The N21_2_2 label is appended last at 63,
	/// after the A group, so index order does not follow label order.
	/// </summary>
	public Dictionary<string, int> scenarioDic = new Dictionary<string, int> () {
		{ "【Nsta】", 0 },
		{ "【N00】", 1 },
		{ "【N01】", 2 },
		{ "【N02】", 3 },
		{ "【N03】", 4 },
		{ "【N04】", 5 },
		{ "【N05】", 6 },
		{ "【N06】", 7 },
		{ "【N07_2】", 8 },
		{ "【N07】", 9 },
		{ "【N08】", 10},	
		{ "【N09】", 11 },
		{ "【N10】", 12 },
		{ "【N10_m】", 13 },
		{ "【N11】", 14 },
		{ "【N11_2】", 15 },
		{ "【N12】", 16 },
		{ "【N13】", 17 },
		{ "【N14】", 18 },
		{ "【N15】", 19 },
		{ "【N16】", 20 },
		{ "【N17】", 21 },
		{ "【N18】", 22 },
		{ "【N19】", 23 },
		{ "【N20】", 24 },
		{ "【N21_0】", 25 },
		{ "【N21_1】", 26 },
		{ "【N21_2】", 27 },
		{ "【N21_3】", 28 },
		{ "【N22】", 29 },
		{ "【N23】", 30 },
		{ "【N24】", 31 },

		{ "【A01】", 32 },
		{ "【A02】", 33 },
		{ "【A03】", 34 },
		{ "【A04】", 35 },
		{ "【A05】", 36 },
		{ "【A06】", 37 },
		{ "【A07】", 38 },
		{ "【A08】", 39 },
		{ "【A09】", 40 },
		{ "【A10】", 41 },
		{ "【A11】", 42 },
		{ "【A11_2】", 43 },
		{ "【A12】", 44 },
		{ "【A12_2】", 45 },
		{ "【A13】", 46 },
		{ "【A14】", 47 },
		{ "【A15】", 48 },
		{ "【A16】", 49 },
		{ "【A17】", 50 },
		{ "【A18】", 51 },
		{ "【A19】", 52 },
		{ "【A20】", 53 },
		{ "【A21】", 54 },
		{ "【A22】", 55 },
		{ "【A23】", 56 },
		{ "【A24】", 57 },
		{ "【A25】", 58 },
		{ "【A26】", 59 },
		{ "【A27】", 60 },
		{ "【A28】", 61 },
		{ "【A29】", 62 },
            { "【N21_2_2】", 63 },
	};
	/// <summary>
	/// Maps condition labels to indices into GameControll.ObjConFlag.
	/// </summary>
	public Dictionary<string, int> conditionDic = new Dictionary<string, int> () {
		{ "【Con_P03_1】", 0 },
		{ "【Con_P04_1】", 1 },
		{ "【Con_P04_2】", 2 },
		{ "【Con_P04_3】", 3 },
		{ "【Con_P06_1】", 4 },
		{ "【Con_P07_1】", 5 },
		{ "【Con_P08_1】", 6 },
		{ "【Con_P09_1】", 7 },	
		{ "【Con_P10_1】", 8 },
		{ "【Con_P11_1】", 9 },	
		{ "【Con_P11_2】", 10 },
		{ "【Con_P11_3】", 11 },
		{ "【Con_P11_4】", 12 },
		{ "【Con_P11_5】", 13 },
		{ "【Con_P14_1】", 14 },
		{ "【Con_M02_1】", 15 },
		{ "【Con_M02_2】", 16 },
		{ "【Con_M03_1】", 17 },
		{ "【Con_M03_2】", 18 },
		{ "【Con_M04_1】", 19 },
		{ "【Con_M05_1】", 20 },
		{ "【Con_M05_2】", 21 },
		{ "【Con_M05_3】", 22 },
		{ "【Con_M06_1】", 23 },
		{ "【Con_M06_2】", 24 },
		{ "【Con_M07_1】", 25 },
		{ "【Con_H01_1】", 26 },
		{ "【Con_H02_1】", 27 },
		{ "【Con_H02_2】", 28 },
		{ "【Con_H10_1】", 29 },
		{ "【Con_H09_1】", 30 },
		{ "【Con_H09_2】", 31 },
		{ "【Con_H11_1】", 32 },
		{ "【Con_Stand】", 33 },
		{ "【Con_item01_1】", 34 },
		{ "【Con_item02_1】", 35 },
	};

	void Awake(){
		// A stored X rotation of 360 or more is treated as "nothing stored yet". In that case the
		// scene's own H2 and H9 positions are copied into GameControll so a later load can restore
		// them.
		if (GameControll.memCameraRotationX < 360) {
			Camera.main.transform.eulerAngles = new Vector3(GameControll.memCameraRotationX, GameControll.memCameraRotationY, GameControll.memCameraRotationZ);
			H2.transform.localPosition = new Vector3(GameControll.H2_PosX, GameControll.H2_PosY, GameControll.H2_PosZ);
			H9.transform.localPosition = new Vector3(GameControll.H9_PosX, GameControll.H9_PosY, GameControll.H9_PosZ);
		} else {
			GameControll.H2_PosX = H2.transform.localPosition.x;
			GameControll.H2_PosY = H2.transform.localPosition.y;
			GameControll.H2_PosZ = H2.transform.localPosition.z;

			GameControll.H9_PosX = H9.transform.localPosition.x;
			GameControll.H9_PosY = H9.transform.localPosition.y;
			GameControll.H9_PosZ = H9.transform.localPosition.z;
		}
		Debug.Log ("awake of MainObject.cs");
		if (GameControll.isStartGame)
		{
            Debug.Log("first condition dictionary");
			// The array length equals conditionDic.Count (36), so every index in conditionDic is a
			// valid slot. Flags are only reset on a new game; otherwise the existing array is
			// kept.
			GameControll.ObjConFlag = new bool[conditionDic.Count];
		}
	}

	void Start()
	{
		if (GameControll.isOtherSide) {
			Escape_UI_Hide = true;
		} else {
			Escape_UI_Hide = false;
		}
		// LateStart is a plain call, so it runs in the same frame as Start, after Awake has
		// prepared the flags.
		LateStart ();
	}


	void LateStart()
	{
		// isOtherSide is tested first. If both flags are set, the "otherside" label runs and
		// isStartGame stays true for a later load.
		if (GameControll.isOtherSide)
		{
			GameControll.isOtherSide = false;
			GetComponent<StartAdv>().StartAdvTextSendLabel("otherside");
			this.AdvPart.setBG("black");
		} else if (GameControll.isStartGame)
		{
			GetComponent<StartAdv>().StartAdvTextSendLabel("NSta");
			// The flag is cleared before Data_Save, so reloading this scene takes the
			// clear-background branch instead of starting NSta again.
			GameControll.isStartGame = false;
			GameControll.Data_Save();
			this.AdvPart.setBG("black");
		} else
		{
			this.AdvPart.setBG("clear");
		}
	}

	/// <summary>
	/// Turning the PhysicsRaycaster off stops the EventSystem from delivering pointer events to 3D
	/// objects; setStart turns it back on.
	/// </summary>
	public void setStop(){
		GetComponent<PhysicsRaycaster>().enabled = false;
	}
	public void setStart(){
		GetComponent<PhysicsRaycaster>().enabled = true;
	}
}
