/*
 * Asset, created from the Create menu, that holds the dive tuning set in the inspector and builds
 * a fresh DiveState for each enemy controller.
 */
using UnityEngine;

[CreateAssetMenu]
public class DiveStateFactory : StateFactory {
	[SerializeField]
	private float speed;

	[SerializeField]
	private float turnSpeed;

	[SerializeField]
	private GameObject projectile;

	[SerializeField]
	private float attackRange;

	public override State CreateState(EnemyStateController stateController) {
		DiveState state = ScriptableObject.CreateInstance("DiveState") as DiveState;
		state.Init(stateController, speed, turnSpeed, projectile, attackRange);
		return state;
	}
}
