/*
 * Plays this object's audio once when an object named Player enters its trigger, and sets
 * showHidePDA.disablePDA to true.
 */
using System;
using UnityEngine;

[System.Serializable]
public class closingDialogue : MonoBehaviour
{
    public float event1Timeout;

    private float event1Time;

    private bool event1Active;

    private bool event1Enabled;

    public closingDialogue()
    {
        event1Timeout = 30;
        event1Enabled = true;
    }

    public virtual void Start()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
            startEvent1();
    }

    public virtual void startEvent1()
    {
        event1Enabled = false;
        event1Time = Time.time;
        event1Active = true;
        audio.Play();
        showHidePDA.disablePDA = true;
        // Destroying the collider is what stops the sequence from repeating, since OnTriggerEnter
        // checks no flag.
        UnityEngine.Object.Destroy(collider);
    }

    public virtual void Main()
    {
    }
}
