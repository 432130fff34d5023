/*
 * Create-menu asset holding the turn and move speeds; the MoveToSpotState it builds claims its row
 * spot while it is being built.
 */
using UnityEngine;

[CreateAssetMenu]
public class MoveToSpotStateFactory : StateFactory {
	[SerializeField]
	private float turnSpeed;

	[SerializeField]
	private float moveSpeed;

	public override State CreateState(EnemyStateController stateController) {
		MoveToSpotState state = ScriptableObject.CreateInstance("MoveToSpotState") as MoveToSpotState;
		state.Init(stateController, turnSpeed, moveSpeed);
		return state;
	}
}
