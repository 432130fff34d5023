/*
 * Create-menu asset producing an InSpotState for the given controller; this state needs no tuning
 * values.
 */
using UnityEngine;

[CreateAssetMenu]
public class InSpotStateFactory : StateFactory {
	public override State CreateState(EnemyStateController stateController) {
		InSpotState state = ScriptableObject.CreateInstance("InSpotState") as InSpotState;
		state.Init(stateController);
		return state;
	}
}
