/*
 * Moves a CharacterController from input. Only while grounded are the horizontal velocity and jump
 * set, in local axes scaled by speed. Gravity lowers y every step, and grounded comes from the
 * Below flag of the last Move.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FPSWalker : MonoBehaviour
{
	public float speed;

	public float jumpSpeed;

	public float gravity;

	private Vector3 moveDirection;

	private bool grounded;

	public FPSWalker()
	{
		speed = 6f;
		jumpSpeed = 8f;
		gravity = 20f;
		moveDirection = Vector3.zero;
		grounded = false;
	}

	public void FixedUpdate()
	{
		if (grounded)
		{
			moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			if (Input.GetButton("Jump"))
			{
				moveDirection.y = jumpSpeed;
			}
		}
		// In the air, the last horizontal velocity carries over.
		moveDirection.y = moveDirection.y - gravity * Time.deltaTime;
		CharacterController controller = GetComponent<CharacterController>();
		CollisionFlags collisionFlags = controller.Move(moveDirection * Time.deltaTime);
		grounded = ((collisionFlags & CollisionFlags.Below) != 0);
	}
}
