/*
 * Inspector data for one entry path, read by EntryState: the approach distance before looping, the
 * heading to turn to, the loop length in degrees and the loop direction.
 */
using UnityEngine;

public class EntryPoint : MonoBehaviour {
	[SerializeField]
	private float travelBeforeLoopingDist;

	[SerializeField]
	private float startLoopRotation;
	
	[SerializeField]
	private float loopDegrees;

	[SerializeField]
	private bool rotateClockwise;

	public float TravelBeforeLoopingDist { 
		get { return travelBeforeLoopingDist; }
	}

	public float StartLoopRotation {
		get { return startLoopRotation; }
	}

	public float LoopDegrees {
		get { return loopDegrees; }
	}

	/// <summary>
	/// Clockwise gives -1 because a positive z rotation turns counterclockwise in 2D.
	/// </summary>
	public int RotationMultiplier {
		get { return rotateClockwise ? -1 : 1; }
	}
}
