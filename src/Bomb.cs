/*
 * Keeps a pool of bombs that cycle between hidden and live on the field, all driven by one timer,
 * timeTo. Reset builds the pool; Update counts timeTo down, then respawns a hidden bomb through
 * StartCountown or explodes a visible one. A live bomb can be taken, thrown with StartThrowMove or
 * knocked away by a blast through StartExplodeMove, and Update flies it along a height arc,
 * bouncing off walls and barriers. Explode pushes nearby bombs, damages sheep and credits the
 * owner, then HideAfterExplode turns timeTo into a respawn delay. The body renderer's state marks
 * a bomb as in play.
 */
using UnityEngine;

[System.Serializable]
public class BombClass : MonoBehaviour {
	
	/// <summary>
	/// Filled by Reset and set to null by DestroyAll; the static helpers and Explode check for
	/// null.
	/// </summary>
	public static BombClass[] allBombs;
	static GameObject bombContainer;

	public AudioClip[] takeClip;
	/// <summary>
	/// Fuse while the bomb is visible, respawn delay while it is hidden.
	/// </summary>
	public float timeTo = 15.0f;
	public bool canTake;
	public bool mustTake;
	public bool isTaken;
	Vector3 dir = Vector3.zero;
	/// <summary>
	/// Distance still to fly. If both this and explosionDist are positive, Update follows the
	/// throw.
	/// </summary>
	float throwDist = 0;
	float explosionDist = 0;

	float moveSpeed;

	public SheepClass ownerSheep;

	public Transform body;
	public Transform shadow;
	public bool hiddenFlag = false; //to test performance

	public static void DestroyAll(){
		if(null == allBombs) return;
		foreach(BombClass bomb in allBombs){
			if(bomb){
				GameObject.Destroy(bomb.gameObject);
			}
		}
		allBombs = null;
	}

	/// <summary>
	/// Half the bombs, on average, start live. The rest start hidden with their respawn delay
	/// scaled by a random factor, so they reappear at staggered times. For example, a 6 s delay
	/// times 0.25 returns after 1.5 s.
	/// </summary>
	public static void Reset(int bombCount)
	{
		DestroyAll();
		bombContainer = new GameObject("Bomb Container");
		bombContainer.transform.parent = GameLogic.GetTransform();
		allBombs = new BombClass[bombCount];
		for(int i=0; i<bombCount; i++){
			BombClass bomb = (BombClass) Prefabs.CreateFromPrefab(PREFAB_TYPE.BOMB);
			bomb.transform.parent = bombContainer.transform;
			allBombs[i] = bomb;
		}
		foreach(BombClass bomb in allBombs){
			if(Random.value < 0.5f){
				bomb.StartCountown();
			}else{
				bomb.HideAfterExplode();
				bomb.timeTo = bomb.timeTo*Random.value;
			}
		}
	}

	/// <summary>
	/// With fieldDimention 15, Ceil gives 1..15, and subtracting 8 gives a grid cell from -7 to 7.
	/// A jitter of up to posRandom follows. Flight, carry and owner state are all cleared, so this
	/// also relocates a bomb.
	/// </summary>
	public virtual void StartCountown(){
		timeTo = Random.value*(CONST.maxTimeToBoom - CONST.minTimeToBoom) + CONST.minTimeToBoom;
		transform.position = new Vector3(
			Mathf.Ceil(Random.value*CONST.fieldDimention) - (CONST.fieldDimention+1)/2,
			0,
			Mathf.Ceil(Random.value*CONST.fieldDimention) - (CONST.fieldDimention+1)/2
		);
		float r = CONST.bombRadius;
		Vector3 v = body.position;
		v.y = r;
		body.position = v;
		transform.position += new Vector3(
			(Random.value*2 - 1) * CONST.posRandom,
			0,
			(Random.value*2 - 1) * CONST.posRandom
		);
		MakeVisible();
		dir = Vector3.zero;
		throwDist = 0;
		explosionDist = 0;
		canTake = true;
		mustTake = false;
		isTaken = false;
		ownerSheep = null;
	}

	public virtual void StartExplodeMove(Vector3 explodePoint){
		Vector3 v = transform.position - explodePoint;
		v.y = 0;
		if(MyVector3.IsMagnitudeMore(v, CONST.explodeBombRadius)) return;
		dir = v.normalized;
		//if not thrown
		if(throwDist <= 0) {
			explosionDist = Random.value*(CONST.maxExplosionDistance-CONST.minExplosionDistance) + CONST.minExplosionDistance;
			moveSpeed = explosionDist/CONST.flyTime*2.0f;
		}else{
			explosionDist = 0;
		}
		// Shortens the fuse to set off a chain reaction. Max also raises a fuse already below
		// minExplosionTime up to that value.
		timeTo -= Random.value*(CONST.maxExplosionDecTime-CONST.minExplosionDecTime) + CONST.minExplosionDecTime;
		timeTo = Mathf.Max(timeTo, CONST.minExplosionTime);
	}

	/// <summary>
	/// dir is not normalized, so ground speed scales with the length of throwVector, while the
	/// flight still ends after flyTime.
	/// </summary>
	public virtual void StartThrowMove(Vector3 throwVector){
		mustTake = false;
		dir = throwVector;
		dir.y = 0;
		throwDist = CONST.throwDistance;
		moveSpeed = throwDist/CONST.flyTime;
		isTaken = false;
	}

	void Explode(){
		Boom boomInstance = (Boom) Prefabs.CreateFromPrefab(PREFAB_TYPE.BOOM);
		boomInstance.transform.position = body.position;
		//explode other bombs
		if(null != allBombs){
			foreach(BombClass bomb in allBombs){
				if(bomb != this && bomb.isVisible()){
					bomb.StartExplodeMove(transform.position);
				}
			}
		}
		//sheep damage
		int points = 0, killed = 0, injured = 0;
		if(null != SheepClass.allSheeps){
			foreach(SheepClass sheep in SheepClass.allSheeps){
				if(sheep && sheep.IsAlive()){
					MakeDamageResult res = sheep.MakeDamage(transform.position);
					// The owner still takes its own damage, but it adds no points or counts.
					if(sheep != ownerSheep){
						points += res.points;
						switch(res.value){
							case MAKE_DAMAGE_RESULT.KILLED: killed += 1; break;
							case MAKE_DAMAGE_RESULT.INJURED: injured += 1; break;
						}
					}
				}
			}
		}
		if(ownerSheep) ownerSheep.AddPointsKills(points, killed, injured);
		HideAfterExplode();
	}

	/// <summary>
	/// After this delay Update calls StartCountown.
	/// </summary>
	public virtual void HideAfterExplode(){
		canTake = false;
		mustTake = false;
		isTaken = false;
		timeTo = Random.value*(CONST.maxTimeToSpawn - CONST.minTimeToSpawn) + CONST.minTimeToSpawn;
		hiddenFlag = true;
		MakeInvisible();
		throwDist = 0;
		explosionDist = 0;
	}

	public virtual bool Take(){
		if(isTaken || (ownerSheep && ownerSheep.takenBomb == this)){
			return false;
		}
		// Gives index 0..2, or 3 when Random.value is exactly 1. Catch uses index 3 too, so
		// takeClip needs four clips.
		int n = (int)(Random.value*3);
		audio.clip = takeClip[n];
		audio.Play();
		throwDist = 0;
		explosionDist = 0;
		isTaken = true;
		return true;
	}

	public virtual bool Catch(){
		if(isTaken || (ownerSheep && ownerSheep.takenBomb == this)){
			return false;
		}
		audio.clip = takeClip[3];
		audio.Play();
		throwDist = 0;
		explosionDist = 0;
		isTaken = true;
		return true;
	}

	public virtual void Update()
	{
		bool isFlying = (throwDist > 0) || (explosionDist > 0);

		timeTo -= Time.deltaTime;
		// A visible bomb explodes. A hidden bomb has finished its respawn delay and comes back.
		if(timeTo < 0){
			if(isVisible()) Explode();
			else StartCountown();
		}
		ChangeColor();
		
		if(isTaken){
			canTake = false;
		}else{
			if(isFlying)
			{
				// Using Abs instead of negating forces each component inward. This stops it
				// flipping every frame while the bomb is still past the wall.
				float x = CONST.fieldDimention/2 - CONST.bombRadius;
				if(transform.position.x > x) dir.x = -Mathf.Abs(dir.x);
				if(transform.position.x < -x) dir.x = Mathf.Abs(dir.x);
				if(transform.position.z > x) dir.z = -Mathf.Abs(dir.z);
				if(transform.position.z < -x) dir.z = Mathf.Abs(dir.z);
			}
			if(null != BarrierClass.allBarriers){
				foreach(BarrierClass barrier in BarrierClass.allBarriers){
					Transform barrierTransform = barrier.transform;
					Vector3 barrierVector = transform.position - barrierTransform.position;
					barrierVector.y = 0;
					// Any bomb within 3*posRandom of a barrier is moved to a new spot, even while
					// flying. Reflection happens only when the dot product is negative, that is,
					// while heading into the barrier.
					if(MyVector3.IsMagnitudeLess(barrierVector, 3*CONST.posRandom)) StartCountown();
					if(isFlying && MyVector3.IsMagnitudeLess(barrierVector, CONST.bombRadius+CONST.barrierRadius) && (Vector3.Dot(dir, barrierVector) < 0)){
						dir = Vector3.Reflect(dir, barrierVector.normalized);
					}
				}
			}
			float distance = moveSpeed * Time.deltaTime;
			canTake = isVisible();
			mustTake = false;
			if(throwDist > 0)
			{
				if(throwDist < CONST.mustTakeDistance) mustTake = true;
				transform.position = transform.position + dir*distance;
				throwDist -= distance;
				// The flown fraction f = 1 - throwDist/throwDistance runs from 0 to 1. Height
				// falls from takeHeight to bombRadius; at f = 0.5 it is a quarter of the drop
				// below takeHeight.
				float y = CONST.takeHeight - (CONST.takeHeight-CONST.bombRadius) * Mathf.Pow(1-throwDist/(moveSpeed*CONST.flyTime), 2);
				Vector3 v = body.localPosition;
				v.y = y;
				body.localPosition = v;
				canTake = false;
			}
			else if(explosionDist > 0)
			{
				transform.position = transform.position + dir*distance;
				explosionDist -= distance;
				// The bracket runs from 0 to -1, so height falls from bombRadius+explosionHeight
				// to bombRadius. Halfway it is bombRadius + 0.75*explosionHeight.
				float y = CONST.bombRadius + CONST.explosionHeight * (1 - Mathf.Pow(2*explosionDist/(moveSpeed*CONST.flyTime) - 1, 2));
				Vector3 v = body.localPosition;
				v.y = y;
				body.localPosition = v;
				canTake = false;
			}
			//body down
			Vector3 v2 = body.localPosition;
			// An overshooting last step makes the distance negative and would sink the body, so it
			// is clamped to the ground.
			v2.y = Mathf.Max(body.localPosition.y, CONST.bombRadius);
			body.localPosition = v2;
			Vector3 v3 = transform.position;
			v3.y = 0;
			transform.position = v3;
		}
	}

	public static void HideAll(){
		if(null == allBombs) return;
		foreach(BombClass bomb in allBombs)
			bomb.Hide();
	}

	public static void UnhideAll(){
		if(null == allBombs) return;
		foreach(BombClass bomb in allBombs)
			bomb.Unhide();
	}

	/// <summary>
	/// Unlike MakeInvisible, this deactivates the object and stops its Update. The shadow is found
	/// by its child name.
	/// </summary>
	public virtual void Hide(){
		//me
		if(gameObject.active){
			gameObject.active = false;
			//childs
			body.active = false;
			GameObject shadow = transform.Find("shadow").gameObject;
			shadow.active = false;
		}
	}

	public virtual void Unhide(){
		if(!gameObject.active){
			gameObject.active = true;
			body.active = true;
			GameObject shadow = transform.Find("shadow").gameObject;
			shadow.active = true;
		}
	}

	public virtual bool isHidden(){
		return !gameObject.active;
	}

	public virtual void MakeVisible(){
		if(!body.gameObject.renderer.enabled) {
			body.gameObject.renderer.enabled = true;
			shadow.gameObject.renderer.enabled = true;
		}
	}

	public virtual void MakeInvisible(){
		if(body.gameObject.renderer.enabled) {
			body.gameObject.renderer.enabled = false;
			shadow.gameObject.renderer.enabled = false;
		}
	}

	public virtual bool isVisible(){
		return body.gameObject.renderer.enabled;
	}

	/// <summary>
	/// Last band applied, 0 before the first call, so a material is assigned only when the band
	/// changes.
	/// </summary>
	int col; 
	Material[] _materials;
	public virtual void Start()
	{
		_materials = new Material[3] {
			Textures.GetMaterial(MATERIAL_TYPE.BOMB_1),
			Textures.GetMaterial(MATERIAL_TYPE.BOMB_2),
			Textures.GetMaterial(MATERIAL_TYPE.BOMB_3)
		};
	}
	
	void ChangeColor(){
		if(timeTo > 5f) {
			if(col != 1){
				body.renderer.material = _materials[0];
				col = 1;
			}
		}else if(timeTo > 1f){
			if(col != 2){
				body.renderer.material = _materials[1];
				col = 2;
			}
		}else{
			if(col != 3){
				body.renderer.material = _materials[2];
				col = 3;
			}
		}
	}
}
