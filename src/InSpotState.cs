/*
 * Keeps an enemy parented to its formation spot. PutOnSpot draws an attack delay, which counts
 * down only after the stage reports its waves done; once the delay falls below zero, Next
 * unparents the enemy and returns AttackState.
 */
using UnityEngine;

public class InSpotState : State {
	private Transform transform;

	private float attackDelay;	

	private EnemyStateController stateController;

	public void Init(EnemyStateController stateController) {
		this.stateController = stateController;
		transform = stateController.transform;
	}

	public void PutOnSpot(Transform spot) {
		attackDelay = stateController.GetAttackDelay();

		transform.parent = spot;
	}

	public override void DoState() {
		if (stateController.stageController.DoneWithWaves()) {
			attackDelay -= Time.deltaTime;
		}
	}

	public override bool IsDone() {
		return attackDelay < 0;
	}

	public override State Next() {
		transform.parent = null;
		return stateController.AttackState;
	}
}
