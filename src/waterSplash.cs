/*
 * Removes its own GameObject two seconds after it starts.
 */
using System;
using UnityEngine;

[Serializable]
public class waterSplash : MonoBehaviour
{
    public virtual void Start()
    {
        Destroy(gameObject, 2);
    }
}
