/*
 * Puts subtitles on screen: other code sets the static subTitle and showSubtitle, then the next
 * Update copies the text into the label, shows it, plays its tween and starts the hide timer.
 */
using System;
using UnityEngine;

[Serializable]
public class subtitlesMsg : MonoBehaviour
{
    public static bool   showSubtitle = false;
    public static string subTitle;
    public        float  waitLength = 5.0F;
    private       float  lastUpdate = 0.0f;
    public        GameObject subtitleLabel;
    public        GameObject tween;

    /// <summary>
    /// Shows each requested subtitle and clears the request; the label hides waitLength seconds
    /// after the last one.
    /// </summary>
    public virtual void Update()
    {
        if (showSubtitle)
        {
            (subtitleLabel.GetComponent("UILabel") as UILabel).text = subTitle;
            LPUnityUtilities.SetGameObjectActive(subtitleLabel, true);
            tween.GetComponent<UIButtonTween>().Play(true);
            showSubtitle = false;
            // Each new subtitle restarts the countdown: with waitLength 5, a subtitle shown at
            // time 10 hides on the first frame after 15.
            lastUpdate   = Time.time;
        }
        else if (subtitleLabel.activeSelf && Time.time > lastUpdate + waitLength)
        {
            LPUnityUtilities.SetGameObjectActive(subtitleLabel, false);
        }
    }
}
