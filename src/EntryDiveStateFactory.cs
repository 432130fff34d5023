/*
 * Create-menu asset holding the entry-dive speed and turn speed, which builds a new EntryDiveState
 * for the given enemy controller.
 */
using UnityEngine;
[CreateAssetMenu]
public class EntryDiveStateFactory : StateFactory {
	[SerializeField]
	private float speed;

	[SerializeField]
	private float turnSpeed;

	public override State CreateState(EnemyStateController stateController) {
		EntryDiveState state = ScriptableObject.CreateInstance("EntryDiveState") as EntryDiveState;
        state.Init(stateController, speed, turnSpeed);
        return state;
	}
}
