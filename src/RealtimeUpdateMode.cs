/*
 * Serializable set of four update modes, listed from very conservative to realtime full.
 */
using UnityEngine;

[System.Serializable]
public enum RealtimeUpdateMode  { VeryConservative, Conservative, RealtimeMinimal, RealtimeFull  }   
