/*
 * Plays the door's opening animation on the assigned Animator and its opening sound.
 */
using UnityEngine;

public class EndDoor : MonoBehaviour {

	public Animator anim;

	public void OpenDoor()
	{
		anim.Play("EndDoorOpen");
		SoundManager.PlaySFX("Door_Open");
	}
}
