/*
 * Create-menu asset holding the entry-flight tuning. CreateState builds an EntryState and passes
 * it the controller's own EntryPoint, so each enemy follows the path assigned to it.
 */
using UnityEngine;

[CreateAssetMenu]
public class EntryStateFactory : StateFactory {
	[SerializeField]
	private float moveSpeed;

	[SerializeField]
	private float turnSpeed;

	[SerializeField]
	private float loopTurnSpeed;

	[SerializeField]
	private float attackRange;

	[SerializeField]
	private GameObject projectile;

	public override State CreateState(EnemyStateController stateController) {
		EntryState state = ScriptableObject.CreateInstance("EntryState") as EntryState;
		state.Init(stateController, stateController.EntryPoint, moveSpeed, turnSpeed, loopTurnSpeed, attackRange, projectile);
		return state;
	}
}
