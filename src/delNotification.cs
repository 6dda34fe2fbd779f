/*
 * Keeps one object alive across scenes that clears the app's notifications through the Android
 * activity. It does this once at Start and again ten frames after each resume from pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class delNotification : MonoBehaviour
{
    public static delNotification Instance { get; private set; }

	void Awake()
	{
		// A second copy, for example from reloading the scene, destroys itself, so only the first
		// instance persists.
		if (Instance != null) {
			Destroy(this.gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

    void Start()
    {
        deleteNotification();
    }

    bool delete_run = false;
    void Update()
    {
        if (delete_run)
        {
            delete_run = false;
            StartCoroutine(deleteNotification_cor());
        }
    }

    IEnumerator deleteNotification_cor()
    {
        int wt_frame = 10;
        while(wt_frame > 0)
        {
            wt_frame--;
            yield return new WaitForEndOfFrame();
        }
        deleteNotification();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {

        }
        else
        {
            // A resume only sets delete_run; Update then starts the coroutine that waits ten
            // frames before deleting.
            delete_run = true;
        }
    }

    public static void deleteNotification()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
                context.Call("deleteNotification", new object[] {});
			}
		}
    }
}
