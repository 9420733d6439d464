/*
 * Runs the same hand and leg state machine as SheepAnimClass, bound to clips named run, stand,
 * take, throw and death on both components. Each override repeats the base logic with these names.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SheepAnimClassNew : SheepAnimClass {

	public override void Start () {
		hands_run = hands["run"];
		hands_run.wrapMode = WrapMode.Loop;
		hands_stay = hands["stand"];
		hands_stay.wrapMode = WrapMode.Loop;
		hands_take = hands["take"];
		hands_take.wrapMode = WrapMode.ClampForever;
		hands_throw = hands["throw"];
		hands_throw.wrapMode = WrapMode.ClampForever;
		hands_death = hands["death"];
		hands_death.wrapMode = WrapMode.ClampForever;

		legs_run = legs["run"];
		legs_run.wrapMode = WrapMode.Loop;
		legs_stay = legs["stand"];
		legs_stay.wrapMode = WrapMode.Loop;
		legs_throw = legs["throw"];
		legs_throw.wrapMode = WrapMode.ClampForever;
		legs_death = legs["death"];
		legs_death.wrapMode = WrapMode.ClampForever;

		hands_run.speed = 1;
		legs_run.speed = 1;
		// Slows the stand loops. Stop still sets the legs' stand speed to 0, freezing them once
		// the sheep stops.
		hands_stay.speed = 0.3f;
		legs_stay.speed = 0.3f;

		_handsState = ANIMATION_HANDS_STATE.WITHOUT_BOMB;
	}

	public override void Run () {
		if(_legsState == ANIMATION_LEGS_STATE.RUN) return;
		_legsState = ANIMATION_LEGS_STATE.RUN;
		legs.CrossFade("run", 0.1f);
		// While a hand one-shot is pending, only the legs change. Update fixes the hands once its
		// timer ends.
		if(_updateHands) return;
		if(_handsState == ANIMATION_HANDS_STATE.WITHOUT_BOMB){
			hands.CrossFade("run", 0.1f);
		}else{
			hands.CrossFade("take", 0.1f);
		}
	}

	public override void Stop () {
		if(_legsState == ANIMATION_LEGS_STATE.STAY) return;
		_legsState = ANIMATION_LEGS_STATE.STAY;
		legs_stay.speed = 0;
		legs.CrossFade("stand", 0.1f);
		if(_updateHands) return;
		if(_handsState == ANIMATION_HANDS_STATE.WITHOUT_BOMB){
			hands.CrossFade("stand", 0.1f);
		}else{
			hands.CrossFade("take", 0.1f);
		}
	}
	
	public override void Take(){
		_handsState = ANIMATION_HANDS_STATE.WITH_BOMB;
		hands.Play("take");
		_timeTo = 0.5f;
		_updateHands = true;
		_canMove = false;
	}

	public override void DropInHand(){
		_handsState = ANIMATION_HANDS_STATE.WITH_BOMB;
		// Starts 0.5 s into take to match the timer Take sets, with no timer or movement lock of
		// its own.
		hands_take.time = 0.5f;
		hands.Play("take");
	}

	public override void Throw () {
		_handsState = ANIMATION_HANDS_STATE.WITHOUT_BOMB;
		hands.Play("throw");
		_timeTo = 0.6333333f;
		_updateHands = true;
	}

	public override void BoomInHands(){
		_handsState = ANIMATION_HANDS_STATE.WITHOUT_BOMB;
		_timeTo = 0;
		_updateHands = true;
	}

	public override void Death () {
		hands.CrossFade("death", 0.1f);
		legs.CrossFade("death", 0.1f);
		// Clearing the flag keeps Update from replacing the death pose.
		_updateHands = false;
	}

	public override void Boost (bool value) {
		if(value){
			hands_run.speed = 2;
			legs_run.speed = 2;
		}else{
			hands_run.speed = 1;
			legs_run.speed = 1;
		}
	}

	public override void Update () {
		if(_timeTo <= 0){
			if(_updateHands){
				if(_handsState == ANIMATION_HANDS_STATE.WITHOUT_BOMB){
					// Once the one-shot's time is up, empty hands return to the clip that matches
					// the legs.
					if(_legsState == ANIMATION_LEGS_STATE.RUN) hands.CrossFade("run", 0.1f);
					if(_legsState == ANIMATION_LEGS_STATE.STAY) hands.CrossFade("stand", 0.1f);
				}
				_updateHands = false;
				_canMove = true;
			}
		}else{
			_timeTo -= Time.deltaTime;
		}
	}

	public override bool CanMove(){
		return _canMove;
	}

	public override void Pause () {
	}

	public override void Resume () {
	}
}
