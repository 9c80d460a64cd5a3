/*
 * Plays the assigned clip once through the shared Global.SFX source on click, unless sound is
 * muted or the UIButton is disabled.
 */
using UnityEngine;


public class ButtonSound : MonoBehaviour
{
	AudioSource audio;

	public AudioClip sound;

	public float volume;

	void Start()
	{
		if(audio == null)
		{
			audio = Global.SFX;
		}

		// A volume left at zero in the inspector counts as unset and becomes full volume.
		if(volume == 0)
		{
			volume = 1.0F;
		}
	}

	public void OnClick()
	{
		if(!Global.bMute)
		{
			if(GetComponent<UIButton>().enabled)
			{
				audio.PlayOneShot(sound, volume);
			}
		}
	}
}
