/*
 * Base for enemy behaviour states: DoState runs the behaviour, IsDone reports completion and Next
 * supplies the following state.
 */
using UnityEngine;

public abstract class State : ScriptableObject {
	protected EnemyStateController stateController;

	public void Init(EnemyStateController stateController) {
		this.stateController = stateController;
	}

	public abstract void DoState();
	public abstract bool IsDone();
	public abstract State Next();
}
