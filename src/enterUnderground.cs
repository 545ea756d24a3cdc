/*
 * A one-shot transition to an underground look. It starts when the object named "Player" enters
 * the trigger, or from Start when goAtLevelBegin is set. goUnderground fades out, darkens fog,
 * ambient light, skybox and both suns, freezes the player and optionally moves them, plays the
 * audio and a dust burst, fades back in, returns control, and destroys this component.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class enterUnderground : MonoBehaviour
{
	
	public Material pitchBlackSky;
	public Light priSun;
	public Light secSun;
	
	public Transform playerWaypoint;
	public Transform BigDustParticlesUnderground;
	
	public bool goAtLevelBegin;
	public bool moveToStart = true;
	
	//Game objects and variables
	private GameObject player;
	
		//Gets references when scene starts
		public void  Start (){
		player = GameObject.Find("/Player");
		if (goAtLevelBegin)
			StartCoroutine(goUnderground());
	}
	
	//Update is called once per frame
	public void  Update (){
	}
		//For setting events off
	public void  OnTriggerEnter ( Collider  other ){
		if (other.gameObject.name == "Player")
		StartCoroutine(goUnderground());
	}
	
	public IEnumerator  goUnderground (){
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
		// The wait matches the one-second fade, so the scene changes happen while the screen is
		// dark.
		yield return new WaitForSeconds(1);
		
		//fog setting, sky, and sun
		LPFogRenderSettings.SharedInstance().fogDensity = 0.025f;
		LPFogRenderSettings.SharedInstance().fogColor = Color.black;
		RenderSettings.ambientLight = Color.black;
		RenderSettings.skybox = pitchBlackSky;
		priSun.light.intensity = .08f;
		secSun.light.intensity = .04f;
		
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).dustEnabled =  false;
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen =  true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		// With moveToStart false the player keeps their position, but the rotation below is still
		// applied.
		if (moveToStart)
			player.transform.position = playerWaypoint.transform.position;
		
		player.transform.rotation = Quaternion.Euler(0,20,0);
		
		// Timeline: 1 s fade, 2 s, audio and dust, 2 s, 2 s fade-in, so control returns about 7
		// seconds after the start.
		yield return new WaitForSeconds(2);
		
		audio.Play();
		
		BigDustParticlesUnderground.particleEmitter.emit = true;
		yield return new WaitForSeconds(2);
		
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2, 0);
		yield return new WaitForSeconds(2);
		
		//player control go back if it was frozen
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen =  false;
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).moveDirection = player.transform.TransformDirection(Vector3.forward);
		// Removing this component after control returns means the trigger won't fire it again.
		Destroy(this);
	}
}
