/*
 * Turns toward target in LateUpdate, snapping when smooth is off. When smooth is on, it slerps at
 * damping per second after nudging the target's x and z by the mouse position.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt2 : MonoBehaviour
{
	public Transform target;

	public float damping;

	public bool smooth;

	public SmoothLookAt2()
	{
		damping = 6f;
		smooth = true;
	}

	public void LateUpdate()
	{
		if (smooth)
		{
			Quaternion rotation;
			// At mouse x 500 the target shifts 0.05 in x every frame, so it keeps drifting.
			float x = target.position.x + Input.mousePosition.x / 10000;
			Vector3 position = target.position;
			position.x = x;
			target.position = position;
			float z = target.position.z + Input.mousePosition.y / 10000;
			Vector3 position2 = target.position;
			position2.z = z;
			target.position = position2;
			rotation = Quaternion.LookRotation(target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
		}
		else
		{
			transform.LookAt(target);
		}
	}

	public void Start()
	{
		// Freezing rotation stops physics from turning the body against the slerp.
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
	}
}
