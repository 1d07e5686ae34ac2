/*
 * Plays music through one shared AudioSource and plays one-shot effects. The first instance
 * registers in Start, takes the first AudioSource found as its music source, and starts the main
 * theme. Scene loads switch to the gameplay theme for the scene named Gameplay and to the main
 * theme elsewhere. Each effect is a spawned prefab named after its SoundType, destroyed after the
 * clip's length; StopSound finds it by that name. On/off settings come from SaveManager, so its
 * instance must already exist.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager Instance;

	public GameObject soundPrefab;

	[HideInInspector]
	public AudioClip[] clips;

	[HideInInspector]
	public AudioClip mainTheme;
	[HideInInspector]
	public AudioClip gameplayTheme;

	private AudioSource musicSource;
	private bool music = true;
	private bool sounds = true;
	
	// Use this for initialization
	void Start () {
		// Only the first instance sets musicSource; the null checks in OnLevelWasLoaded cover
		// instances that never did.
		if (Instance == null) {
			Instance = this;

			musicSource = GameObject.FindObjectOfType<AudioSource>();
			PlayMusic(mainTheme);
			UpdateState();
		}
	}

	void OnLevelWasLoaded(int level) {
		if (Application.loadedLevelName.Equals("Gameplay") && musicSource != null && musicSource.clip != gameplayTheme) {
			PlayMusic(gameplayTheme);
		} else if (!Application.loadedLevelName.Equals("Gameplay") && musicSource != null && musicSource.clip != mainTheme) {
			PlayMusic(mainTheme);
		}
	}

	public void UpdateState() {
		music = SaveManager.Instance.MusicState();
		sounds = SaveManager.Instance.SoundState();

		if (musicSource.isPlaying && !music) {
			musicSource.Stop();
		} else if (!musicSource.isPlaying && music && musicSource.clip != null && musicSource.enabled) {
			musicSource.Play();
		}
	}

	public void PlaySound(SoundType sound, float volume = 1, float pitch = 1) {
		if (!sounds) return;

		GameObject tmp_shot = Instantiate(soundPrefab) as GameObject;
		tmp_shot.name = sound.ToString();
		// The clips array must be ordered to match the SoundType values, since the enum value is
		// the index.
		tmp_shot.audio.clip = clips[(int) sound];
		tmp_shot.audio.volume = volume;
		tmp_shot.audio.pitch = pitch;
		tmp_shot.audio.Play();
		StartCoroutine(DestroyShot(clips[(int) sound].length, tmp_shot));
	}

	public void StopSound(SoundType sound) {
		// Destroys only the first object found with that name.
		if (GameObject.Find(sound.ToString()) != null) {
			Destroy (GameObject.Find(sound.ToString()));
		}
	}

	IEnumerator DestroyShot(float delay, GameObject obj) {
		yield return new WaitForSeconds(delay);
		Destroy(obj);
	}

	public void PlayMusic(AudioClip clip) {
		// With music off, the clip is not swapped, so the old one remains.
		if (!SaveManager.Instance.MusicState()) return;
		
		musicSource.clip = clip;
		musicSource.Play();

		MusicVolumeSmooth(true);
	}

	public void MusicVolumeSmooth(bool plus) {
		// Fades the music volume over one second to 1 or 0.
		HOTween.To(musicSource, 1f, "volume", plus ? 1f : 0f);
	}
}
