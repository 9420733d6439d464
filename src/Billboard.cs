using UnityEngine;

[System.Serializable]
public class Billboard : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		// Passing the camera's up vector keeps this aligned with the view's roll.
		transform.LookAt(Camera.main.transform.position, Camera.main.transform.up);
	}
}
