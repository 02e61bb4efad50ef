/*
 * Tweens this object's alpha in response to the player's static sewer events, subscribing only
 * while enabled.
 */
using UnityEngine;

public class FadeBlack : MonoBehaviour {

	void OnEnable(){
		Player.onSewerEnter += FadeIn;
        Player.onSewerStart += FadeOut;
		Player.onSewerExit += FadeIn;
	}
	
	void OnDisable(){
		Player.onSewerEnter -= FadeIn;
        Player.onSewerStart -= FadeOut;
		Player.onSewerExit -= FadeIn;
	}
	
	/// <summary>
	/// Reaches full alpha over one second, for both sewer enter and exit.
	/// </summary>
	void FadeIn(){
		TweenAlpha.Begin(this.gameObject, 1f, 1f);
	}
	
	void FadeOut(){
		TweenAlpha.Begin(this.gameObject, 3f, 0f);
	}
}
