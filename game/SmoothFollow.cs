/*
 * Places a camera behind and above target after the other updates, easing its yaw and height
 * toward the target's. Does nothing without a target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public float distance;

	public float height;

	public float heightDamping;

	public float rotationDamping;

	public SmoothFollow()
	{
		distance = 10f;
		height = 5f;
		heightDamping = 2f;
		rotationDamping = 3f;
	}

	public void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		float wantedRotationAngle = target.eulerAngles.y;
		// The wanted height is the target's y plus height. Distance only sets how far behind the
		// camera sits.
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// Damping times deltaTime is the lerp fraction: at 3 and 0.02 s, each frame closes 6% of
		// the yaw gap.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion rotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
		// Starts at the target, then steps back along its yaw only. The damped height from above
		// then replaces y.
		transform.position = target.position;
		transform.position -= rotation * Vector3.forward * distance;
		Vector3 position = transform.position;
		position.y = currentHeight;
		transform.position = position;
		transform.LookAt(target);
	}
}
