/*
 * Offsets the camera from its default position by the player sheep's scaled position, or moves it
 * to x 100 when there is no player sheep.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraClass : MonoBehaviour {

	public virtual void Update() {
		Transform sheepTransform = SheepClass.GetPlayerSheepTransform();
		if(!sheepTransform){
			Vector3 v = transform.position;
			v.x = 100f;
			transform.position = v;
		}else{
			Vector3 v = sheepTransform.position / (CONST.fieldDimention*2);
			v.y = 1f;
			v.x = v.x*(CONST.deltaX*(0.7f - v.z));
			v.z = v.z*CONST.deltaZ;
			transform.position = CONST.defaultCameraPos + v;
		}
	}
}
