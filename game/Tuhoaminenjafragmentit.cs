/*
 * Turns the object into a burst of debris a fixed time after it is created. Awake schedules
 * DestroyNow, which spawns 49 copies of pfFragment around the object's position and gives each its
 * own random push. It then spawns one pfPoks copy, applies an explosion force to rigidbodies near
 * a point below the object, and destroys the object. The fragment pushes follow one recipe: a
 * random unit direction, with the x part cut to a seventeenth and, for all but the first fragment,
 * a negative y part raised by one, scaled by a fixed force. The radius and power settings are
 * static, so every instance shares them.
 */
using UnityEngine;

[System.Serializable]
public class Tuhoaminenjafragmentit : MonoBehaviour
{
	/// <summary>
	/// Seconds from Awake until DestroyNow runs. Awake reads this value once, when the object is
	/// created, so it must be set on the prefab or in the Inspector; assigning it from a script
	/// after Instantiate does not change the timer.
	/// </summary>
	public float timeOut = 5.5f;
	/// <summary>
	/// When true, child objects are unparented just before destruction and stay in the scene. When
	/// false, they are destroyed along with this object.
	/// </summary>
	public bool detachChildren = false;

	/// <summary>
	/// Because it is static, this value is shared by every instance and is not saved with the
	/// component. It serves as both the overlap query radius and the distance at which the
	/// explosion force fades out.
	/// </summary>
	public static float radius = 3.0f;
	/// <summary>
	/// Also static and shared. This is the force passed to AddExplosionForce, which weakens with
	/// distance from the blast centre.
	/// </summary>
	public static float power = 160.0f;

	// Objects to spawn:
	public Transform pfPoks;
	/// <summary>
	/// Copied 49 times in DestroyNow. Its root needs a Rigidbody, because each copy's rigidbody is
	/// pushed straight after Instantiate.
	/// </summary>
	public Transform pfFragment;

   public void Awake()
	{
		// The call is scheduled by method name, so renaming DestroyNow leaves this call with no
		// target. The timer starts when the object is created.
		Invoke ("DestroyNow", timeOut);
	}

	/// <summary>
	/// Steps run in a fixed order: fragments, then the pfPoks copy, then the blast, then detaching
	/// children, then destruction. The object's transform is still valid for every position read,
	/// because destruction comes last.
	/// </summary>
	public void DestroyNow()
	{
		// Scale of each fragment's random push. With the shaped direction below, a push reaches at
		// most 300 along y or z, but only about 300/17 ≈ 17.6 along x.
		float force = 300;
		
		Vector3 v = Vector3.zero;
		// Spawn offsets stay within 0.05 units per axis, so all fragments start clustered at the
		// object's position, and many blocks reuse the same offset. The cast to Transform works
		// because the prefab field is a Transform, so Instantiate returns the copy's Transform.
		var build = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		// The first fragment skips the y adjustment that every later block applies, so it alone
		// may be pushed downward.
		v = Vector3.Normalize(Random.onUnitSphere);
		v.x = v.x / 17;
		build.rigidbody.AddForce(v * force);
		

		var build2 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0), Random.rotation) as Transform;
		// Raising a negative y by one keeps the push from pointing down, and dividing x by 17
		// keeps the spread mostly in the y-z plane. For example, v = (0.34, -0.6, 0.72) becomes
		// (0.02, 0.4, 0.72), and times 300 the force is (6, 120, 216). Doing the x and y steps in
		// either order gives the same result.
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build2.rigidbody.AddForce(v * force);

		var build3 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build3.rigidbody.AddForce(v * force);

		var build4 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build4.rigidbody.AddForce(v * force);

		var build5 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build5.rigidbody.AddForce(v * force);

		var build6 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build6.rigidbody.AddForce(v * force);

		var build7 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build7.rigidbody.AddForce(v * force);

		var build8 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build8.rigidbody.AddForce(v * force);

		var build9 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build9.rigidbody.AddForce(v * force);

		var build10 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build10.rigidbody.AddForce(v * force);

		var build11 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build11.rigidbody.AddForce(v * force);

		var build12 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build12.rigidbody.AddForce(v * force);

		var build13 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build13.rigidbody.AddForce(v * force);

		var build14 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build14.rigidbody.AddForce(v * force);

		var build15= Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build15.rigidbody.AddForce(v * force);

		var build16 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build16.rigidbody.AddForce(v * force);

		var build17 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build17.rigidbody.AddForce(v * force);

		var build18 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build18.rigidbody.AddForce(v * force);

		var build19 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		if (v.y < 0) v.y += 1;
		v.x = v.x / 17;
		build19.rigidbody.AddForce(v * force);
		
		var build20 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build20.rigidbody.AddForce(v * force);
		
		var build21 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build21.rigidbody.AddForce(v * force);

		var build23 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build23.rigidbody.AddForce(v * force);

		var build24 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build24.rigidbody.AddForce(v * force);

		var build25 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build25.rigidbody.AddForce(v * force);
		// Build25 receives a second, fixed force of (-250, 0, 100) on top of its random push. Both
		// forces add up in the same physics step, so this fragment drifts toward negative x and
		// positive z.
		build25.rigidbody.AddForce(-250*1, 0, 100*1);

		var build26 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build26.rigidbody.AddForce(v * force);

		var build27 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build27.rigidbody.AddForce(v * force);

		var build28 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build28.rigidbody.AddForce(v * force);

		var build29 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build29.rigidbody.AddForce(v * force);

		var build30 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build30.rigidbody.AddForce(v * force);
		
		var build31 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build31.rigidbody.AddForce(v * force);

		var build32 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build32.rigidbody.AddForce(v * force);

		var build33 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build33.rigidbody.AddForce(v * force);

		var build34 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build34.rigidbody.AddForce(v * force);

		var build35 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build35.rigidbody.AddForce(v * force);

		var build36 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build36.rigidbody.AddForce(v * force);

		var build37 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build37.rigidbody.AddForce(v * force);

		var build38 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build38.rigidbody.AddForce(v * force);

		var build39 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build39.rigidbody.AddForce(v * force);

		var build40 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build40.rigidbody.AddForce(v * force);
		
		var build41 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build41.rigidbody.AddForce(v * force);

		var build42 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build42.rigidbody.AddForce(v * force);

		var build43 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build43.rigidbody.AddForce(v * force);

		var build44 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build44.rigidbody.AddForce(v * force);

		var build45 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build45.rigidbody.AddForce(v * force);
		// Build45 receives the same extra (-250, 0, 100) push as build25. These two are the only
		// fragments with a fixed sideways bias.
		build45.rigidbody.AddForce(-250*1, 0, 100*1);

		var build46 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build46.rigidbody.AddForce(v * force);

		var build47 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build47.rigidbody.AddForce(v * force);

		var build48 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0.05f), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build48.rigidbody.AddForce(v * force);

		var build49 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0, 0), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build49.rigidbody.AddForce(v * force);

		var build50 = Instantiate(pfFragment, gameObject.transform.position + new Vector3(0.05f * -1, 0.05f, 0.05f * -1), Random.rotation) as Transform;
		v = Random.onUnitSphere;
		v.x = v.x / 17;
		if (v.y < 0) v.y += 1;
		build50.rigidbody.AddForce(v * force);
		
		// One pfPoks copy is spawned with no rotation at a small offset. It receives no force
		// here.
		var pokse = Instantiate(pfPoks, gameObject.transform.position + new Vector3(0.05f, 0.05f, 0), Quaternion.identity) as Transform;
		
		// Code to make the explosion:
		Vector3 explosionPos = this.transform.position - new Vector3(0, 2.5f, 0);
		
		// The blast centre sits 2.5 units below the object, so bodies around the object are pushed
		// outward and upward from beneath. The query returns every collider that lies within
		// radius of that point.
		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		Collider hit;
		
		for (int i = 0; i < colliders.Length; i++)
		{
			hit = colliders[i];
			
			// Skips any empty slot before the rigidbody is read.
			if (hit == null)
				continue;
			
			// Colliders with no attached Rigidbody, such as static scenery, get no force. The
			// final 3.0 is the upwards modifier: it moves the apparent centre lower when the push
			// direction is worked out, which adds extra lift.
			if (hit.rigidbody) hit.rigidbody.AddExplosionForce(power, explosionPos,
			                                                             radius, 3.0f);
		}
		
		// This must come before the destroy call, because children of a destroyed object are
		// destroyed with it.
		if (detachChildren) transform.DetachChildren();
		// Destruction is deferred to the end of the frame. The fragment copies and the pfPoks copy
		// are not children of this object, so they remain.
		DestroyObject(gameObject);
	}
}
