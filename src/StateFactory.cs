/*
 * Asset base whose CreateState builds a State for one enemy controller.
 */
using UnityEngine;

public abstract class StateFactory : ScriptableObject {
	public abstract State CreateState(EnemyStateController stateController);
}
