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
}
