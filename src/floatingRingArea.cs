/*
 * Runs a one-time ring event. Trigger entries by objects tagged floatingRing are counted, and each
 * one pulses a green light. When eight are inside at once, blastWall plays a timed sequence that
 * launches every object tagged blastGroup1. Update handles the per-frame work: the green pulse,
 * starting the sequence, and, six seconds after it starts, easing the camera effects and glow
 * lights back down. The event1Active and event1Enabled flags keep the sequence from starting a
 * second time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class floatingRingArea : MonoBehaviour
{

    private GameObject camera1;
    private GameObject greenLight;
    private GameObject glowLight1;
    private GameObject glowLight2;
    private GameObject ringBurst;
    private GameObject ringPower;

    /// <summary>
    /// Count of floatingRing objects inside the trigger right now; each entry adds one and each
    /// exit subtracts one.
    /// </summary>
    private int ringTotal = 0;
    private bool fadeIn = false;
    private bool fadeOut = false;
    /// <summary>
    /// Seconds after the blast starts before Update begins easing the effects back down.
    /// </summary>
    private float event1Timeout = 6.0f;
    private float event1Time;
    private bool event1Active = false;
    private bool event1Enabled = true;

    /// <summary>
    /// Stays true while any effect is still above its resting value. A frame that lowers nothing
    /// leaves it false, so the next frame snaps everything to rest.
    /// </summary>
    private bool sunShaftsActive = true;

    /// <summary>
    /// create variables for child components
    /// </summary>
    public void Start ()
    {
        camera1 = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        greenLight = GameObject.Find ("/floatingRing/greenLight");
        glowLight1 = GameObject.Find ("/floatingRing/GlowLight1");
        glowLight2 = GameObject.Find ("/floatingRing/GlowLight2");
        ringBurst = GameObject.Find ("/floatingRing/ringBurstParticles");
        ringPower = GameObject.Find ("/floatingRing/ringPowerParticles");
    }

    /// <summary>
    /// floatingRing event timing
    /// </summary>
    public void Update ()
    {
        // event1Active blocks a restart while the sequence runs, and event1Enabled, cleared at the
        // end, blocks any later run.
        if ((ringTotal == 8) && !event1Active && (event1Enabled == true))
        {
            event1Active = true;
            event1Time = Time.time;
            StartCoroutine (blastWall ());
        }
        // The pulse climbs at 2 per second to 2.0, then fadeOut brings it back to 0 at the same
        // rate, so one pulse lasts about two seconds.
        if ((fadeIn == true) && (greenLight.light.intensity < 2.0f))
        {
            greenLight.light.intensity += Time.deltaTime * 2.0f;
        } else if ((fadeIn == true) && (greenLight.light.intensity >= 2.0f))
        {
            fadeIn = false;
            fadeOut = true;
        }
        if ((fadeOut == true) && (greenLight.light.intensity > 0))
        {
            greenLight.light.intensity -= Time.deltaTime * 2.0f;
        } else if ((fadeOut == true) && (greenLight.light.intensity <= 0))
        {
            fadeOut = false;
        }
        // Each value drops by one unit per second until it reaches its floor: 0 for the sun shafts
        // and both glow lights, 1.5 for bloom. Starting from the 5.0 bloom that blastWall sets,
        // bloom needs about 3.5 seconds.
        if ((event1Active == true) && (Time.time > event1Time + event1Timeout))
        {
            glowLight2.GetComponent<flickerLight> ().enabled = false;

            if (sunShaftsActive == true)
            {
                sunShaftsActive = false;
                if (camera1.GetComponent<SunShafts> ().sunShaftIntensity > 0)
                {
                    camera1.GetComponent<SunShafts> ().sunShaftIntensity -= Time.deltaTime;
                    sunShaftsActive = true;
                }
                if (camera1.GetComponent<BloomAndLensFlares> ().bloomIntensity > 1.5f)
                {
                    camera1.GetComponent<BloomAndLensFlares> ().bloomIntensity -= Time.deltaTime;
                    sunShaftsActive = true;
                }
                if (glowLight1.GetComponent<Light> ().intensity > 0)
                {
                    glowLight1.GetComponent<Light> ().intensity -= Time.deltaTime;
                    sunShaftsActive = true;
                }
                if (glowLight2.GetComponent<Light> ().intensity > 0)
                {
                    glowLight2.GetComponent<Light> ().intensity -= Time.deltaTime;
                    sunShaftsActive = true;
                }
            } else
            {
                // Sets all four values exactly to their floors, since the last per-frame step can
                // pass below them, then closes the event.
                camera1.GetComponent<SunShafts> ().sunShaftIntensity = 0;
                camera1.GetComponent<BloomAndLensFlares> ().bloomIntensity = 1.5f;
                glowLight1.GetComponent<Light> ().intensity = 0;
                glowLight2.GetComponent<Light> ().intensity = 0;
                event1Active = false;
                event1Enabled = false;
            }
        }
    }

    public void OnTriggerEnter (Collider other)
    {
        if (other.gameObject.tag == "floatingRing")
        {
            ringTotal += 1;
            other.gameObject.audio.Play ();
            fadeIn = true;
            // Removing the Rigidbody takes the entered object out of physics, so it stays where it
            // entered.
            Destroy (other.gameObject.rigidbody);
        }
    }

    public void OnTriggerExit (Collider other)
    {
        if (other.gameObject.tag == "floatingRing")
        {
            // Leaving lowers the count, so the eight must all be inside at the same moment to
            // start the event.
            ringTotal -= 1;
        }
    }

    /// <summary>
    /// BLAST WALL
    /// </summary>
    public IEnumerator blastWall ()
    {
        audio.Play ();
        camera1.GetComponent<SunShafts> ().enabled = true;
        camera1.GetComponent<BloomAndLensFlares> ().bloomIntensity = 5.0f;
        glowLight1.GetComponent<Light> ().intensity = 0.3f;
        glowLight2.GetComponent<flickerLight> ().lightActive = true;
        // The build-up lasts 4.25 seconds, and the feedback call gets the same length as the wait
        // that follows.
        var buildUpDuration = 4.25f;
        LPForceFeedbackManager.BeginForceFeedback (LPForceFeedbackType.LPFORCEFEEDBACK_MOTOR_RIGHT_HIGH_FREQUENCY, 0, 0.5f, buildUpDuration);
        yield return new WaitForSeconds (buildUpDuration);
        FadeInOrOut.FadeAndLoadLevel (true, new Color (1, 1, 1, 0.8f), 0.35f, 0);
        LPForceFeedbackManager.BeginForceFeedback (LPForceFeedbackType.LPFORCEFEEDBACK_MOTOR_RIGHT_HIGH_FREQUENCY, 1, 0, 1.0f);
        greenLight.light.intensity = 2.0f;
        // Each tagged object gets a new Rigidbody with mass 5, a push along negative z and a spin.
        // The launches are 0.1 s apart, so ten objects take about one second.
        GameObject[] blastObjects = GameObject.FindGameObjectsWithTag ("blastGroup1");
        for (int i = 0; i < blastObjects.Length; i++)
        {
            blastObjects [i].AddComponent (typeof(Rigidbody));
            blastObjects [i].rigidbody.mass = 5;
            blastObjects [i].rigidbody.AddForce (0, 0, -4500);
            blastObjects [i].rigidbody.AddTorque (1000, 500, -1000);
            yield return new WaitForSeconds (0.1f);
        }
        ringBurst.particleEmitter.emit = true;
        ringPower.particleEmitter.emit = true;
        // After five more seconds the added Rigidbodies are removed, leaving the pieces where they
        // are, and this component removes itself.
        yield return new WaitForSeconds (5.0f);
        for (int i = 0; i < blastObjects.Length; i++)
            Destroy (blastObjects [i].GetComponent<Rigidbody> ());
        Destroy (this);
    }
    
}
