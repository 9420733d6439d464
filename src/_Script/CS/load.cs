/*
 * Waits five seconds until the approval flag reads yes, then a tenth of a second, before setting
 * that flag and loading the game scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class load : MonoBehaviour {
	
	public IEnumerator Start() {
		float waitTime = 0.1f;
		// A missing key reads as no, so the first launch gets the long wait.
		if(PlayerPrefs.GetString("of_approval_screen", "no") != "yes")
			waitTime = 5.0f;
		
		yield return new WaitForSeconds(waitTime);
		
		_LoadLevel();
	}
	
	private static void _LoadLevel() {
		print("load level");
		PlayerPrefs.SetString("of_approval_screen", "yes");
		Application.LoadLevel("game_iPad");
	}
	
	public void OnGUI() {
	}
}
