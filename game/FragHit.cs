using UnityEngine;

public class FragHit : MonoBehaviour
{
	public void Update()
	{}

	public void OnTriggerEnter(Collider hit)
	{
		// This runs for any trigger contact, not only targets.
		if (hit.gameObject.tag == "Kohde")
		{
			// Untagged at once: the destroyed target stays until the end of the frame, and the
			// lookup below must not find it.
			hit.gameObject.tag = "Untagged";
			DestroyObject(hit.gameObject);
		}
		if (hit.gameObject.tag == "Wall")
		{
			DestroyObject(gameObject);
		}
		// No object tagged Kohde left sets PeliTila to 6.
		if (StartAll.PeliTila == 1)
		{
			GameObject remainingTarget = GameObject.FindWithTag("Kohde");
			if (remainingTarget == null)
			{
				// The cannon takes its step now, so it counts the target just destroyed before the level ends.
				GameObject.FindWithTag("CannonTag").GetComponent<CannonControll>().FixedUpdate();
				StartAll.PeliTila = 6;
			}
		}
	}
}
