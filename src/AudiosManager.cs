/*
 * Keeps a pool of AudioSources and plays a clip, loaded by name from Resources, on the slot the
 * caller chooses; the static Sound helper finds the instance under the SoundManager object.
 */
using UnityEngine;

public class AudiosManager : MonoBehaviour {
  
    AudioSource[] audios;
	public int MaxAudioSources = 5;

	void Start () {
		for(int i = 0; i < MaxAudioSources; i++)
		{
			gameObject.AddComponent<AudioSource>();
		}
        // The array also holds the sources just added on this object, so Index must be below its
        // length, which is at least MaxAudioSources.
        audios = GetComponentsInChildren<AudioSource>();

    }

    public void PlaySound(string AudioName, int Index)
    {
		audios [Index].clip = Resources.Load ("StreamingAssets/Flash/" + AudioName) as AudioClip;

		// Play is only started when the slot is idle.
		if (!audios[Index].isPlaying)
		audios[Index].Play();
    }

	public void PlaySound(string AudioName, int Index, float Vol)
	{
		audios [Index].volume = Vol;
		audios [Index].clip = Resources.Load ("StreamingAssets/Flash/" + AudioName) as AudioClip;
		
		if (!audios[Index].isPlaying)
			audios[Index].Play();
	}

	public static AudiosManager Sound()
	{
		return GameObject.Find ("SoundManager").GetComponentInChildren<AudiosManager> ();
			}
}
