/*
 * Animation-end callback that sets the main camera's minigame_2_main state to "setQuiz", then
 * destroys this object.
 */
using UnityEngine;

public class cdAnime : MonoBehaviour
{
    public minigame_2_main gameScript;
    // Use this for initialization
    void Start()
    {
        gameScript = Camera.main.gameObject.GetComponent<minigame_2_main>();
    }

    public void endAnime()
    {
        gameScript.nowState = "setQuiz";
        Destroy(this.gameObject);
    }
}
