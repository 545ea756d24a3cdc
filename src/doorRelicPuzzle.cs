using System;
using UnityEngine;

/// <summary>
/// The door puzzle by the relic. monolithPowerUp sets enableDoor once a glow rock powers the
/// monolith.
/// </summary>
[Serializable]
public class doorRelicPuzzle : MonoBehaviour
{
    public bool enableDoor;
}
