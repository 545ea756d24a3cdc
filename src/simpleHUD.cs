/*
 * Shows a HUD message near the bottom of the screen while showHUD is set, plays an alert at the
 * camera once per new message unless silentHUD is set, and hides it after msgTime seconds. Other
 * code drives it through the static fields. silentHUD and msgTime return to their defaults on
 * every repaint, so they must be set together with the message.
 */
using System;
using UnityEngine;

[Serializable]
public class simpleHUD : MonoBehaviour
{
    public static float msgTime     = 20F;

    public        GUISkin hudSkin;
    public static bool    showHUD   = false;
    public static string  hudMessage;
    public static bool    silentHUD = false;
    private       float   msgTimer  = 0;
    private       string  shownMessage;
    private       GameObject camera1;
    public        AudioClip alertSound;

    public virtual void Start()
    {
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
    }

    public virtual void OnGUI()
    {
        GUI.skin = hudSkin;
        if (showHUD)
        {
            // A changed message restarts the timer, and a timer of zero marks the first repaint of
            // a message.
            if (hudMessage != shownMessage)
            {
                msgTimer = 0;
                shownMessage = hudMessage;
            }
            // Sound and timing run only on Repaint, because OnGUI is called several times per
            // frame.
            bool repaint = Event.current.type == EventType.Repaint;
            if (repaint && msgTimer == 0 && alertSound && silentHUD == false)
            {
                AudioSource.PlayClipAtPoint( alertSound, camera1.transform.position, 0.4f );
            }

            GUI.Label(new Rect(Screen.width*0.1f,Screen.height*0.8f,Screen.width*0.9f,Screen.height*0.95f),hudMessage);

            if (repaint)
            {
                if (msgTimer > msgTime)
                {
                    showHUD=false;
                    msgTimer=0;
                } else 
                {
                    msgTimer = msgTimer + Time.deltaTime;
                }
                silentHUD = false;
                msgTime = 20F;
            }
        }
    }
}
