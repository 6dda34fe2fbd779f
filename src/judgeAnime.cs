/*
 * Animation-end callback that sets the main camera's minigame_2_main state to "setEnd", then
 * destroys this object.
 */
using UnityEngine;

public class judgeAnime : MonoBehaviour {
    private minigame_2_main gameScript;
	// Use this for initialization
	void Start () {
        gameScript = Camera.main.gameObject.GetComponent<minigame_2_main>();
    }
	
    public void endAnimeJudge()
    {
        gameScript.nowState = "setEnd";
        Destroy(this.gameObject);
    }
}
