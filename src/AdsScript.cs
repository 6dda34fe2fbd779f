using UnityEngine;

/// <summary>
/// show_Ads is kept empty so callers can invoke it without effect.
/// </summary>
public class AdsScript : MonoBehaviour
{
	public void show_Ads()
	{
	}
}
