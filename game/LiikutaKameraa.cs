/*
 * Moves the object along its local y and z from the horizontal and vertical axes, scaled by speed.
 */
using UnityEngine;

public class LiikutaKameraa : MonoBehaviour
{
	public GameObject pfCannonBall;

	public float speed;

	public LiikutaKameraa()
	{
		speed = 5f;
	}

	public void Update()
	{
		float moveY = Input.GetAxis("Horizontal") * Time.deltaTime * speed;
		float moveZ = Input.GetAxis("Vertical") * Time.deltaTime * speed;
		transform.Translate(0f, moveY, moveZ);
	}
}
