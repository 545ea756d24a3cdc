/*
 * Plays this object's audio once, started by the object named Player entering the trigger or by
 * playFromRemote or playManually. A positive fadeInTime raises the volume toward fadeInVolume. A
 * positive loopTime starts a fade-out loopTime seconds after the start, then stops the audio and
 * sets musicDone.
 */
using System;
using UnityEngine;

[Serializable]
public class playMusic : MonoBehaviour
{
	public int loopTime;

	public float fadeInTime;

	public float fadeInVolume;

	public float fadeOutTime;

	private bool musicPlaying;

	private float startTime;

	[HideInInspector]
	public bool musicDone;

	[HideInInspector]
	public bool playFromRemote;

	public playMusic()
	{
		this.fadeInVolume = 1f;
	}

	public virtual void Start()
	{
		GameObject player = GameObject.Find("/Player");
	}

	public virtual void Update()
	{
		if (this.musicPlaying && !(this.fadeInTime <= 0f))
		{
			if (!(this.audio.volume >= this.fadeInVolume))
			{
				// Volume rises by 1/fadeInTime per second, so with fadeInTime 2, going from 0 to 1
				// takes 2 seconds.
				this.audio.volume = this.audio.volume + Time.deltaTime / this.fadeInTime;
			}
			else
			{
				// Zeroing fadeInTime ends the fade-in for good.
				this.fadeInTime = 0f;
			}
		}
		// musicDone keeps a stopped track from coming back into this branch.
		if (this.loopTime > 0 && this.musicPlaying && !this.musicDone && !(Time.time <= this.startTime + (float)this.loopTime))
		{
			if (!(this.audio.volume <= 0f))
			{
				// A fadeOutTime of zero gives an infinite step, so the music stops on the next
				// frame.
				this.audio.volume = this.audio.volume - Time.deltaTime / this.fadeOutTime;
			}
			else
			{
				this.audio.Stop();
				this.musicDone = true;
			}
		}
		if (this.playFromRemote)
		{
			this.playManually();
			// The flag is cleared after the call, so each request takes effect only once.
			this.playFromRemote = false;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && !this.musicPlaying)
		{
			this.audio.Play();
			this.musicPlaying = true;
			this.startTime = Time.time;
		}
	}

	public virtual void playManually()
	{
		if (!this.musicPlaying)
		{
			this.audio.Play();
			this.musicPlaying = true;
			this.startTime = Time.time;
		}
	}

	public virtual void Main()
	{
	}
}
