/*
 * Runs one pickup that waits off the field, then sits on it. Reset creates it and calls Disappear
 * to start respawnTime. Update counts that down, then Appear picks a random type and a spot clear
 * of barriers. While visibleTime lasts, the nearest living sheep within takeBonusRadius gets the
 * type, and the bonus disappears.
 */
using UnityEngine;

[System.Serializable]
public class BonusClass : MonoBehaviour {
	public static BonusClass[] allBonuses;
	public AudioClip takeClip;
	public AudioClip appearClip;
	public Material lifeMaterial;
	public Material armorMaterial;
	public Material boostMaterial;
	public GameObject body;
	public GameObject shadow;

	BONUS_TYPE type = BONUS_TYPE.DEFAULT;
	float respawnTime;
	float visibleTime;

	public static void DestroyAll(){
		if(null == allBonuses) return;
		foreach(BonusClass bonus in allBonuses){
			if(bonus){
				GameObject.Destroy(bonus.gameObject);
			}
		}
		allBonuses = null;
	}

	public static void Reset()
	{
		int n = 1;
		DestroyAll();
		allBonuses = new BonusClass[n];
		for(int i=0; i<n; i++){
			BonusClass bonus = (BonusClass) Prefabs.CreateFromPrefab(PREFAB_TYPE.BONUS);
			bonus.transform.parent = GameLogic.GetTransform();
			allBonuses[i] = bonus;
		}
		foreach(BonusClass bonus in allBonuses){
			bonus.Disappear();
		}
	}

	/// <summary>
	/// Each material shows a quarter-by-quarter cell of its texture. The offsets pick different
	/// cells of the bottom row.
	/// </summary>
	public virtual void Start(){
		lifeMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
		lifeMaterial.SetTextureOffset("_MainTex", new Vector2(0.25f, 0f));
		armorMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
		armorMaterial.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
		boostMaterial.SetTextureScale("_MainTex", new Vector2(0.25f, 0.25f));
		boostMaterial.SetTextureOffset("_MainTex", new Vector2(0.5f, 0f));
	}

	/// <summary>
	/// Returns true when the type is unchanged or was applied. An unknown value returns false and
	/// keeps the type and material.
	/// </summary>
	public virtual bool SetType(BONUS_TYPE value){
		if(value == type) {
			return true;
		}
		var r = body.renderer;
		switch(value){
			case BONUS_TYPE.LIFE	: r.material = lifeMaterial; break;
			case BONUS_TYPE.ARMOR	: r.material = armorMaterial; break;
			case BONUS_TYPE.BOOST	: r.material = boostMaterial; break;
			default: return false;
		}
		type = value;
		return true;
	}

	public virtual void Appear(){
		respawnTime = 0;
		visibleTime = CONST.visibleTime;
		// Gives 1..3, or 4 when Random.value is exactly 1. SetType rejects 4, so the previous type
		// stays.
		int n = (int)(Random.value*3 + 1);
		SetType((BONUS_TYPE) n);
		MakeVisible();
		//set position
		bool ok = false;
		// Resamples until no barrier is within 3*posRandom on the ground plane, the same clearance
		// bombs keep.
		while(!ok){
			transform.position = new Vector3(
				Mathf.Ceil(Random.value*CONST.fieldDimention) - 8,
				CONST.bonusPosY,
				Mathf.Ceil(Random.value*CONST.fieldDimention) - 8
			);
			ok = true;
			if(null != BarrierClass.allBarriers){
				foreach(BarrierClass barrier in BarrierClass.allBarriers){
					Transform barrierTransform = barrier.transform;
					Vector3 barrierVector = transform.position - barrierTransform.position;
					barrierVector.y = 0;
					if(barrierVector.magnitude < 3*CONST.posRandom) ok = false;
				}
			}
		}
		audio.clip = appearClip;
		audio.Play();
	}

	public virtual void Disappear(){
		respawnTime = CONST.respawnTime;
		visibleTime = 0;
		MakeInvisible();
	}

	public virtual bool IsOnLevel(){
		return visibleTime > 0;
	}

	public virtual void Update(){
		// Turns the renderer back on if it was off while the bonus is on the field.
		if(IsOnLevel() && !isVisible()) MakeVisible();
		if(visibleTime > 0) {
			visibleTime -= Time.deltaTime;
			if(visibleTime <= 0) Disappear();
		}
		else if(respawnTime > 0) {
			respawnTime -= Time.deltaTime;
			if(respawnTime <= 0) Appear();
		}
		if(!IsOnLevel()) return;
		// Starting minDist at twice the radius leaves the radius test as the real limit. Among
		// sheep in range, the closest one wins.
		float minDist = 2*CONST.takeBonusRadius;
		SheepClass nearestSheep = null;
		if(null != SheepClass.allSheeps){
			foreach(SheepClass sheep in SheepClass.allSheeps){
				if(sheep && sheep.IsAlive()){
					Vector3 v = sheep.transform.position - transform.position;
					v.y = 0;
					if(v.magnitude <= CONST.takeBonusRadius && v.magnitude < minDist){
						minDist = v.magnitude;
						nearestSheep = sheep;
					}
				}
			}
		}
		if(nearestSheep){
			audio.clip = takeClip;
			audio.Play();
			nearestSheep.TakeBonus(type);
			Disappear();
		}
	}

	public static void HideAll(){
		if(null == allBonuses) return;
		foreach(BonusClass bonus in allBonuses)
			bonus.Hide();
	}

	public static void UnhideAll(){
		if(null == allBonuses) return;
		foreach(BonusClass bonus in allBonuses)
			bonus.Unhide();
	}

	/// <summary>
	/// Deactivating the object stops Update, which pauses both timers.
	/// </summary>
	public virtual void Hide(){
		if(gameObject.active){
			gameObject.active = false;
			body.active = false;
			shadow.active = false;
		}
	}

	public virtual void Unhide(){
		if(!gameObject.active){
			gameObject.active = true;
			body.active = true;
			shadow.active = true;
		}
	}

	public virtual bool isHidden(){
		return !gameObject.active;
	}

	public virtual void MakeVisible(){
		if(!body.renderer.enabled) {
			body.renderer.enabled = true;
			shadow.renderer.enabled = true;
		}
	}

	public virtual void MakeInvisible(){
		if(body.renderer.enabled) {
			body.renderer.enabled = false;
			shadow.renderer.enabled = false;
		}
	}

	public virtual bool isVisible(){
		return body.renderer.enabled;
	}
}
