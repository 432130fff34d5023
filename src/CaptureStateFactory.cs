/*
 * Scriptable asset holding the capture dive's tuning values; for each enemy controller that asks,
 * it creates a separate CaptureState initialised with them.
 */
using UnityEngine;

[CreateAssetMenu]
public class CaptureStateFactory : StateFactory
{
    [SerializeField] private float speed;
    [SerializeField] private float turnSpeed;
    [SerializeField] private GameObject projectile;
    [SerializeField] private GameObject beam;
    [SerializeField] private bool stayOnBottom;

    public override State CreateState(EnemyStateController stateController)
    {
        CaptureState state = ScriptableObject.CreateInstance("CaptureState") as CaptureState;
        state.Init(stateController, speed, turnSpeed, projectile, beam, stayOnBottom);
        return state;
    }
}
