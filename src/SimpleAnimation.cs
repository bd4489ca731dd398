/*
 * Loops its transform along one local axis or spins it, each frame. Move slides the local position
 * away from the start point by up to maxLength and then jumps back; Rotation turns around the
 * local Z axis at rotateSpeed degrees per second.
 */
using BrideRia;
using UnityEngine;

/// <summary>
/// Usage:
/// 1. will update each transform position/rotation
/// </summary>
public class SimpleAnimation : BrideRia.MonoBehaviour {
	public enum Type {
		Move,
		Rotation,
	}

	public enum Direction {
		X,
		Y,
		Z,
	}
	
	public Type aniType;
	[Range(-360, 360)]
	public float rotateSpeed;
	public Direction moveDirection;
	public float moveSpeed;
	public float maxLength;
	private Vector3 _moveDirection = Vector3.right;
	private Vector3 startPosition;
	private float _newPositon;
	
	override public void OnStart() {
		base.OnStart();
		startPosition = transform.localPosition;
		if (moveDirection == Direction.X) {
			_moveDirection = Vector3.right;
		}
		else if (moveDirection == Direction.Y) {
			_moveDirection = Vector3.up;
		}
		else if (moveDirection == Direction.Z) {
			_moveDirection = Vector3.forward;
		}
	}

	public void Update () {
		if (aniType == Type.Move) {
			_newPositon += Time.deltaTime * moveSpeed;
			// With moveSpeed 2 and maxLength 5, after 3 s the offset is 6 % 5 = 1; a maxLength of
			// 0 gives NaN.
			_newPositon %= maxLength;
			transform.localPosition = startPosition + _moveDirection * _newPositon;
		}
		else if (aniType == Type.Rotation) {
			transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
		}
	}
}
