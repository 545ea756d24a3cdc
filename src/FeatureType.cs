/*
 * Serializable set of terrain feature kinds: mountains, hills and plateaus.
 */
using UnityEngine;

[System.Serializable]
public enum FeatureType
{
    Mountains,
    Hills,
    Plateaus,
}
