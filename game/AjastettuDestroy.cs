/*
 * Destroys its game object timeOut seconds after Awake, first detaching children when
 * detachChildren is set so they survive.
 */
using UnityEngine;

public class AjastettuDestroy : MonoBehaviour
{
	public float timeOut;

	public bool detachChildren;

	public AjastettuDestroy()
	{
		timeOut = 1f;
		detachChildren = false;
	}

	public void Awake()
	{
		Invoke("DestroyNow", timeOut);
	}

	public void DestroyNow()
	{
		if (detachChildren)
		{
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
