/*
 * Slides the spring back along local z as CannonPower charges; power 100 puts it at 1.15.
 */
using UnityEngine;

public class SpringControll : MonoBehaviour
{
	public void Update()
	{
		float maxPower = 200f;
		float compression = CannonControll.CannonPower / maxPower;
		transform.localPosition = new Vector3(0f, 0f, 1.65f - compression);
	}
}
