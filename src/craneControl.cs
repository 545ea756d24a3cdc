using UnityEngine;

[System.Serializable]
public class craneControl : MonoBehaviour
{
	public bool controlActive = false;
	private bool moving = false;
	public bool liftUp;
	public float liftSpeed = 0.5f;
	private bool soundOn = false;
	private bool playerFacingSwitch = false;
	public GameObject cranePalette;
	public float minHeight;
	public float maxHeight;
	
	public void  Start()
	{
		if (cranePalette == null)
		{
			cranePalette = GameObject.Find("/palette1");
		}
		// Zero means unset in the inspector, so a real bound of exactly 0 cannot be configured.
		if (minHeight == 0)
		{
			minHeight = 484.43f;
		}
		if (maxHeight == 0)
		{
			maxHeight = 486.5f;
		}
	}
	
	public void  Update()
	{
		//deal with controls for crane
		if (playerFacingSwitch && LPInputManager.GetButtonDown("Interact"))
		{
			if (controlActive == true) 
			{
				// Pressing while moving stops the lift and reverses its direction for the next
				// press, so press, stop, press moves back the other way.
				if (moving == true) liftUp = !liftUp;
				moving = !moving;
		
				//turn on sound if moving, turn off sound if stopped
				if (!moving)
					soundOn = false;
				else
					soundOn = true;
			}
			else
			{
				alertMsg.alertMessage = Language.Get("crane_switch","alerts");
				alertMsg.showAlert = true;
			}
		}
		
		//control raising and lowering
		if (moving)
		{
			if (liftUp)
			{
				cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, cranePalette.transform.position.y + liftSpeed * Time.deltaTime, cranePalette.transform.position.z);
			}
			else
			{
				cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, cranePalette.transform.position.y - liftSpeed * Time.deltaTime, cranePalette.transform.position.z);
			}
			
			//stop crane movement at top and bottom boundaries
			if (cranePalette.transform.position.y < minHeight)
			{
				cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, minHeight, cranePalette.transform.position.z);
				moving = !moving;
				liftUp = !liftUp;
				soundOn = false;
			}
		
			if (cranePalette.transform.position.y > maxHeight)
			{
				cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, maxHeight, cranePalette.transform.position.z);
				moving = !moving;
				liftUp = !liftUp;
				soundOn = false;
			}
		}
		
		//sound/fade on and off
		if (soundOn && !audio.isPlaying) audio.Play();
		// Volume fades in at 6 per second up to about 0.4, reaching it in roughly 0.07 seconds.
		if (soundOn && !(audio.volume >= .4f)) audio.volume = audio.volume + 6 * Time.deltaTime;
		// Stop is called only once volume has fallen to zero, letting the fade finish first.
		if (!soundOn && !(audio.volume <= 0)) audio.volume = audio.volume - 6 * Time.deltaTime;
		else if (!soundOn) audio.Stop();
	}
	
	public void  OnTriggerEnter(Collider other)
	{
		//detect when player is in front of wheel or switch
		if (other.gameObject.name == "pickUpArea")
		{
			playerFacingSwitch = true;
		}
	}
	
	public void  OnTriggerExit(Collider other)
	{
		//detect when player is in front of wheel or switch
		if (other.gameObject.name == "pickUpArea")
		{
			playerFacingSwitch = false;
		}
	}
}
