using System;
using UnityEngine;

[Serializable]
public class FragHit : MonoBehaviour
{
	public FragHit()
	{}

	public void Update()
	{}

	public void OnTriggerEnter(Collider hit)
	{
		// This runs for any trigger contact, not only targets.
		if (hit.gameObject.tag == "Kohde")
		{
			UnityEngine.Object.DestroyObject(hit.gameObject);
		}
		if (hit.gameObject.tag == "Wall")
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
		// No object tagged Kohde left sets PeliTila to 6.
		if (StartAll.PeliTila == 1)
		{
			GameObject remainingTarget = GameObject.FindWithTag("Kohde");
			if (remainingTarget == null)
			{
				StartAll.PeliTila = 6;
			}
		}
	}

	public void Main()
	{}
}
