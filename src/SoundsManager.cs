/*
 * Keeps two static pools of AudioSource components on one object, one for short effects and one
 * for music, and lets any code play, stop, pause or resume them by slot index or by file. Awake
 * builds the pools and must run before any static call, since every method reads the shared
 * arrays. Each play call loads its clip from Resources at a path built from the file value; if the
 * matching pref is 0, it then pauses the whole channel. Pauses made by the PauseAll methods mark
 * slots in ctrlSound and ctrlMusic, so the ResumeAll methods restart only those.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {
	/// <summary>
	/// Static, so all callers share the slots of whichever instance ran Awake last.
	/// </summary>
	private static AudioSource[] effectSounds;	
	private static AudioSource[] bgMusics;

	/// <summary>
	/// Pool sizes, read only in Awake, so changing them afterwards does not resize the arrays.
	/// </summary>
	public int maxSoundSource = 10;
	public int maxMusicSource = 10;

	// Read from the prefs at each use, so the menus' switches take effect at once.
	public static int muteSound { get { return PlayerPrefs.GetInt("muteSound"); } }
	public static int muteMusic { get { return PlayerPrefs.GetInt("muteMusic"); } }

	/// <summary>
	/// One flag per slot: 1 marks a slot paused by a PauseAll method and waiting for a ResumeAll
	/// method, 0 otherwise.
	/// </summary>
	private static int[] ctrlSound;
	private static int[] ctrlMusic;
	// Use this for initialization
	void Awake () {
		// No stored setValue means the prefs were never set up, so the first run turns both
		// channels on (1 is audible, 0 is muted).
		if (PlayerPrefs.GetString("setValue") == string.Empty) {
			PlayerPrefs.SetString("setValue","OK");
			PlayerPrefs.SetInt("muteSound",1);
			PlayerPrefs.SetInt("muteMusic",1);		
		}

		// New C# int arrays already hold 0, so the loops below only restate that no slot starts
		// flagged.
		ctrlMusic = new int[maxMusicSource];
		ctrlSound = new int[maxSoundSource];

		for (int i = 0; i < maxSoundSource; i++) {
			ctrlSound[i] = 0;
		}
		for (int i = 0; i < maxMusicSource; i++) {
			ctrlMusic[i] = 0;
		}

		effectSounds = new AudioSource[maxSoundSource];
		bgMusics = new AudioSource[maxMusicSource];
		//Add one AudioSource component per sound and music slot
		for (int i = 0; i < maxSoundSource + maxMusicSource; i++) {
			gameObject.AddComponent<AudioSource>();
		}
		// This returns the sources on this object and its children in order. The first
		// maxSoundSource go to effects and the next maxMusicSource to music; with 10 and 10,
		// sources 0 to 9 are effects and 10 to 19 are music.
		AudioSource[] soundSources = GetComponentsInChildren<AudioSource>();

		for (int i = 0; i < maxSoundSource; i++) {
			effectSounds[i] = soundSources[i];
		}

		for (int i = 0; i < maxMusicSource; i++) {
			bgMusics[i] = soundSources[maxSoundSource+i];
		}
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Uses the first idle slot; if every slot is busy the clip is not played. When sound is muted,
	/// the new clip is paused at once and flagged, so ResumeAllSound starts it on unmute.
	/// </summary>
	public static void PlaySound(Parameters.File file) {
		for (int i = 0; i < effectSounds.Length; i++) {
			if (!effectSounds[i].isPlaying) {
				effectSounds[i].clip = Resources.Load<AudioClip>("StreamingAssets/Flash/" + file);
				effectSounds[i].Play();
				break;
			}
		}
		if(muteSound == 0)
			PauseAllSound();
	}

	/// <summary>
	/// Replaces whatever the given slot holds; index must be in 0 to maxSoundSource-1. A fixed
	/// index lets a looping sound be stopped or paused by index later.
	/// </summary>
	public static void PlaySound(Parameters.File file,int index,float vol = 1f, bool LOOP = false){
		if (effectSounds[index].isPlaying) {
			effectSounds[index].Stop ();
		}
		effectSounds [index].clip = Resources.Load<AudioClip>("StreamingAssets/Flash/" + (file));
		effectSounds [index].volume = vol;
		effectSounds [index].loop = LOOP;
		effectSounds [index].Play ();
		if(muteSound == 0)
			PauseAllSound();
	}
	
	/// <summary>
	/// Same first-idle-slot rule as the one-argument PlaySound, on the music pool and gated by
	/// muteMusic.
	/// </summary>
	public static void PlayMusic(Parameters.File file) {
		for (int i = 0; i < bgMusics.Length; i++) {
			if (!bgMusics[i].isPlaying) {
				bgMusics[i].clip = Resources.Load<AudioClip>("StreamingAssets/Flash/" + file);
				bgMusics[i].Play();
				break;
			}
		}
		if(muteMusic == 0)
			PauseAllMusic();
	}

	/// <summary>
	/// Like the indexed PlaySound, but it leaves the slot's volume as it was.
	/// </summary>
	public static void PlayMusic(Parameters.File file,int index, bool LOOP = false) {
		if (bgMusics[index].isPlaying) {
			bgMusics[index].Stop();
		}
		bgMusics[index].clip = Resources.Load<AudioClip>("StreamingAssets/Flash/" + file);
		bgMusics[index].loop = LOOP;
		bgMusics [index].Play ();
		if(muteMusic == 0)
			PauseAllMusic();
	}


    public static void StopAllSound()
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            effectSounds[i].Stop();
        }
    }

    public static void StopSound(int index)
    {
        effectSounds[index].Stop();
    }

    /// <summary>
    /// A slot matches when its clip's name equals the text of file, as for a clip that PlaySound
    /// loaded for that file, so every duplicate slot stops.
    /// </summary>
    public static void StopSound(Parameters.File file)
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (effectSounds[i].clip != null && effectSounds[i].clip.name.Equals(file.ToString()))
            {
                effectSounds[i].Stop();
            }
        }
    }

    public static void StopAllMusic()
    {
        for (int i = 0; i < bgMusics.Length; i++)
        {
            bgMusics[i].Stop();
        }
    }

    public static void StopMusic(int index)
    {
        bgMusics[index].Stop();
    }

    public static void StopMusic(Parameters.File file)
    {
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (bgMusics[i].clip != null && bgMusics[i].clip.name.Equals(file.ToString()))
            {
                bgMusics[i].Stop();
            }
        }
    }

    /// <summary>
    /// Stopping sets no flags, so no ResumeAll method restarts these slots.
    /// </summary>
    public static void StopAll()
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            effectSounds[i].Stop();
        }
        for (int i = 0; i < bgMusics.Length; i++)
        {
            bgMusics[i].Stop();
        }
    }

    /// <summary>
    /// Flags only slots playing at that moment, so idle or already paused slots stay out of the
    /// next resume.
    /// </summary>
    public static void PauseAll()
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (effectSounds[i].isPlaying)
            {
                ctrlSound[i] = 1;
                effectSounds[i].Pause();
            }   
        }
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (bgMusics[i].isPlaying)
            {
                ctrlMusic[i] = 1;
                bgMusics[i].Pause();
            }
        }
    }

    public static void PauseAllSound()
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (effectSounds[i].isPlaying)
            {
                ctrlSound[i] = 1;
                effectSounds[i].Pause();
            }
        }
    }

    /// <summary>
    /// Sets no flag, so ResumeAllSound will not restart this slot; only ResumeSound or a matching
    /// ResumeSound(file) does.
    /// </summary>
    public static void PauseSound(int index)
    {
        effectSounds[index].Pause();
    }
    
    public static void PauseSound(Parameters.File file)
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (effectSounds[i].clip != null && effectSounds[i].clip.name.Equals(file.ToString()))
            {
                effectSounds[i].Pause();
            }
        }
    }

    public static void PauseAllMusic()
    {
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (bgMusics[i].isPlaying)
            {
                ctrlMusic[i] = 1;
                bgMusics[i].Pause();
            }
        }
    }

    public static void PauseMusic(int index)
    {
        bgMusics[index].Pause();
    }

    public static void PauseMusic(Parameters.File file)
    {
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (bgMusics[i].clip != null && bgMusics[i].clip.name.Equals(file.ToString()))
            {
                bgMusics[i].Pause();
            }
        }
    }

    /// <summary>
    /// Flags are cleared as each slot restarts, so a second ResumeAll call has no effect. A muted
    /// channel stays paused and flagged, for its Resume method on unmute.
    /// </summary>
    public static void ResumeAll()
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (ctrlSound[i] == 1 && muteSound == 1)
            {
                effectSounds[i].Play();
                ctrlSound[i] = 0;
            }
        }
        
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (ctrlMusic[i] == 1 && muteMusic == 1)
            {
                bgMusics[i].Play();
                ctrlMusic[i] = 0;
            }
        }
    }

    /// <summary>
    /// Unlike ResumeAll it ignores muteSound, so flagged slots restart even while sound is muted.
    /// </summary>
    public static void ResumeAllSound()
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (ctrlSound[i] == 1)
            {
                effectSounds[i].Play();
                ctrlSound[i] = 0;
            }
        }
    }

    /// <summary>
    /// Plays the slot whatever its state or flag, and leaves its flag as it is; a stopped slot
    /// starts its clip from the beginning.
    /// </summary>
    public static void ResumeSound(int index)
    {
        effectSounds[index].Play();
    }

    public static void ResumeSound(Parameters.File file)
    {
        for (int i = 0; i < effectSounds.Length; i++)
        {
            if (effectSounds[i].clip != null && effectSounds[i].clip.name.Equals(file.ToString()))
            {
                effectSounds[i].Play();
            }
        }
    }

    public static void ResumeAllMusic()
    {
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (ctrlMusic[i] == 1)
            {
                bgMusics[i].Play();
                ctrlMusic[i] = 0;
            }
        }
    }

    public static void ResumeMusic(int index)
    {
        bgMusics[index].Play();
    }

    public static void ResumeMusic(Parameters.File file)
    {
        for (int i = 0; i < bgMusics.Length; i++)
        {
            if (bgMusics[i].clip != null && bgMusics[i].clip.name.Equals(file.ToString()))
            {
                bgMusics[i].Play();
            }
        }
    }

	/// <summary>
	/// Loads the clip again and returns its length in seconds, without touching any slot.
	/// </summary>
	public static float LengthClip(Parameters.File file) {
		return Resources.Load<AudioClip> ("StreamingAssets/Flash/" + file).length;
	}
}
