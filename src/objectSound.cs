/*
 * Links an attached audio source and controller rumble to the rigidbody's speed. Below 0.3 units
 * per second the volume fades out. Above that speed the volume follows speed, capped at maxVolume.
 * Without a rigidbody nothing happens.
 */
using System;
using UnityEngine;

[Serializable]
public class objectSound : MonoBehaviour
{
	public float maxVolume;

	public float accelDamping;

	public float maxControllerFeedback;

	public objectSound()
	{
		this.maxVolume = 1f;
		this.accelDamping = 1f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.transform.rigidbody)
		{
			if (!(this.transform.rigidbody.velocity.magnitude >= 0.3f))
			{
				if (!(this.audio.volume <= 0f))
				{
					// Volume drops one unit per second and snaps to zero below 0.1, so a volume of
					// 1 goes silent after about 0.9 seconds.
					this.audio.volume = this.audio.volume - Time.deltaTime;
					if (!(this.audio.volume >= 0.1f))
					{
						this.audio.volume = 0f;
					}
				}
			}
			else if (!(this.audio.volume >= this.maxVolume))
			{
				// Speed 1 with damping 1 gives a volume of 0.5. This can go above maxVolume for
				// one frame, and the next branch then clamps it.
				this.audio.volume = this.transform.rigidbody.velocity.magnitude * 0.5f * this.accelDamping;
			}
			else if (!(this.audio.volume <= this.maxVolume))
			{
				this.audio.volume = this.maxVolume;
			}
			if (this.audio != null && !(this.audio.volume <= 0f))
			{
				// Rumble is maxControllerFeedback times volume, each clamped to 0..1, so 0.8 and
				// 0.5 give 0.4.
				LPForceFeedbackManager.SetMomentaryForceFeedback(LPForceFeedbackType.Linear, Mathf.Clamp01(this.maxControllerFeedback) * Mathf.Clamp01(this.audio.volume));
			}
		}
	}

	public virtual void Main()
	{
	}
}
