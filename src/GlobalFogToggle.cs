/*
 * Sets the camera's GlobalFog when the object named Player enters this trigger. With FadeIn it
 * copies the four fog values from this component; otherwise it sets the density to zero. The
 * trigger only raises a flag, and the next Update applies the change once and clears the flag.
 */
using System;
using UnityEngine;

[Serializable]
public class GlobalFogToggle : MonoBehaviour
{
    public bool FadeIn = true;
    private bool doFade = false;
    GameObject player;
    GameObject camera1;
    public float startDistance;
    public float globalDensity = 1.0f;
    public float heightScale = 80;
    public float height = 325;

    public virtual void Start()
    {
        player = GameObject.Find("/Player");
        // Full path to the camera that carries the GlobalFog component. If any object on this path
        // is renamed, camera1 is null.
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
    }

    public virtual void Update()
    {
        if (doFade) {
            if (FadeIn) {
                camera1.GetComponent<GlobalFog>().startDistance = startDistance;
                camera1.GetComponent<GlobalFog>().globalDensity = globalDensity;
                camera1.GetComponent<GlobalFog>().heightScale = heightScale;
                camera1.GetComponent<GlobalFog>().height = height;
            } else {
                camera1.GetComponent<GlobalFog>().globalDensity = 0;
            }
            doFade = false;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player") {
            doFade = true;
        }
    }
}
