/*
 * Drives the legs and the hands with separate Animation components. The legs follow running or
 * standing, while the hands play one-shot take and throw clips. A one-shot sets _timeTo and
 * _updateHands. Until Update runs the timer out, Run and Stop change only the legs. After that,
 * Update puts empty hands back on the clip that matches the legs. Take also blocks movement until
 * then, which CanMove reports.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SheepAnimClass : MonoBehaviour {

	public Animation hands;
	protected AnimationState hands_run;
	protected AnimationState hands_stay;
	protected AnimationState hands_take;
	protected AnimationState hands_throw;
	protected AnimationState hands_death;

	public Animation legs;
	protected AnimationState legs_run;
	protected AnimationState legs_stay;
	protected AnimationState legs_throw;
	protected AnimationState legs_death;

	protected ANIMATION_HANDS_STATE _handsState = ANIMATION_HANDS_STATE.DEFAULT;
	protected ANIMATION_LEGS_STATE _legsState = ANIMATION_LEGS_STATE.DEFAULT;
	protected float _timeTo = 0;
	protected bool _updateHands = false;
	protected bool _canMove = true;

	/// <summary>
	/// Run and stand loop. The one-shots clamp on their last frame, which keeps the carry pose
	/// after take.
	/// </summary>
	public virtual void Start () {
		hands_run = hands["hands_anim_run"];
		hands_run.wrapMode = WrapMode.Loop;
		hands_stay = hands["hands_anim_stay"];
		hands_stay.wrapMode = WrapMode.Loop;
		hands_take = hands["hands_anim_take"];
		hands_take.wrapMode = WrapMode.ClampForever;
		hands_throw = hands["hands_anim_throw"];
		hands_throw.wrapMode = WrapMode.ClampForever;
		hands_death = hands["hands_anim_death"];
		hands_death.wrapMode = WrapMode.ClampForever;

		legs_run = legs["legs_anim_run"];
		legs_run.wrapMode = WrapMode.Loop;
		legs_stay = legs["legs_anim_stay"];
		legs_stay.wrapMode = WrapMode.Loop;
		legs_throw = legs["legs_anim_throw"];
		legs_throw.wrapMode = WrapMode.ClampForever;
		legs_death = legs["legs_anim_death"];
		legs_death.wrapMode = WrapMode.ClampForever;

		hands_run.speed = 1;
		legs_run.speed = 1;

		_handsState = ANIMATION_HANDS_STATE.WITHOUT_BOMB;
	}

	public virtual void Run () {
		// Cross-fades only when the state changes, so calling this every frame doesn't restart the
		// blend.
		if(_legsState == ANIMATION_LEGS_STATE.RUN) return;
		_legsState = ANIMATION_LEGS_STATE.RUN;
		legs.CrossFade("legs_anim_run", 0.1f);
		if(_updateHands) return;
		if(_handsState == ANIMATION_HANDS_STATE.WITHOUT_BOMB){
			hands.CrossFade("hands_anim_run", 0.1f);
		}else{
			hands.CrossFade("hands_anim_take", 0.1f);
		}
	}

	public virtual void Stop () {
		if(_legsState == ANIMATION_LEGS_STATE.STAY) return;
		_legsState = ANIMATION_LEGS_STATE.STAY;
		// Speed 0 freezes the stand clip on the legs.
		legs_stay.speed = 0;
		legs.CrossFade("legs_anim_stay", 0.1f);
		if(_updateHands) return;
		if(_handsState == ANIMATION_HANDS_STATE.WITHOUT_BOMB){
			hands.CrossFade("hands_anim_stay", 0.1f);
		}else{
			hands.CrossFade("hands_anim_take", 0.1f);
		}
	}
	
	public virtual void Take(){
		_handsState = ANIMATION_HANDS_STATE.WITH_BOMB;
		hands.Play("hands_anim_take");
		_timeTo = 0.5f;
		_updateHands = true;
		_canMove = false;
	}

	public virtual void DropInHand(){
		_handsState = ANIMATION_HANDS_STATE.WITH_BOMB;
		// Starts 0.5 s into take, the span Take waits out, and sets no timer or movement lock.
		hands_take.time = 0.5f;
		hands.Play("hands_anim_take");
	}

	public virtual void Throw () {
		_handsState = ANIMATION_HANDS_STATE.WITHOUT_BOMB;
		hands.Play("hands_anim_throw");
		_timeTo = 0.6333333f;
		_updateHands = true;
	}

	public virtual void BoomInHands(){
		_handsState = ANIMATION_HANDS_STATE.WITHOUT_BOMB;
		// A zero timer lets the next Update restore the hands at once.
		_timeTo = 0;
		_updateHands = true;
	}

	public virtual void Death () {
		hands.CrossFade("hands_anim_death", 0.1f);
		legs.CrossFade("legs_anim_death", 0.1f);
		// Clearing the flag keeps Update from fading the hands out of the death pose.
		_updateHands = false;
	}

	public virtual void Boost (bool value) {
		if(value){
			hands_run.speed = 2;
			legs_run.speed = 2;
		}else{
			hands_run.speed = 1;
			legs_run.speed = 1;
		}
	}

	public virtual void Update () {
		if(_timeTo <= 0){
			if(_updateHands){
				if(_handsState == ANIMATION_HANDS_STATE.WITHOUT_BOMB){
					// While a bomb is held, the hands stay on the clamped take clip.
					if(_legsState == ANIMATION_LEGS_STATE.STAY) hands.CrossFade("hands_anim_stay", 0.1f);
					if(_legsState == ANIMATION_LEGS_STATE.RUN) hands.CrossFade("hands_anim_run", 0.1f);
				}
				_updateHands = false;
				_canMove = true;
			}
		}else{
			_timeTo -= Time.deltaTime;
		}
	}

	public virtual bool CanMove(){
		return _canMove;
	}

	public virtual void Pause () {
	}

	public virtual void Resume () {
	}
}
