/*
 * Plays the attached audio when the player enters the trigger, after startDelay seconds, and can
 * show a localized subtitle. A clip can play up to repeat times. Each new entry must wait until
 * repeatTimeout seconds after the last play, and Update re-enables playing once that time has
 * passed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class playSound : MonoBehaviour
{
	public int repeat;

	public float repeatTimeout;

	private float lastTriggerTime;

	private bool canPlay;

	public float startDelay;

	private bool soundEnabled;

	private bool soundStarted;

	public bool disableSubtitles;

	public playSound()
	{
        this.repeat = 1;
        this.canPlay = true;
        this.soundEnabled = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// lastTriggerTime stays 0 until the first play, so nothing is re-enabled before the sound
		// has played once.
		if (this.lastTriggerTime != 0f && !(Time.time <= this.lastTriggerTime + this.repeatTimeout))
		{
			this.canPlay = true;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && this.canPlay && this.soundEnabled && !this.audio.isPlaying && !this.soundStarted)
		{
			this.soundStarted = true;
			StartCoroutine(this.PlayTheSound());
		}
	}

	public virtual IEnumerator PlayTheSound()
	{
		yield return new WaitForSeconds(this.startDelay);
		this.audio.Play();
		yield return null;
		this.soundStarted = false;
		this.repeat--;
		// A nonzero startDelay disables further plays after the first one. Example with repeat 2
		// and no delay: the first play leaves repeat at 1 and stays enabled, and the second drops
		// it to 0 and disables the sound.
		if (this.repeat < 1 || this.startDelay != 0)
		{
			this.soundEnabled = false;
		}
		this.lastTriggerTime = Time.time;
		this.canPlay = false;
		if (!this.disableSubtitles)
		{
			string audioTitle = this.audio.clip.ToString();
			// The subtitle key is the clip's string form minus its last 24 characters. If
			// Language.Get returns "empty" for that key, no subtitle is shown.
			audioTitle = audioTitle.Remove(audioTitle.Length - 24);
			if (Language.Get(audioTitle, "subtitles") != "empty")
			{
				subtitlesMsg.subTitle = Language.Get(audioTitle, "subtitles");
				subtitlesMsg.showSubtitle = true;
			}
		}
	}

	public virtual void Main()
	{
	}
}
