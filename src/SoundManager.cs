/*
 * Plays the game's music and sound effects through one AudioSource on a single persistent instance
 * reachable as SM. The looping board background sits in the source's clip and is stopped by
 * stopAllAudio, while effects play as one-shots on the same source. The sound setting read from
 * GameManager mutes that source rather than stopping it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager SM;

	public AudioSource audioSource;

	public AudioClip achievementSound;
	public AudioClip boardBackgroundSound;
	public AudioClip hintSound;
	public AudioClip levelCompletedSound;
	public AudioClip openBoxSound;
	public AudioClip shuffleSound;
	public AudioClip swypeSound;
	public AudioClip timeSound;
	public AudioClip wordFoundSound;
	public AudioClip wordMissedSound;

	void Awake () {
		// A second instance destroys only this component, not its GameObject, so the first
		// instance stays in SM.
		if (SM != null && SM != this) {
			Destroy (this);
			return;
		}
		SM = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		checkIfSoundEnabled ();
	}

	/// <summary>
	/// Re-reads the sound setting: the source is muted while sound is off, so a background loop
	/// started before keeps its place and is heard again once sound is back on.
	/// </summary>
	public void checkIfSoundEnabled () {
		audioSource.mute = !GameManager.instance.settingGetSound ();
	}

	public void playBoardBackgroundSound () {
		audioSource.clip = boardBackgroundSound;
		audioSource.loop = true;
		audioSource.Play ();
	}

	public void stopAllAudio () {
		audioSource.Stop ();
	}

	public void playAchievementSound () { playEffect (achievementSound); }
	public void playHintSound () { playEffect (hintSound); }
	public void playLevelCompletedSound () { playEffect (levelCompletedSound); }
	public void playOpenBox () { playEffect (openBoxSound); }
	public void playShuffleSound () { playEffect (shuffleSound); }
	public void playSwypeSound () { playEffect (swypeSound); }
	public void playTimeSound () { playEffect (timeSound); }
	public void playWordFoundSound () { playEffect (wordFoundSound); }
	public void playWordMissedSound () { playEffect (wordMissedSound); }

	private void playEffect (AudioClip clip) {
		// PlayOneShot mixes the effect over whatever the source is already playing, the background
		// loop included, and leaves the source's clip unchanged.
		audioSource.PlayOneShot (clip);
	}
}
