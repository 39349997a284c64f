using UnityEngine;

/// <summary>
/// On the main camera of both scenes: the click sound and the music, each silenced by its flag.
/// The settings change the flags; a stored "yes" means muted.
/// </summary>
public class GameManager1 : MonoBehaviour
{
	public static bool isSoundMute;
	public static bool isMusicMute;

	public AudioClip click_sound;
	private AudioSource audio_source;

	void Awake()
	{
		isSoundMute = PlayerPrefs.GetString("Sound") == "yes";
		isMusicMute = PlayerPrefs.GetString("Music") == "yes";
		audio_source = GetComponent<AudioSource>();
	}

	void Update()
	{
		// The music follows its flag, which can change at any time.
		if(isMusicMute && audio_source.isPlaying)
		{
			audio_source.Stop();
		}
		else if(!isMusicMute && !audio_source.isPlaying)
		{
			audio_source.Play();
		}
	}

	public void Click()
	{
		if(!isSoundMute)
		{
			audio_source.PlayOneShot(click_sound);
		}
	}
}
