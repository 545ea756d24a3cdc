/*
 * When the object named Player enters this trigger, it removes its own collider so it fires once,
 * plays its sound, shakes the camera and rumbles for one second, and calls FloatAway2 on each
 * island tagged puzzleObj1.
 */
using UnityEngine;

public class cutsceneFloatingIslands2 : MonoBehaviour {

	private GameObject[] islands;

	public void Start () {
	islands = GameObject.FindGameObjectsWithTag("puzzleObj1");
	}

	public void Update () {

	}

	public void OnTriggerEnter(Collider other) {

		if(other.gameObject.name == "Player")
			RepositionIslands();
	}

	public void RepositionIslands() {

		Destroy(collider);
		audio.Play();
		cameraShake.shakeDuration = 1.0f;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback( LPForceFeedbackType.FFTrigger_Custom,0.8f, 0, 1.0f );
		//Islands first wave
		foreach (GameObject island in islands)
			(island.GetComponent("islandMovement") as islandMovement).FloatAway2();
			
		
	}
}
