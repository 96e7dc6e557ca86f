/*
 * Each frame turns the object toward the point the mouse ray hits within 200 units, with x forced
 * to 0.
 */
using UnityEngine;

public class LookAtMouseCursor : MonoBehaviour
{
	public int lockPos;

	public LookAtMouseCursor()
	{
		lockPos = 0;
	}

	public void Update()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit, 200f))
		{
			Debug.DrawLine(ray.origin, raycastHit.point);
			Vector3 point = raycastHit.point;
			point.x = 0;
			raycastHit.point = point;
			transform.LookAt(raycastHit.point);
		}
	}
}
