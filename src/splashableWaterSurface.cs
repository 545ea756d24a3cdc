/*
 * Spawns splash effects and plays a splash sound when the player or a Pushable-tagged object
 * enters this water trigger. The player is recognised by the GameObject name Player, and more
 * splashes follow while it keeps moving fast inside. soundPlaying is shared by the trigger
 * handlers, the MakeSplash coroutine and Update. The coroutine starts the sound, the speed check
 * or leaving the trigger clears the flag, and Update then fades the volume out.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class splashableWaterSurface : MonoBehaviour
{
    GameObject player;
#pragma warning disable 649
    public Transform footSplash;
    public Transform bigSplash;
#pragma warning restore 649
    Transform splashInstance;
    Component[] footSplashParticles;
    float splashInterval;
    Vector3 splashLocation;
    GameObject splashSound;
    bool soundPlaying;

    public virtual void Start()
    {
        player = GameObject.Find("/Player");
        splashSound = GameObject.Find("/Player/splashSound");
    }

    Component controllerScript;
    float charSpeed;
    float vertSpeed;

    public virtual void Update()
    {
        if (soundPlaying) {
            charSpeed = player.GetComponent<LPThirdPersonController>().moveSpeed;
            vertSpeed = player.GetComponent<LPThirdPersonController>().verticalSpeed;
            // The sound stops being held once the player moves slower than 3 and is not falling
            // faster than 1.
            if (charSpeed < 3 && vertSpeed > -1) {
                soundPlaying = false;
            }
        }
        if (!soundPlaying && !(splashSound.audio.volume <= 0)) {
            // Fades by 1 volume unit per second, so the starting volume of 0.7 is silent after
            // about 0.7 s.
            splashSound.audio.volume = splashSound.audio.volume - Time.deltaTime;
        }

    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "Player") {
            charSpeed = player.GetComponent<LPThirdPersonController>().moveSpeed;
            // splashInterval limits repeat splashes to one every 0.15 s while the player moves
            // faster than 3. A splash at t = 10 blocks the next one until after 10.15.
            if (charSpeed > 3 && Time.time > splashInterval) {
                StartCoroutine(MakeSplash("player"));
            }
        }
    }

    Transform targetObj;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player") {
            StartCoroutine(MakeSplash("player"));
        }
        if (other.gameObject.tag == "Pushable") {
            // The coroutine reads this field across frames, so a second pushable entering in the
            // meantime moves the remaining splashes to it.
            targetObj = other.transform;
            StartCoroutine(MakeSplash("pushableObject"));
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player") {
            soundPlaying = false;
        }
    }

    public virtual IEnumerator MakeSplash(object splashSource)
    {
        if ((RuntimeServices.EqualityOperator(splashSource, "player"))) {
            if (footSplash) {
                // The horizontal position comes from the player and the height from the water
                // surface, so the splash sits on the water.
                splashLocation = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
                splashInstance = (Transform)Instantiate(footSplash, splashLocation, player.transform.rotation);
                footSplashParticles = splashInstance.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
            }
            if (!soundPlaying) {
                splashSound.audio.Play();
                // Volume is set after Play, so a sound that is still fading out restarts at 0.7.
                splashSound.audio.volume = 0.7f;
                soundPlaying = true;
            }
            foreach (Component component in footSplashParticles) {
                component.gameObject.particleEmitter.emit = true;
            }
            splashInterval = Time.time + 0.15f;

        }
        if ((RuntimeServices.EqualityOperator(splashSource, "pushableObject"))) {
            if (bigSplash) {
                // Three splashes, one per frame, each shifted by the same random 1 to 2 units on
                // both x and z. footSplashParticles keeps only the last instance's emitters, so
                // the loop below turns on emission for that one instance.
                for (int i = 0; i < 3; i++) {
                    var randomPosition = UnityEngine.Random.Range(1f, 2f);
                    splashLocation = new Vector3(targetObj.position.x + randomPosition, transform.position.y, targetObj.position.z + randomPosition);
                    splashInstance = (Transform)Instantiate(bigSplash, splashLocation, targetObj.rotation);
                    footSplashParticles = splashInstance.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
                    yield return null;
                }
            }

            if (!soundPlaying) 
            {
                splashSound.audio.Play();
                splashSound.audio.volume = 0.7f;
                soundPlaying = true;
            }
            foreach (Component component in footSplashParticles) 
            {
                component.gameObject.particleEmitter.emit = true;
            }
            yield return new WaitForSeconds(1);
        }
    }
}
