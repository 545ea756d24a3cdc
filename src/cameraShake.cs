/*
 * Shakes the camera rig's position-adjustment node and rumbles the controller when any code sets
 * the static doShake flag. The next Update consumes the flag and starts the shake. Each frame
 * after that it jitters the node randomly around its rest position, decays the amplitudes and sets
 * a rumble that falls to zero. After shakeDuration seconds the node and the amplitudes are
 * restored. The static shakeDuration and customShake are shared by every instance.
 */
using System;
using UnityEngine;

[Serializable]
public class cameraShake : MonoBehaviour
{
	public float shakeAmountX;

	public float shakeAmountY;

	public float shakeAmountZ;

	[NonSerialized]
	public static float shakeDuration = 4f;

	private float origShakeX;

	private float origShakeY;

	private float origShakeZ;

	private float event1Time;

	[NonSerialized]
	public static float customShake;

	private bool event1Active;

	private Vector3 origLocation;

	private GameObject mcCamera;

	private GameObject locationAdjustment;

	[NonSerialized]
	public static bool doShake;

	public cameraShake()
	{
		this.shakeAmountX = 0.5f;
		this.shakeAmountY = 0.5f;
		this.shakeAmountZ = 0.5f;
	}

	public virtual void Start()
	{
		this.mcCamera = GameObject.Find("/MasterCameraRig");
		this.locationAdjustment = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment");
		// The rest position is captured once here, so both startShake and the end of a shake
		// return the node to where it was at Start.
		this.origLocation = this.locationAdjustment.transform.localPosition;
		this.origShakeX = this.shakeAmountX;
		this.origShakeY = this.shakeAmountY;
		this.origShakeZ = this.shakeAmountZ;
	}

	public virtual void Update()
	{
		if (cameraShake.doShake)
		{
			this.startShake();
			cameraShake.doShake = false;
		}
		if (this.event1Active)
		{
			// A positive customShake overwrites all three amplitudes every frame, which cancels
			// the decay below while it stays set. It is cleared when the shake ends.
			if (!(cameraShake.customShake <= 0f))
			{
				this.shakeAmountX = cameraShake.customShake;
				this.shakeAmountY = cameraShake.customShake;
				this.shakeAmountZ = cameraShake.customShake;
			}
			this.locationAdjustment.transform.localPosition = new Vector3(this.origLocation.x + UnityEngine.Random.Range(-this.shakeAmountX, this.shakeAmountX), this.origLocation.y + UnityEngine.Random.Range(-this.shakeAmountY, this.shakeAmountY), this.origLocation.z + UnityEngine.Random.Range(-this.shakeAmountZ, this.shakeAmountZ));
			// Each frame keeps 1 - 1/(shakeDuration*20) of the amplitude. With duration 4 that is
			// 0.9875 per frame, so how fast it decays depends on the frame rate.
			this.shakeAmountX -= this.shakeAmountX / (cameraShake.shakeDuration * 20f);
			this.shakeAmountY -= this.shakeAmountY / (cameraShake.shakeDuration * 20f);
			this.shakeAmountZ -= this.shakeAmountZ / (cameraShake.shakeDuration * 20f);
			// Rumble falls linearly from 1 to 0 over the duration; for example, 1 second into a
			// 4-second shake gives 0.75.
			float rumble = 1f - Mathf.Clamp01((Time.time - this.event1Time) / cameraShake.shakeDuration);
			LPForceFeedbackManager.SetMomentaryForceFeedback(LPForceFeedbackType.Linear, 1f * rumble);
			if (!(Time.time <= this.event1Time + cameraShake.shakeDuration))
			{
				this.locationAdjustment.transform.localPosition = this.origLocation;
				this.event1Active = false;
				this.shakeAmountX = this.origShakeX;
				this.shakeAmountY = this.origShakeY;
				this.shakeAmountZ = this.origShakeZ;
				cameraShake.customShake = 0f;
			}
		}
	}

	public virtual void startShake()
	{
		this.event1Active = true;
		this.event1Time = Time.time;
		this.shakeAmountX = this.origShakeX;
		this.shakeAmountY = this.origShakeY;
		this.shakeAmountZ = this.origShakeZ;
		this.locationAdjustment.transform.localPosition = this.origLocation;
	}

	public virtual void Main()
	{
	}
}
