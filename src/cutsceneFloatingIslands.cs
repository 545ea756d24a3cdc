/*
 * When the object named Player enters this trigger, a coroutine plays the cutscene in two waves: a
 * short shake, rumble and island dust, then after one second a longer shake and rumble, remote
 * music and every island tagged puzzleObj1 floating away.
 */
using UnityEngine;
using System.Collections;

public class cutsceneFloatingIslands : MonoBehaviour {

	private GameObject[] islands;
	public Transform islandDust;
	public GameObject musicClip;
	public GameObject birdSounds;
	public Transform fallingLeaves;

	public void Start () {
	// Islands are collected once here, so objects tagged later are not moved.
	islands = GameObject.FindGameObjectsWithTag("puzzleObj1");
	}

	public void Update () {

	}

	public void OnTriggerEnter(Collider other) {

		if(other.gameObject.name == "Player")
			StartCoroutine(BreakUpIslands());
	}

	public IEnumerator BreakUpIslands() {

		// Removing this object's collider keeps later entries from restarting the sequence.
		Destroy(collider);
		audio.Play();
		Destroy(birdSounds);
		cameraShake.shakeDuration = 0.75f;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback( LPForceFeedbackType.FFTrigger_Custom,0.8f, 0, 0.75f );

		
		
		Component[] particleEmitters = null;
		particleEmitters = islandDust.gameObject.GetComponentsInChildren( typeof(ParticleEmitter) );
		foreach (ParticleEmitter particleEmitter in particleEmitters)
			particleEmitter.gameObject.particleEmitter.emit = true;

		// The second wave waits one second after the first shake.
		yield return new WaitForSeconds(1.0f);

		cameraShake.shakeDuration = 1.5f;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback( LPForceFeedbackType.FFTrigger_Custom,0.5f, 0, 1.5f );
		
		//music
		(musicClip.GetComponent("playMusic") as playMusic).playFromRemote = true;
			
		//Islands first wave
		foreach (GameObject island in islands)
			(island.GetComponent("islandMovement") as islandMovement).FloatAway();


		Destroy(fallingLeaves.gameObject);
	}
}
