/*
 * Drives controller rumble from how close the player is to this object. Each frame Update hands
 * the settings and the current position to the static helper. The helper measures the distance to
 * the shared player object and scales maxFeedback by where that distance falls between the start
 * and full radii. The rumble is set again every frame, so nothing is sent once the object is out
 * of range.
 */
using System;
using UnityEngine;

[Serializable]
public class LPDistanceBasedForceFeedback : MonoBehaviour
{
	public float maxFeedback;

	public float startFeedbackDistance;

	public float fullFeedbackDistance;

	public bool requireRigidbodyForFeedback;

	public LPDistanceBasedForceFeedback()
	{
		this.maxFeedback = 0.5f;
		this.startFeedbackDistance = 30f;
		this.fullFeedbackDistance = 2f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// With requireRigidbodyForFeedback set, feedback is sent only while a Rigidbody is
		// attached; otherwise it is sent every frame.
		if (this.requireRigidbodyForFeedback)
		{
			if (this.requireRigidbodyForFeedback && base.rigidbody != null)
			{
				LPDistanceBasedForceFeedback.CreateMomentaryFeedbackIfNearPlayer(this.maxFeedback, this.startFeedbackDistance, this.fullFeedbackDistance, this.transform.position);
			}
			return;
		}
		LPDistanceBasedForceFeedback.CreateMomentaryFeedbackIfNearPlayer(this.maxFeedback, this.startFeedbackDistance, this.fullFeedbackDistance, this.transform.position);
	}

	public static void CreateMomentaryFeedbackIfNearPlayer(float maxFeedbackVal, float startFeedbackDist, float fullFeedbackDist, Vector3 feedbackPos)
	{
		if (characterDamage.PlayerSharedGameObject() == null)
		{
			return;
		}
		float distance = Vector3.Distance(characterDamage.PlayerSharedGameObject().transform.position, feedbackPos);
		// Beyond startFeedbackDist nothing is sent. Example with the defaults 30 and 2: at
		// distance 16 the fraction is (16-30)/(2-30) = 0.5, giving 0.5 * 0.5 = 0.25 feedback; at
		// distance 1 it clamps to 1.
		if (!(distance <= startFeedbackDist))
		{
			return;
		}
		float feedbackPercentage = LPDistanceBasedForceFeedback.PercentageOfValueBetweenValues(distance, startFeedbackDist, fullFeedbackDist, true);
		LPForceFeedbackManager.SetMomentaryForceFeedback(LPForceFeedbackType.Linear, feedbackPercentage * maxFeedbackVal);
	}

	public static float PercentageOfValueBetweenValues(float value, float startValue, float endValue, bool clamped)
	{
		// The fraction is 0 at startValue and 1 at endValue, so endValue must differ from
		// startValue.
		float percentage = (value - startValue) / (endValue - startValue);
		if (clamped)
		{
			return Mathf.Clamp01(percentage);
		}
		return percentage;
	}

	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(0f, 0f, 1f, 0.5f);
		// The blue sphere shows where feedback begins and the red one where it reaches full
		// strength.
		Gizmos.DrawSphere(this.transform.position, this.startFeedbackDistance);
		Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
		Gizmos.DrawSphere(this.transform.position, this.fullFeedbackDistance);
	}

	public virtual void Main()
	{
	}
}
