/*
 * Places a fresh set of barriers at random points on the field and keeps them in a static array,
 * so the whole set can be hidden, shown or destroyed at once. Reset destroys the old set before
 * building a new one, and DestroyAll nulls the array, so HideAll and UnhideAll do nothing until
 * the next Reset.
 */
using UnityEngine;

[System.Serializable]
public class BarrierClass : MonoBehaviour {
	public static BarrierClass[] allBarriers;
	
	public static void DestroyAll () {
		if (allBarriers == null) return;
		foreach (BarrierClass barrier in allBarriers) if (barrier) Destroy(barrier.gameObject);
		allBarriers = null;
	}
	
	public static void Reset (int barrierCount) {
		DestroyAll();
		allBarriers = new BarrierClass[barrierCount];
		// Seeded with (0,0,0), so no barrier is placed closer than CONST.barrierBetween to that
		// point.
		UnityScript.Lang.Array otherBarriers = new UnityScript.Lang.Array();
		otherBarriers.Add(new Vector3(0,0,0));
		for (int i=0; i<barrierCount; i++) {
			PREFAB_TYPE barrierType = (PREFAB_TYPE)(int)Mathf.Floor(Random.value*2);
			BarrierClass newBarrier = (BarrierClass)Prefabs.CreateFromPrefab(barrierType);
			newBarrier.transform.parent = GameLogic.GetTransform();
			bool newBarrierValid = false;

			// Retries random spots until one is at least CONST.barrierBetween from the origin and
			// from every earlier barrier. Each coordinate is a whole number: 3.2 rounds up to 4,
			// and minus 8 gives -4.
			while(!newBarrierValid)
			{
				newBarrier.transform.position = new Vector3(
					Mathf.Ceil(Random.value*CONST.fieldDimention)-8,
					0, 
					Mathf.Ceil(Random.value*CONST.fieldDimention)-8);
				Quaternion rotation = newBarrier.transform.localRotation;
				rotation.eulerAngles = new Vector3(270, 360 * Random.value, 0);
				newBarrier.transform.localRotation = rotation;
				newBarrierValid = true;
				foreach(Vector3 barrier in otherBarriers)
				{
					if(Vector3.Distance(newBarrier.transform.position, barrier) < CONST.barrierBetween) newBarrierValid = false;
				}
			}
			otherBarriers.Add(newBarrier.transform.position);
			allBarriers[i] = newBarrier;
		}
	}

	public static void HideAll () {
		if (allBarriers == null) return;
		foreach (BarrierClass barrier in allBarriers) barrier.Hide();
	}

	public static void UnhideAll () {
		if (allBarriers == null) return;
		foreach (BarrierClass barrier in allBarriers) barrier.Unhide();
	}
	
	public void Hide () {
		if (gameObject.active) {
			gameObject.active = false;
			foreach (Transform c in transform) c.gameObject.active = false;
		}
	}

	public void Unhide () {
		if (!gameObject.active) {
			gameObject.active = true;
			foreach (Transform c in transform) c.gameObject.active = true;
		}
	}
}
