/*
 * Sets tempo1 to the boxed integer 2 every frame.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
	public Transform target;

	public object tempo1;

	public void Update()
	{
		tempo1 = 2;
	}
}
