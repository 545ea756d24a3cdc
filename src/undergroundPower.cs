/*
 * Powers up an underground area. OnTriggerEnter and OnTriggerExit track whether an object named
 * pickUpArea overlaps the switch. Pressing Interact while it does runs activateObjects once: light
 * on, switch destroyed, loudspeaker after 1 s, door audio and lifting after 3 more s. Update
 * raises the door until it reaches its height, then removes this component.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class undergroundPower : MonoBehaviour
{
    private GameObject player;

    public GameObject light1;

    public GameObject doorswitch;

    public GameObject door;

    public GameObject loudspeaker;

    public AudioClip lightSwitchSound;

    private bool raiseDoor;

    private bool event1Enabled;

    private bool playerFacingSwitch;

    public undergroundPower()
    {
        event1Enabled = true;
    }

    public virtual void Start()
    {
        player = GameObject.Find("/Player");
    }

    public virtual void Update()
    {
        if (playerFacingSwitch && LPInputManager.GetButtonDown("Interact") && event1Enabled)
        {
            StartCoroutine(this.activateObjects());
            // The flag is cleared in the same frame, so further presses cannot restart the
            // sequence.
            event1Enabled = false;
        }
        if (raiseDoor)
        {
            // The door rises 0.2 units per second; from y 313.0 it reaches 313.75 in 3.75 s.
            if (!(door.transform.position.y >= 313.75f))
            {
                {
                    float newY = door.transform.position.y + 0.2f * Time.deltaTime;
                    var doorPosition = door.transform.position;
                    doorPosition.y = newY;
                    door.transform.position = doorPosition;
                }
            }
            else
            {
                door.audio.Stop();
                // Destroying the component ends Update, and the door stays at its final height.
                UnityEngine.Object.Destroy(this);
            }
        }
    }

    public virtual IEnumerator activateObjects()
    {
        light1.light.intensity = 1.5f;
        AudioSource.PlayClipAtPoint(lightSwitchSound, transform.position);
        UnityEngine.Object.Destroy(doorswitch);
        yield return new WaitForSeconds(1);
        loudspeaker.audio.Play();
        yield return new WaitForSeconds(3);
        door.audio.Play();
        raiseDoor = true;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "pickUpArea")
            playerFacingSwitch = true;
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "pickUpArea")
            playerFacingSwitch = false;
    }

    public virtual void Main()
    {
    }
}
