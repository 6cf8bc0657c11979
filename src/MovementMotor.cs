/*
 * Shared movement, target, facing and turret vectors; PC03 reads facingDirection to choose walk or
 * fly animations.
 */
using UnityEngine;

public class MovementMotor : MonoBehaviour {
    // movementMotor attributes
    [HideInInspector]
	public Vector3 movementDirection;
	[HideInInspector]
	public Vector3 movementTarget;
   	[HideInInspector]
    public Vector3 facingDirection;
	[HideInInspector]
	public Vector3 turretDirection;
}
