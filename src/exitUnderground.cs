/*
 * Moves the Player to the surface when it enters this trigger. The leaveUnderground coroutine
 * fades, teleports the player to newPlayerLocation, and swaps fog, ambient light, skybox and sun
 * intensities to daytime values. It also reconfigures GlobalFog on MC.Camera. The player stays
 * frozen while the screen comes back, is then released facing forward, and the component removes
 * itself.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class exitUnderground : MonoBehaviour
{
    public Material daytimeSky;

    public Light priSun;

    public Light secSun;

    private GameObject player;

    private GameObject camera1;

    public Transform newPlayerLocation;

    public virtual void Start()
    {
        player = GameObject.Find("/Player");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
            StartCoroutine(leaveUnderground());
    }

    public virtual IEnumerator leaveUnderground()
    {
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
        // Waiting the full 1 s given to the black fade keeps the teleport and the lighting swap
        // behind it.
        yield return new WaitForSeconds(1);
        player.transform.position = newPlayerLocation.position;
        player.transform.rotation = newPlayerLocation.rotation;
        LPFogRenderSettings.SharedInstance().fogDensity = 0.004f;
        // The same colour is given to GlobalFog below, so both fog systems match.
        LPFogRenderSettings.SharedInstance().fogColor = new Color(0.85882353f, 0.8078431f, 0.52156866f);
        RenderSettings.ambientLight = new Color(0.11372549f, 0.11764706f, 0);
        RenderSettings.skybox = daytimeSky;
        priSun.light.intensity = 0.65f;
        secSun.light.intensity = 0.2f;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled = true;
        (camera1.GetComponent("GlobalFog") as GlobalFog).startDistance = 0;
        (camera1.GetComponent("GlobalFog") as GlobalFog).globalDensity = 0.25f;
        (camera1.GetComponent("GlobalFog") as GlobalFog).heightScale = 80;
        (camera1.GetComponent("GlobalFog") as GlobalFog).height = 175;
        (camera1.GetComponent("GlobalFog") as GlobalFog).globalFogColor = new Color(0.85882353f, 0.8078431f, 0.52156866f);
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
        player.animation.Play("Standing");
        GameObject.Find("BootDust").particleEmitter.emit = false;
        yield return new WaitForSeconds(2);
        // Any leftover FadeInOut object is removed before the fade back is started.
        if (GameObject.Find("/FadeInOut"))
            UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2, 0);
        yield return new WaitForSeconds(2);
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
        // Only this component is removed, which ends further trigger handling. The GameObject and
        // its collider stay.
        UnityEngine.Object.Destroy(this);
    }

    public virtual void Main()
    {
    }
}
