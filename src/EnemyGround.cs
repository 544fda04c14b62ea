/*
 * Moves left by speed each physics step while unpaused and movable. A dead body moves at the scene
 * speed, and the enemy leaves once x passes -40.
 */
using UnityEngine;

public class EnemyGround : Enemy {

	protected float speed;

	void Start () {
	
	}
	
	public virtual void FixedUpdate () {
		if (!paused && movable) {
			Move();
		}
	}

	protected override void DieAddition() {
		speed = sceneSpeed;
		Move();
	}
	
	private void Move() {
		
		pos.x -= speed;
		transform.position = pos;
		if (pos.x < -40f) {
            OnLeaveScreen();
		}
	}
}
