/*
 * Charges and fires the cannon and scores destroyed targets while StartAll.PeliTila is 1. Update
 * reads the mouse: pressing starts loading, and releasing sets Firing and costs 10 points.
 * FixedUpdate grows the shared CannonPower while loading. On Firing it spawns a ball at
 * BulletSpawn, aims it at the mouse hit point, pushes it and resets the charge. Each step it also
 * counts objects tagged Kohde and adds 80 points when that count changes.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CannonControll : MonoBehaviour
{
	public float speed;

	public float rotateSpeed;

	public Transform pfCannonBall;

	public int CannonAngle;

	/// <summary>
	/// Static, so SpringControll reads the same charge without a reference to this component.
	/// </summary>
	public static int CannonPower;

	public float horizontalSpeed;

	public float verticalSpeed;

	public int LoadingCannon;

	public object FireButton;

	public object Firing;

	public int oldKohdeLuku;

	public int KohdeLuku;

	public int CannonPowerMain;

	public CannonControll()
	{
		speed = 3f;
		rotateSpeed = 5.0E-06f;
		CannonAngle = 0;
		horizontalSpeed = 2f;
		verticalSpeed = 2f;
		LoadingCannon = 0;
		oldKohdeLuku = 0;
		KohdeLuku = 0;
		CannonPowerMain = 0;
	}

	public void Awake()
	{
		// Both counts start equal, so the first step awards nothing.
		oldKohdeLuku = GameObject.FindGameObjectsWithTag("Kohde").Length;
		KohdeLuku = GameObject.FindGameObjectsWithTag("Kohde").Length;
	}

	public void FixedUpdate()
	{
		if (StartAll.PeliTila == 1)
		{
			if (LoadingCannon == 1 && CannonPower < 200)
			{
				// int plus float, truncated back to int, adds 3 per step: 0, 3, 6 … 198, 201. So
				// power tops out at 201.
				CannonPower = (int)(CannonPower + 3.2f);
			}
			transform.Rotate(Input.GetAxis("Horizontal"), 0f, 0f);
			if (object.Equals(Firing, 1))
			{
				Transform cannonBall = (Transform)Instantiate(pfCannonBall, GameObject.Find("BulletSpawn").transform.position, Quaternion.identity);
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit raycastHit;
				if (Physics.Raycast(ray, out raycastHit, 200f))
				{
					Debug.DrawLine(ray.origin, raycastHit.point);
					Vector3 point = raycastHit.point;
					// Forcing x to 0 keeps the aim point in the x = 0 plane.
					point.x = 0;
					raycastHit.point = point;
					cannonBall.rigidbody.transform.LookAt(raycastHit.point);
				}
				// Force is the product of power and CannonPowerMain, so a CannonPowerMain of 0
				// gives the ball no push.
				cannonBall.rigidbody.AddForce(transform.forward * CannonPower * 10 * CannonPowerMain * Time.deltaTime);
				CannonPower = 0;
				LoadingCannon = 0;
				Firing = 0;
			}
			KohdeLuku = GameObject.FindGameObjectsWithTag("Kohde").Length;
			// Any change, even several targets gone at once, adds only 80.
			if (KohdeLuku != oldKohdeLuku)
			{
				if (StartAll.PeliTila == 1)
				{
					StartAll.PISTEET += 80;
				}
				oldKohdeLuku = KohdeLuku;
			}
		}
	}

	public void Update()
	{
		if (StartAll.PeliTila == 1)
		{
			if (Input.GetMouseButtonDown(0))
			{
				LoadingCannon = 1;
			}
			if (Input.GetMouseButtonUp(0))
			{
				Firing = 1;
				StartAll.PISTEET -= 10;
			}
		}
	}
}
