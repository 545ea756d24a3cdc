using System;
using UnityEngine;

/// <summary>
/// Marks a menu label or padding whose tween mainMenu switches on when it shows the chapters.
/// Only its enabled flag is used.
/// </summary>
[Serializable]
public class TweenToggle : MonoBehaviour
{
}
