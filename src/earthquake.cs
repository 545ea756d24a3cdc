/*
 * Plays a one-shot earthquake when the player enters the trigger. After startDelay seconds it
 * optionally plays the attached audio, starts controller rumble and turns on a child dust emitter.
 * Update then jitters the camera rig's adjustment node around the position it had when the quake
 * began, with amplitudes decaying each frame. After shakeDuration the node snaps back, and
 * reactivate restores the starting amplitudes and re-arms the trigger.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class earthquake : MonoBehaviour
{
	private GameObject player;

	private GameObject mcCamera;

	public float shakeAmountX;

	public float shakeAmountY;

	public float shakeAmountZ;

	public float shakeDuration;

	private float origShakeX;

	private float origShakeY;

	private float origShakeZ;

	private float event1Time;

	private bool event1Active;

	private bool event1Enabled;

	private Vector3 origLocation;

	private GameObject locationAdjustment;

	public float startDelay;

	public bool animateDust;

	public bool playAudio;

	public earthquake()
	{
		this.shakeAmountX = 0.7f;
		this.shakeAmountY = 0.7f;
		this.shakeAmountZ = 0.7f;
		this.shakeDuration = 4f;
		this.event1Enabled = true;
		this.animateDust = true;
		this.playAudio = true;
	}

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
		this.mcCamera = GameObject.Find("/MasterCameraRig");
		this.locationAdjustment = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment");
		this.origShakeX = this.shakeAmountX;
		this.origShakeY = this.shakeAmountY;
		// The inspector amplitudes are saved here so reactivate can restore them after they have
		// decayed.
		this.origShakeZ = this.shakeAmountZ;
	}

	public virtual void Update()
	{
		if (this.event1Active)
		{
			this.locationAdjustment.transform.localPosition = new Vector3(this.origLocation.x + UnityEngine.Random.Range(-this.shakeAmountX, this.shakeAmountX), this.origLocation.y + UnityEngine.Random.Range(-this.shakeAmountY, this.shakeAmountY), this.origLocation.z + UnityEngine.Random.Range(-this.shakeAmountZ, this.shakeAmountZ));
			// Same multiplicative decay per frame: with duration 4, each amplitude keeps 0.9875 of
			// its value every frame.
			this.shakeAmountX -= this.shakeAmountX / (this.shakeDuration * 20f);
			this.shakeAmountY -= this.shakeAmountY / (this.shakeDuration * 20f);
			this.shakeAmountZ -= this.shakeAmountZ / (this.shakeDuration * 20f);
			if (!(Time.time <= this.event1Time + this.shakeDuration))
			{
				this.locationAdjustment.transform.localPosition = this.origLocation;
				this.event1Active = false;
			}
		}
	}

	public virtual IEnumerator startEvent1()
	{
        yield return new WaitForSeconds(this.startDelay);
        this.event1Active = true;
        this.event1Time = Time.time;
        // Disarms the trigger until reactivate is called.
        this.event1Enabled = false;
        if (this.playAudio)
        {
            this.audio.Play();
        }
        // The rumble length passed is 90% of shakeDuration.
        LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Linear, 0.75f, 0.0f, this.shakeDuration * 0.9f);
        // The rest position is taken when the event starts, so the shake ends with the node back
        // where it was at that moment.
        this.origLocation = this.locationAdjustment.transform.localPosition;
        // The dust emitter is optional and is enabled only when a child named rockSlideDust
        // exists.
        if (this.animateDust && (bool)this.transform.Find("rockSlideDust"))
        {
            this.transform.Find("rockSlideDust").particleEmitter.emit = true;
        }
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && this.event1Enabled)
		{
            StartCoroutine(this.startEvent1());
		}
	}

	public virtual void reactivate()
	{
		this.event1Active = false;
		this.event1Time = 0f;
		this.event1Enabled = true;
		this.shakeAmountX = this.origShakeX;
		this.shakeAmountY = this.origShakeY;
		this.shakeAmountZ = this.origShakeZ;
	}

	public virtual void Main()
	{
	}
}
