using UnityEngine;

/// <summary>
/// Client side manager for the Social Publishing Module; drClient adds it, nothing calls it yet.
/// </summary>
public class drSocialPublishing : MonoBehaviour {
}
