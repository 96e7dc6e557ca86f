/*
 * Animates an alpha value between min and max over a set duration, using coroutines started on
 * drClient.Gui; callers read alpha each frame and can yield the returned Coroutine to wait until
 * the fade ends.
 */
using UnityEngine;
using System.Collections;

class drFader {
	private float _alpha;
	
	/// <summary>
	/// Unless a constructor overrides them, min is 0, duration is 1 second and max is 1.
	/// </summary>
	private readonly float min;
	private readonly float duration = 1.0f;
	private readonly float max = 1.0f;
	
	public drFader() {}
	
	public drFader(float duration) {
		this.duration = duration;
	}
	
	public drFader(float duration, float min, float max) {
		this.duration = duration;
		this.min = min;
		this.max = max;
	}
	
	/*******************************
	 * 	 	  	 BRIDGE    
	 *******************************/
	
	public float alpha {
		get {return _alpha;}
		private set {_alpha = value;}
	}
	
	public bool fadedIn {
		// Exact equality works because Fade finishes by assigning end; an alpha caught mid-fade
		// counts as not faded in, so ToggleFade then fades in.
		get{return alpha == max;}	
	}
	
	/*******************************
	 * 	 	  PUBLIC FUNCTIONS      
	 *******************************/
	
	public Coroutine ToggleFade() {
		return drClient.Gui.StartCoroutine(ToggleFadeCoroutine());
	}
	
	private IEnumerator ToggleFadeCoroutine() {
		if(fadedIn)
			yield return drClient.Gui.StartCoroutine(FadeOutCoroutine()); 
		else {
			yield return drClient.Gui.StartCoroutine(FadeInCoroutine());
		}
	}
	
	public Coroutine FadeIn() {
		return drClient.Gui.StartCoroutine(FadeInCoroutine());
	}
	
	private IEnumerator FadeInCoroutine() {
		yield return drClient.Gui.StartCoroutine(Fade(alpha, max));
	}
	
	public Coroutine FadeOut() {
		return drClient.Gui.StartCoroutine(FadeOutCoroutine());
	}
	
	private IEnumerator FadeOutCoroutine() {
		yield return drClient.Gui.StartCoroutine(Fade(alpha, min));
	}
	
	/*******************************
	 * 	 	  PRIVATE FUNCTIONS      
	 *******************************/
	private IEnumerator Fade(float start, float end) {

		// t always runs from 0 to 1 whatever the distance, so a fade that starts from a partway
		// alpha still takes the full duration; e.g. with duration 2 and 0.1s frames, t grows by
		// 0.05 per frame, about 20 frames.
		for(float t = 0.0f; t < 1.0f; t += Time.deltaTime * (1.0f/duration))
		{		
			alpha = Mathf.Lerp(start, end, t);
			yield return null;
		}			
		
		alpha = end;
	}
}
