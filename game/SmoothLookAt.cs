/*
 * Holds a game object reference, and its per-frame update does nothing.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public GameObject myGameObject;

	public void Update()
	{}
}
