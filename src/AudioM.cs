/*
 * Caches the AudioSource in Awake so static PlaySound plays one-shot clips through it.
 */
using UnityEngine;

public class AudioM : MonoBehaviour {

	private static AudioSource source;

	void Awake () {
		source = GetComponent<AudioSource>();
	}

	public static void PlaySound (AudioClip clip) {
		source.PlayOneShot(clip);
	}
}
