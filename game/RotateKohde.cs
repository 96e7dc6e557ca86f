/*
 * Spins the object about its own up axis at 60 degrees per second.
 */
using UnityEngine;

public class RotateKohde : MonoBehaviour
{
	public void Update()
	{
		transform.Rotate(Vector3.up * 60 * Time.deltaTime);
	}
}
