/*
 * Keeps the AudioSources on this GameObject in step with game pause. When Time.timeScale is 0 it
 * pauses sources that are playing, and when time runs again it plays sources that are not playing.
 * Once a cutscene script has been registered and later destroyed, the component removes itself.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LPCutsceneAudioPauser : MonoBehaviour
{
    MonoBehaviour cutsceneScript;
    bool cutsceneScriptHasBeenSet;

    AudioSource[] allAudioSources;


    public virtual void Start()
    {
        // Only the sources on this same GameObject are managed, and the list is read once at
        // start.
        allAudioSources = GetComponents<AudioSource>();
    }

    public virtual void SetCutsceneScriptToObserve(MonoBehaviour cutsceneScriptIn)
    {
        cutsceneScriptHasBeenSet = true;
        cutsceneScript = cutsceneScriptIn;
    }

    public virtual void Update()
    {
        if ((cutsceneScriptHasBeenSet && (cutsceneScript == null))) {
            Destroy(this);
        } else {
            if ((!(RuntimeServices.EqualityOperator(allAudioSources, null)))) {
                foreach (AudioSource tempAudioSource in allAudioSources) 
                {
                    if (tempAudioSource != null) 
                    {
                        if (tempAudioSource.clip != null) 
                        {
                            // Only sources partway through their clip are touched. With a 10 s
                            // clip, a time of 5 is handled, while 0.05 or 9.6 are left alone, so a
                            // source at its start or near its end is not restarted.
                            if (!(tempAudioSource.time <= 0.1f) && !(tempAudioSource.time >= tempAudioSource.clip.length - .5f)) 
                            {
                                if (Time.timeScale == 0 && tempAudioSource.isPlaying) 
                                {
                                    tempAudioSource.Pause();
                                } else {
                                    if (!(Time.timeScale <= 0) && !tempAudioSource.isPlaying) 
                                    {
                                        tempAudioSource.Play();
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
