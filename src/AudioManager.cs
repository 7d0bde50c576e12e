/*
 * Plays background music and sound effects from one object that persists across scene loads. Awake
 * keeps a single instance alive, takes the music AudioSource from this object and adds a second,
 * non-positional source for interface sounds. Start wraps each child's AudioSource in a Source
 * slot. Positional PlaySound claims a free slot, and Update moves that slot's source to follow its
 * transform while it plays. Update also starts a new random track when the current one's length
 * has run out, using the state last given to PlayMusic.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Filled on first access to Instance; while no AudioManager exists it stays null and each
	/// access searches the scene again.
	/// </summary>
	static AudioManager _instance = null;
	public static AudioManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AudioManager>();
			}
			return _instance;
		}
	}

	// PRIVATES
	[SerializeField]
	private AudioClip[] menuMusic;
	[SerializeField]
	private AudioClip[] gameMusic;

	[SerializeField]
	private AudioClip clickClip;
	[SerializeField]
	private AudioClip applyClip;
	[SerializeField]
	private AudioClip deniedClip;

	/// <summary>
	/// musicSource is the AudioSource already on this object; source2d is created in Awake for
	/// sounds with no position.
	/// </summary>
	private AudioSource musicSource = null, source2d = null;
	/// <summary>
	/// Null until Start runs, with one slot per child object.
	/// </summary>
	private Source[] sources = null;

	/// <summary>
	/// The Time.time at which the current track ends. It starts at 0, so the first Update already
	/// calls PlayMusic with state 0 (menu music).
	/// </summary>
	float nextMusicChangeTime;
	int currentState;

	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	// Awake
	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	void Awake()
	{
		AudioManager[] checkInstances = FindObjectsOfType<AudioManager>();
		// A second copy, for example one loaded with a new scene, removes itself at once and skips
		// the setup below, leaving the persistent one in charge.
		if (checkInstances != null && checkInstances.Length > 1)
		{
			// Если это не единственный экземпляр скрипта
			DestroyImmediate(gameObject);
			return;
		}

		// Устанавливаем сам игровой объект в режим неуничтожаемого.
		DontDestroyOnLoad(gameObject);

		musicSource = GetComponent<AudioSource>();

		source2d = gameObject.AddComponent<AudioSource>();
		source2d.playOnAwake = false;
		// A spatial blend of 0 plays this source fully 2D.
		source2d.spatialBlend = 0;
		source2d.maxDistance = 3000f;
		source2d.minDistance = 2000f;
		source2d.rolloffMode = AudioRolloffMode.Linear;
		source2d.volume = 1;
	}

	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	// Start
	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	void Start ()
	{
		// Every child is expected to carry an AudioSource, since each slot uses it without a
		// check.
		sources = new Source[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{
			sources[i] = new Source();
			sources[i].source = transform.GetChild(i).GetComponent<AudioSource>();
			sources[i].sourceTransform = null;
		}
	}

	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	// Update
	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	void Update ()
	{
		if (sources != null)
		{
			foreach (Source source in sources)
			{
				// A slot stays bound while its source plays and the followed transform exists;
				// once either ends, the binding is cleared so PlaySound can reuse the slot.
				if (source.source.isPlaying && source.sourceTransform != null)
				{
					source.source.transform.position = source.sourceTransform.position;
				}
				else
				{
					source.sourceTransform = null;
				}
			}
		}

		// When the track end time has passed, a new random clip is picked from the list for the
		// current state.
		if (nextMusicChangeTime < Time.time)
		{
			PlayMusic(currentState);
		}
	}

	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	// PlayMusic
	// ----------------------------------------------------------------------------------------------------------------------------------------------------
	public void PlayMusic(int state)
	{
		if (musicSource != null)
		{
			AudioClip newClip;
			// 0 selects menu music; any other value selects game music.
			if (state == 0)
				newClip = menuMusic[Random.Range(0, menuMusic.Length)];
			else
				newClip = gameMusic[Random.Range(0, gameMusic.Length)];

			// Nothing changes, not even the end time, when the random pick is the clip still
			// playing. After a track ends, isPlaying is false, so even the same clip is restarted.
			if (!musicSource.isPlaying || musicSource.clip != newClip)
			{
				musicSource.clip = newClip;
				musicSource.Play();
				nextMusicChangeTime = Time.time + musicSource.clip.length;

				// Only updated when a clip is actually started.
				currentState = state;
			}
		}
	}

	/// <summary>
	/// The end time is left as it was, so Update starts a new track once that time passes.
	/// </summary>
	public void StopMusic()
	{
		if (musicSource != null)
		{
			musicSource.Stop();
		}
	}


	public void PlaySound(AudioClip clip, Transform sourceTransform, float volume = 1f)
	{
		if (clip != null && sourceTransform != null)
		{
			// The first slot that is unbound or silent is taken; when every slot is busy, the
			// sound is dropped.
			foreach (Source source in sources)
			{
				if (source.sourceTransform == null || !source.source.isPlaying)
				{
					source.sourceTransform = sourceTransform;
					source.source.transform.position = sourceTransform.position;
					source.source.volume = volume;
					source.source.PlayOneShot(clip);
					return;
				}
			}
		}
	}

	/// <summary>
	/// PlayOneShot lets several of these sounds overlap on the one 2D source.
	/// </summary>
	public void PlaySound(AudioClip clip, float volume = 1f)
	{
		source2d.PlayOneShot(clip, volume);
	}


	public void ClickSound()
	{
		PlaySound(clickClip, 0.5f);
	}

	public void ApplySound()
	{
		PlaySound(applyClip);
	}

	public void DeniedSound()
	{
		PlaySound(deniedClip);
	}

	/// <summary>
	/// Pairs a pooled AudioSource with the transform it follows.
	/// </summary>
	class Source
	{
		public AudioSource source;
		public Transform sourceTransform;
	}
}
