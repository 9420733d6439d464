/*
 * Runs the sheep in a bomb-throwing arena: a static roster with one player sheep and the rest
 * bots, plus each sheep's movement, bomb carrying and throwing, damage, bonuses and death.
 * Reset(int) destroys the old roster, places bots on a circle with the player at the centre, and
 * records how many are alive. Each frame Update reads the nearest bomb that the SetBombCanTake
 * coroutine has found, hands control to either the AI or the joystick and fire-button logic, moves
 * the CharacterController and keeps any carried bomb in front of the sheep. MakeDamage lowers life
 * according to distance from a blast; at zero life DeadSheep starts a sinking phase, after which
 * Update destroys the object and CheckForGameOver picks game over or next level. The joystick,
 * fire button and camera references are static, found lazily, and shared by every sheep.
 */
using UnityEngine;

[System.Serializable]
public class SheepClass : MonoBehaviour
{
	/// <summary>
	/// Filled by Reset with the player at the last index; destroyed entries test false, so loops
	/// check each one before use.
	/// </summary>
	public static SheepClass[] allSheeps;
	private static SheepClass _playerSheep;
	/// <summary>
	/// Set to the full count in Reset and decremented only when a bot finishes dying; see
	/// CheckForGameOver.
	/// </summary>
	private static int _aliveSheepCount;
	public static GUIJoystickClass joystick;
	public static GUIButtonClass fireButton;
	private static Transform cameraTransform;
	public SheepAnimClass anim;
	public AudioClip deathClip;
	public AudioClip halfDeathClip;
	public BombClass takenBomb;
	public int life;
	private bool isDead;
	/// <summary>
	/// Counts down from CONST.deadTime after death and drives the sinking height in Update.
	/// </summary>
	private float deadTime;
	private CharacterController character;
	private Vector3 velocity;
	/// <summary>
	/// Decremented only in getAICanMove; a heading change is allowed only while it is negative, and
	/// the delay is then restarted.
	/// </summary>
	private float changeDirDelay;
	public int points;
	public int kills;
	public bool isWounded;
	private bool isDown;
	private float sitDownTime;
	private float standUpTime;
	/// <summary>
	/// Decremented every frame in Update; a throw is allowed at zero or below, and values up to
	/// 0.25 also drive the bomb's lift height.
	/// </summary>
	private float canThrowTime;
	private bool isThrowing;
	private bool armorFlag;
	private float boostTime;
	public GameObject sight;
	/// <summary>
	/// True when the bomb was forced into the hand by DropInHand; the bomb is then held at hand
	/// height at once, with no lifting animation.
	/// </summary>
	private bool _droppedInHand;
	/// <summary>
	/// Nearest takeable bomb, rewritten once per frame by SetBombCanTake.
	/// </summary>
	public BombClass _bombThatCanTake;
	private int _takeBonusCount;

	public static SheepClass GetPlayerSheep()
	{
		return _playerSheep;
	}

	public static Transform GetPlayerSheepTransform()
	{
		// Unity's boolean test on objects treats a destroyed sheep as false, so this returns null
		// once the player's object is gone.
		return _playerSheep ? _playerSheep.transform : null;
	}

	public static void DestroyAll()
	{
		if (allSheeps != null) {
			for (int i = 0; i < allSheeps.Length; ++i) {
				if (allSheeps[i])
					Object.Destroy(allSheeps[i].gameObject);
			}
			allSheeps = null;
		}
	}

	/// <summary>
	/// Bots take indices 0 to sheepCount-2 and the player takes the last index; with sheepCount 1
	/// the bot loop never runs, so the division by sheepCount-1 is never reached.
	/// </summary>
	public static void Reset(int sheepCount)
	{
		DestroyAll();
		allSheeps = new SheepClass[sheepCount];
		int i = 0;
		for (; i < sheepCount - 1; ++i) {
			SheepClass sheep = (SheepClass)Prefabs.CreateFromPrefab(PREFAB_TYPE.SHEEP);
			sheep.transform.parent = GameLogic.GetTransform();
			// Spreads the bots evenly around a circle of radius 5. With sheepCount 5 the angles
			// are 0, π/2, π and 3π/2, giving rounded positions (0,5), (5,0), (0,-5) and (-5,0).
			float angle = i * 2f / (sheepCount - 1) * Mathf.PI;
			sheep.transform.position = new Vector3(Mathf.Round(5 * Mathf.Sin(angle)), CONST.sheepPosY, Mathf.Round(5 * Mathf.Cos(angle)));
			sheep.Reset();
			allSheeps[i] = sheep;
		}
		_playerSheep = (SheepClass)Prefabs.CreateFromPrefab(PREFAB_TYPE.SHEEP);
		_playerSheep.transform.parent = GameLogic.GetTransform();
		_playerSheep.transform.position = new Vector3(0, CONST.sheepPosY, 0);
		_playerSheep.transform.Find("sheep_skin").renderer.material.mainTexture = Textures.Get(TEXTURE_TYPE.SHEEP_PLAYER);
		GameObject sightObject = (GameObject)Prefabs.CreateFromPrefab(PREFAB_TYPE.SIGHT);
		sightObject.transform.parent = _playerSheep.transform;
		sightObject.transform.localPosition = new Vector3(0, 0.03f, 1.2f);
		sightObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		_playerSheep.sight = sightObject;
		_playerSheep.Reset();
		// After the loop, i equals sheepCount-1.
		allSheeps[i] = _playerSheep;
		_aliveSheepCount = sheepCount;
	}

	public virtual int GetPoints()
	{
		return points;
	}

	public virtual bool IsInArmor()
	{
		return armorFlag;
	}

	public virtual int GetLife()
	{
		// Reports zero instead of a negative value.
		return Mathf.Max(0, life);
	}

	public virtual bool IsAlive()
	{
		return !isDead;
	}

	/// <summary>
	/// Unit vector in the horizontal XZ plane with a uniformly random heading.
	/// </summary>
	private static Vector3 RandomVector()
	{
		float angle = Random.value * Mathf.PI * 2;
		return new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
	}

	public virtual void Reset()
	{
		velocity = RandomVector();
		life = CONST.initLife;
		isDead = false;
		points = 0;
		kills = 0;
		isWounded = false;
		_takeBonusCount = 0;
		armorFlag = false;
		boostTime = 0;
		// Starts the per-frame nearest-bomb scan that fills _bombThatCanTake.
		StartCoroutine_Auto(SetBombCanTake());
	}

	public virtual void Start()
	{
		this.Reset();
		character = (CharacterController)GetComponent(typeof(CharacterController));
		UpdateMaterial();
	}

	/// <summary>
	/// Forced catch for a bomb flagged mustTake. It stops if Catch refuses, and bots and the player
	/// get different delays before they can throw.
	/// </summary>
	public virtual void DropInHand(BombClass bomb)
	{
		if (!bomb.Catch())
			return;
		if (IsBot())
			canThrowTime = CONST.canThrowTimeBot;
		else
			canThrowTime = CONST.canThrowTimePlayer;
		takenBomb = bomb;
		takenBomb.isTaken = true;
		anim.DropInHand();
		_droppedInHand = true;
	}

	/// <summary>
	/// Voluntary pickup with a 0.5 s delay before throwing; during the last 0.25 s of that delay
	/// Update lifts the bomb body.
	/// </summary>
	public virtual void TakeBomb(BombClass bomb)
	{
		if (!bomb.Take())
			return;
		canThrowTime = 0.5f;
		takenBomb = bomb;
		takenBomb.isTaken = true;
		anim.Take();
		_droppedInHand = false;
		bomb.Take();
	}

	/// <summary>
	/// The 0.25 s wind-up keeps isThrowing set, which blocks a second throw. takenBomb is checked
	/// again after the wait because Update may clear it if the bomb explodes in hand.
	/// </summary>
	public virtual System.Collections.IEnumerator ThrowBomb()
	{
		_droppedInHand = false;
		isThrowing = true;
		anim.Throw();
		yield return new WaitForSeconds(0.25f);
		isThrowing = false;
		if (takenBomb) {
			takenBomb.StartThrowMove(velocity);
			takenBomb.ownerSheep = this;
			takenBomb = null;
		}
		// Reverses the heading after a throw only when the direction-change delay has already run
		// out.
		if (changeDirDelay < 0) {
			velocity = -velocity;
			changeDirDelay = CONST.changeDirDelay;
		}
	}

	public virtual void SitDown()
	{
		sitDownTime = CONST.sitDownTime;
		standUpTime = 0;
	}

	public virtual void StandUp()
	{
		standUpTime = CONST.standUpTime;
		sitDownTime = 0;
	}

	/// <summary>
	/// Bots pick up a bomb only if its timeTo exceeds CONST.minTakeTime. They always report that
	/// they can move.
	/// </summary>
	public virtual bool getAICanMove(BombClass canTakeBomb)
	{
		if (!takenBomb) {
			if (canTakeBomb) {
				if (canTakeBomb.timeTo > CONST.minTakeTime) {
					TakeBomb(canTakeBomb);
				}
			}
		}
		changeDirDelay -= Time.deltaTime;
		if (takenBomb) {
			if (canThrowTime <= 0 && !isThrowing) {
				// Throws when the fuse is short, or at random. Scaling by deltaTime gives a
				// roughly constant rate per second: a rate of 0.5 at 60 fps is about 0.0083 per
				// frame.
				if (takenBomb.timeTo < CONST.minThrowTime || Random.value < CONST.throwDirectionProbability * Time.deltaTime) {
					StartCoroutine_Auto(ThrowBomb());
				}
			}
		}
		if (Random.value < CONST.changeDirectionProbability * Time.deltaTime) {
			if (changeDirDelay < 0) {
				changeDirDelay = CONST.changeDirDelay;
				velocity = RandomVector();
			}
		}
		return true;
	}

	/// <summary>
	/// The fire button throws when a bomb is held and ready, otherwise it takes a nearby bomb. The
	/// button texture and the sight show which action is available.
	/// </summary>
	public virtual bool getHumanCanMove(BombClass canTakeBomb)
	{
		if (!cameraTransform)
			cameraTransform = Camera.main.transform;
		if (fireButton.IsClick()) {
			if (takenBomb) {
				if (canThrowTime <= 0 && !isThrowing) {
					PlayerProgress.ThrowBomb();
					StartCoroutine_Auto(ThrowBomb());
				}
			} else {
				if (canTakeBomb)
					TakeBomb(canTakeBomb);
			}
		}
		GUITexture buttonTexture = (GUITexture)fireButton.gui;
		if (canTakeBomb) {
			buttonTexture.texture = Textures.Get(TEXTURE_TYPE.TAKE);
			if (sight)
				sight.renderer.active = false;
		} else {
			if (takenBomb && canThrowTime <= 0) {
				buttonTexture.texture = Textures.Get(TEXTURE_TYPE.THROW);
				if (sight)
					sight.renderer.active = true;
			} else {
				buttonTexture.texture = Textures.Get(TEXTURE_TYPE.DISABLE);
				if (sight)
					sight.renderer.active = false;
			}
		}
		Vector3 direction = new Vector3(joystick.position.x, 0, joystick.position.y);
		// Joystick dead zone: below 0.2 the sheep stops, because Update treats false as no
		// movement; otherwise the direction is normalised to unit speed.
		if (MyVector3.IsMagnitudeLess(direction, 0.2f)) {
			return false;
		} else {
			direction.Normalize();
			this.velocity = direction;

			return true;
		}
	}

	public virtual bool IsBot()
	{
		return this != _playerSheep;
	}

	public virtual void Update()
	{
		// Keeps counting down while dead or idle; only comparisons against 0 and 0.25 matter.
		canThrowTime -= Time.deltaTime;
		if (!joystick)
			joystick = (GUIJoystickClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.JOYSTICK, true);
		if (!fireButton)
			fireButton = (GUIButtonClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.FIRE, true);
		if (isDead) {
			// When sinking ends, the sheep snaps to the dead height, triggers the game-over check
			// once, and then destroys itself.
			if (deadTime <= 0) {
				Vector3 position = transform.position;
				position.y = CONST.sheepDeadPosY;
				transform.position = position;
				CheckForGameOver();
				Object.Destroy(this.gameObject);
			} else {
				deadTime -= Time.deltaTime;
				// Interpolates linearly from sheepPosY at the full deadTime to sheepDeadPosY at 0;
				// halfway through, the height is the midpoint.
				float height = deadTime / CONST.deadTime * (CONST.sheepPosY - CONST.sheepDeadPosY) + CONST.sheepDeadPosY;
				Vector3 position = transform.position;
				position.y = height;
				transform.position = position;
			}
		} else {
			BombClass bombClass = getCanTakeBomb();
			if (bombClass) {
				if (bombClass.mustTake) {
					DropInHand(bombClass);
					// Cleared so the AI or human logic below cannot also take the same bomb this
					// frame.
					bombClass = null;
				}
			}
			if (takenBomb) {
				// A held bomb that is no longer visible has gone off in the hand, so the reference
				// is dropped and the matching animation plays.
				if (!takenBomb.isVisible()) {
					takenBomb = null;
					anim.BoomInHands();
				}
			}
			bool canMove = false;
			if (IsBot()) {
				canMove = getAICanMove(bombClass);
			} else {
				canMove = getHumanCanMove(bombClass);
			}
			if (canMove) {
				if (anim.CanMove()) {
					float speedFactor = 1;
					if (boostTime > 0) {
						speedFactor *= CONST.boostMultiplier;
						boostTime -= Time.deltaTime;
					} else {
						boostTime = 0;
						anim.Boost(false);
					}
					character.Move(velocity * CONST.moveSpeed * Time.deltaTime * speedFactor);
					Vector3 position = transform.position;
					// Pinned to the fixed height because CharacterController.Move can shift the
					// sheep vertically.
					position.y = CONST.sheepPosY;
					transform.position = position;
					// Atan2(x, z) gives the yaw with 0° along +Z; a velocity of (1,0,0) gives 90°.
					float angle = Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg;
					Quaternion rotation = transform.rotation;
					Vector3 eulerAngles = rotation.eulerAngles;
					eulerAngles.y = angle;
					rotation.eulerAngles = eulerAngles;
					transform.rotation = rotation;
					anim.Run();
				} else {
					anim.Stop();
				}
			} else {
				anim.Stop();
			}
			if (takenBomb) {
				// The bomb root sits on the ground in front of the sheep, and only its body child
				// is raised.
				takenBomb.transform.position = transform.position + transform.forward * CONST.takeOffset;
				Vector3 bombPosition = takenBomb.transform.position;
				bombPosition.y = 0;
				takenBomb.transform.position = bombPosition;
				if (_droppedInHand) {
					Vector3 bodyPosition = takenBomb.body.localPosition;
					bodyPosition.y = CONST.takeHeight;
					takenBomb.body.localPosition = bodyPosition;
				} else {
					if (canThrowTime > 0.25f) {
						Vector3 bodyPosition = takenBomb.body.localPosition;
						bodyPosition.y = CONST.bombRadius;
						takenBomb.body.localPosition = bodyPosition;
					} else {
						if (canThrowTime > 0) {
							// canThrowTime / 7.5 * 30 equals canThrowTime * 4. At 0.25 it gives t
							// = 1 (bombRadius) and at 0.125 it gives the midpoint, so the body
							// rises to takeHeight over the last 0.25 s.
							float height = Mathf.Lerp(CONST.takeHeight, CONST.bombRadius, canThrowTime / 7.5f * 30f);
							Vector3 bodyPosition = takenBomb.body.localPosition;
							bodyPosition.y = height;
							takenBomb.body.localPosition = bodyPosition;
						} else {
							Vector3 bodyPosition = takenBomb.body.localPosition;
							bodyPosition.y = CONST.takeHeight;
							takenBomb.body.localPosition = bodyPosition;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends when the bomb list is gone or the game is paused; Unhide starts it again.
	/// </summary>
	public virtual System.Collections.IEnumerator SetBombCanTake()
	{
		while (BombClass.allBombs != null) {
			yield return null;
			BombClass result = null;
			// Starting at twice the radius means the first bomb inside takeBombRadius is always
			// accepted; after that, only a nearer bomb replaces it.
			float minDist = 2 * CONST.takeBombRadius;
			bool mustTake = false;
			if (BombClass.allBombs == null || GameLogic.IsPause())
				yield break;
			BombClass[] allBombs = BombClass.allBombs;
			for (int i = 0; i < allBombs.Length; ++i) {
				if (!allBombs[i].isVisible()) {
					continue;
				}
				mustTake = mustTake || allBombs[i].mustTake;
				// Effectively canTake || mustTake.
				if (allBombs[i].canTake && !allBombs[i].mustTake || allBombs[i].mustTake) {
					// Distance is measured horizontally from a point half the take offset in front
					// of the sheep.
					Vector3 rvec = allBombs[i].transform.position - (transform.position + transform.forward * (CONST.takeOffset * 0.5f));
					rvec.y = 0;
					if (MyVector3.IsMagnitudeLess(rvec, minDist) && MyVector3.IsMagnitudeLess(rvec, CONST.takeBombRadius)) {
						minDist = rvec.magnitude;
						result = allBombs[i];
					}
				}
			}
			_bombThatCanTake = result;
		}
	}

	public virtual BombClass getCanTakeBomb()
	{
		// A sheep that is already carrying a bomb is offered none.
		if (BombClass.allBombs == null || takenBomb)
			return null;
		return _bombThatCanTake;
	}

	public virtual void AddPointsKills(int addPonts, int addKills, int addEnjured)
	{
		// A dead sheep gains nothing, and the player's message shows only for a positive point
		// gain.
		if (isDead)
			return;
		if (addPonts > 0) {
			if (this == _playerSheep)
				GameLogic.ShowMessage(addPonts, addKills, addEnjured);
		}
		points += addPonts;
		kills += addKills;
		if (this == _playerSheep)
			PlayerProgress.KillEnemyCount(addKills);
	}

	private void UpdateMaterial()
	{
		// The material depends on whether the sheep is a bot, whether life is below 2, and whether
		// armour is on.
		transform.Find("sheep_skin").renderer.material = Textures.GetSheepMaterial(IsBot(), (life < 2), armorFlag);
	}

	/// <summary>
	/// LIFE restores full life, ARMOR absorbs the next hit, and BOOST starts a timer that Update
	/// spends as extra speed. Returns false only for a dead sheep.
	/// </summary>
	public virtual bool TakeBonus(BONUS_TYPE type)
	{
		bool taken;
		if (isDead) {
			taken = false;
		} else {
			if (type == BONUS_TYPE.LIFE) {
				life = CONST.initLife;
				UpdateMaterial();
			} else if (type == BONUS_TYPE.ARMOR) {
				armorFlag = true;
				UpdateMaterial();
			} else if (type == BONUS_TYPE.BOOST) {
				anim.Boost(true);
				boostTime = CONST.boostTime;
			}
			if (!IsBot())
				PlayerProgress.TakeBonusOnLevelCount(_takeBonusCount += 1);
			taken = true;
		}
		return taken;
	}

	/// <summary>
	/// Blast damage is 2 within highGamageDist, 1 within lowGamageDist and 0 beyond that, and a 0
	/// changes nothing. Armour absorbs one whole hit; without it, life 2 hit for 2 points drops to
	/// 0 and the result is KILLED.
	/// </summary>
	public virtual MakeDamageResult MakeDamage(Vector3 pos)
	{
		MakeDamageResult result = new MakeDamageResult(MAKE_DAMAGE_RESULT.DEFAULT, 0);
		if (isDead) {
			return result;
		} else {
			Vector3 offset = (pos - transform.position);
			offset.y = 0;
			if (MyVector3.IsMagnitudeLess(offset, CONST.highGamageDist)) {
				result.points = 2;
			} else {
				if (MyVector3.IsMagnitudeLess(offset, CONST.lowGamageDist)) {
					result.points = 1;
				}
			}
			if (result.points > 0) {
				result.value = MAKE_DAMAGE_RESULT.INJURED;
				isWounded = true;
				if (armorFlag) {
					armorFlag = false;
				} else {
					life = (life - result.points);
				}
				UpdateMaterial();
				if (life <= 0) {
					result.value = MAKE_DAMAGE_RESULT.KILLED;
					life = 0;
					DeadSheep();
					audio.clip = deathClip;
				} else {
					audio.clip = halfDeathClip;
				}
				audio.Play();
			}
			return result;
		}
	}

	/// <summary>
	/// A carried bomb is thrown rather than left attached. The player's fire button is disabled,
	/// and Update then runs the sinking phase.
	/// </summary>
	public virtual void DeadSheep()
	{
		deadTime = CONST.deadTime;
		isDead = true;
		if (takenBomb) {
			StartCoroutine_Auto(ThrowBomb());
		}
		if (!IsBot()) {
			GUITexture buttonTexture = (GUITexture)fireButton.gui;
			buttonTexture.texture = Textures.Get(TEXTURE_TYPE.DISABLE);
		}
		anim.Death();
	}

	/// <summary>
	/// Called once from Update just before the object is destroyed. The player's death ends the
	/// game. For bots, with 4 sheep the third bot's death brings the count to 1, and an alive
	/// player moves to the next level.
	/// </summary>
	private void CheckForGameOver()
	{
		if (!IsBot()) {
			GameLogic.GameOver(_playerSheep.points, _playerSheep.kills);
		} else {
			if ((_aliveSheepCount -= 1) <= 1) {
				if (!_playerSheep.isDead) {
					GameLogic.NextLevel(_playerSheep.points, _playerSheep.kills, _playerSheep.isWounded);
				}
			}
		}
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Only live bots bounce off obstacles; the player's heading comes from the joystick.
		if (!IsBot() || isDead)
			return;
		velocity = Vector3.Reflect(velocity, hit.normal);
	}

	public static void HideAll()
	{
		if (allSheeps != null) {
			for (int i = 0; i < allSheeps.Length; ++i) {
				if (allSheeps[i])
					allSheeps[i].Hide();
			}
		}
	}

	public static void UnhideAll()
	{
		if (allSheeps != null) {
			for (int i = 0; i < allSheeps.Length; ++i) {
				if (allSheeps[i])
					allSheeps[i].Unhide();
			}
		}
	}

	/// <summary>
	/// Deactivating the object also stops its coroutines in Unity, which is why Unhide restarts the
	/// bomb scan.
	/// </summary>
	public virtual void Hide()
	{
		if (gameObject.active) {
			anim.Pause();
			gameObject.active = false;
			isThrowing = false;
			GameObject shadow = transform.Find("shadow").gameObject;
			shadow.active = false;
			GameObject skin = transform.Find("sheep_skin").gameObject;
			skin.active = false;
			if (sight)
				sight.gameObject.active = false;
		}
	}

	public virtual void Unhide()
	{
		if (!gameObject.active) {
			gameObject.active = true;
			GameObject shadow = transform.Find("shadow").gameObject;
			shadow.active = true;
			GameObject skin = transform.Find("sheep_skin").gameObject;
			skin.active = true;
			if (sight)
				sight.gameObject.active = true;
			StartCoroutine_Auto(SetBombCanTake());
		}
	}

	public virtual bool isHidden()
	{
		return !gameObject.active;
	}
}
