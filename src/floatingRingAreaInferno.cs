/*
 * Runs the second floating ring's blast event and also manages the ring's stone pieces. Start
 * switches off every ParticleEmitter under the parent and records the transform and starting
 * position of each Rigidbody piece. Three seconds later those Rigidbodies are removed.
 * ActivateRingPieces later sets powerUpRing for three seconds, and during that time Update pulls
 * each stone back toward its recorded position. It then gives the stones gravity-free Rigidbodies
 * locked in height and rotation. The blast follows the same pattern as floatingRingArea: a count
 * of eight starts blastWall, and Update eases the camera and glow effects down six seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class floatingRingAreaInferno : MonoBehaviour
{

    private GameObject camera1;
    private GameObject greenLight;
    private GameObject glowLight1;
    private GameObject glowLight2;
    private GameObject ringBurst;
    private GameObject ringPower;

    private int ringTotal = 0;
    private bool fadeIn = false;
    private bool fadeOut = false;
    private float event1Timeout = 6.0f;
    private float event1Time;
    private bool event1Active = false;
    private bool event1Enabled = true;

    /// <summary>
    /// Stays true while any effect is still above its resting value. A frame that lowers nothing
    /// leaves it false, so the next frame snaps everything to rest.
    /// </summary>
    private bool sunShaftsActive = true;
    private Component[] tileParticles;
    private Component[] ringPieces;
    /// <summary>
    /// ringStones and ringLocations are both filled from ringPieces in the same order, so index i
    /// in one matches index i in the other.
    /// </summary>
    private Array ringStones = new Array();
    private Array ringLocations = new Array();

    [HideInInspector]
    public bool powerUpRing = false;

    /// <summary>
    /// create variables for child components
    /// </summary>
    public void Start ()
    {
        camera1 = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        greenLight = GameObject.Find ("/floatingRing2/greenLight");
        glowLight1 = GameObject.Find ("/floatingRing2/GlowLight1");
        glowLight2 = GameObject.Find ("/floatingRing2/GlowLight2");
        ringBurst = GameObject.Find ("/floatingRing2/ringBurstParticles");
        ringPower = GameObject.Find ("/floatingRing2/ringPowerParticles");
        // Every particle emitter under the parent starts switched off.
        tileParticles = transform.parent.gameObject.GetComponentsInChildren (typeof(ParticleEmitter));
        foreach (Component tileParticle in tileParticles)
            tileParticle.gameObject.particleEmitter.emit = false;
        ringPieces = transform.parent.gameObject.GetComponentsInChildren (typeof(Rigidbody));
        foreach (Component ringPiece in ringPieces)
            ringStones.Push (ringPiece.gameObject.transform);
        // StartCoroutine runs DeactivateRingPieces up to its first yield immediately, so
        // ringLocations is complete before Start returns and before any Update reads it.
        StartCoroutine (DeactivateRingPieces ());
    }

    public IEnumerator DeactivateRingPieces ()
    {
        int i = 0;
        foreach (Component ringPiece in ringPieces)
        {
            ringLocations.Push (ringPiece.gameObject.transform.position);
            i++;
        }
        // The recorded positions are taken before this wait, so they are the Start positions.
        // After three seconds the pieces lose their Rigidbodies and stay wherever physics left
        // them.
        yield return new WaitForSeconds (3);
        foreach (Component ringPiece in ringPieces)
            Destroy (ringPiece.gameObject.rigidbody);
    }

    public IEnumerator ActivateRingPieces ()
    {
        // Timeline: one second of waiting, then three seconds with powerUpRing set so Update pulls
        // the stones home, then physics is restored.
        yield return new WaitForSeconds (1);
        powerUpRing = true;
        yield return new WaitForSeconds (3);
        powerUpRing = false;
        foreach (Transform child in ringStones)
        {
            // The new Rigidbodies have no gravity and drag 1 to damp motion. Y position and
            // rotation are frozen, so the stones can only slide horizontally.
            child.gameObject.AddComponent (typeof(Rigidbody));
            child.gameObject.rigidbody.useGravity = false;
            child.gameObject.rigidbody.drag = 1;
            child.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        }
    }

    /// <summary>
    /// floatingRing event timing
    /// </summary>
    public void Update ()
    {
        if (powerUpRing)
        {
            var i = 0;
            foreach (Transform stone in ringStones)
            {
                // Each frame moves a stone by a Time.deltaTime fraction of the remaining gap. At
                // 50 frames per second that is 2 percent per frame, so over the three seconds
                // about 95 percent of the gap closes.
                var startLocation = (Vector3)(ringLocations [i]);
                stone.position = Vector3.Lerp (stone.gameObject.transform.position, startLocation, Time.deltaTime);
                i++;
            }
        }
        // event1Active blocks a restart while the sequence runs, and event1Enabled, cleared at the
        // end, blocks any later run.
        if ((ringTotal == 8) && !event1Active && (event1Enabled == true))
        {
            event1Active = true;
            event1Time = Time.time;
            StartCoroutine (blastWall ());
        }
        // The pulse climbs at 2 per second to 2.0, then fadeOut brings it back to 0 at the same
        // rate, about two seconds per pulse.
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
        // and both glow lights, 1.5 for bloom. From the 5.0 bloom set in blastWall, that takes
        // about 3.5 seconds.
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
        }
    }

    public void OnTriggerExit (Collider other)
    {
        if (other.gameObject.tag == "floatingRing")
        {
            // Leaving the trigger lowers the count by one.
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
        // Build-up of 4.25 seconds before the blast itself.
        yield return new WaitForSeconds (4.25f);
        FadeInOrOut.FadeAndLoadLevel (true, new Color (1, 1, 1, 0.8f), 0.35f, 0);
        greenLight.light.intensity = 2.0f;
        // Each tagged object gets a new Rigidbody with mass 5, a push along negative z and a spin,
        // with 0.1 s between launches.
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
