/*
 * Sits on the DATA object beside DATA: keeps the ach1 count, which starts from PlayerPrefs, and asks
 * the Leadbolt ad plug-in for an interstitial when showInterstitial is called.
 */
using UnityEngine;

[System.Serializable]
public class leadboltControl : MonoBehaviour {
	public int ach1;

	public virtual void Start () {
		ach1 = PlayerPrefs.GetInt("ach1");
	}

	public virtual void showInterstitial () {
		Leadbolt.ShowInterstitial();
	}
}
