/*
 * Takes over the master camera rig while the player is inside this trigger. On entry it disables
 * MasterCamera and MCScroll, and Update aims the rig at the player while raising it up to 8 units
 * above its entry height. On exit it snaps the rig back to the player and levels its pitch and
 * roll. It then re-enables both components and seeds their rotation and distance. Start finds the
 * rig objects by fixed scene paths.
 */
using UnityEngine;

[System.Serializable]
public class wanderingCamera : MonoBehaviour {
	
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject player;
	private GameObject robotArm;
	private Vector3 startHeight;
	
	private float slewSpeed = 1f;
	
	private bool event1Active;
	
	public virtual void Start ()  {
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		player = GameObject.Find("/Player");
		robotArm = GameObject.Find("/Player/robotArm");
	}
	
	public virtual void Update ()  {
		if (event1Active) {
			mcCamera.transform.LookAt (player.transform.position);
			// The rig rises at 2.5 units per second, so the 8-unit climb takes about 3.2 seconds
			// and can pass the limit slightly on its last frame.
			if (mcCamera.transform.position.y < startHeight.y + 8) {
				float newHeight = mcCamera.transform.position.y + 2.5f * Time.deltaTime;
				Vector3 newPosition = mcCamera.transform.position;
				newPosition.y = newHeight;
				mcCamera.transform.position = newPosition;
			}
		}
	}
	
	public virtual void startEvent1 ()  {
		event1Active = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// The full position is stored, but only its y is read in Update.
		startHeight = mcCamera.transform.position;
	}
	
	public virtual void endEvent1 ()  {
		mcCamera.transform.position = player.transform.position;
		// Keeps only the yaw, so the rig leaves the event level.
		mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		mcCamera.GetComponent<MasterCamera>().hRotation = 0;
		// vRotation is taken from the rotation point's pitch, so MasterCamera resumes from the
		// current angle.
		mcCamera.GetComponent<MasterCamera>().vRotation = rotationObject.transform.eulerAngles.x;
		mcCamera.GetComponent<MasterCamera>().preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		event1Active = false;
	}
	
	public virtual void OnTriggerEnter (Collider other)  {
		if (other.gameObject.name == "Player") {
			startEvent1();
		}
	}
	
	public virtual void OnTriggerExit (Collider other)  {
		if (other.gameObject.name == "Player") {
			endEvent1();
		}
	}
	
	public virtual void Main ()  {
	}
	
}
