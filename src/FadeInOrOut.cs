/*
 * Drives a full-screen colour overlay that fades in or out. The first call creates one shared
 * GameObject with this component and a GUITexture, and that object is kept across scene loads;
 * later calls only swap its one-pixel texture. Every static method acts on that shared instance.
 * PrimeToBlack and FadeAndLoadLevel set the colour, ResetToClear hides it, and a fade runs as a
 * coroutine that changes the GUITexture alpha each frame. Starting a fade or a reset first stops
 * any fade already running on the instance, so the latest call wins. ResetToClear needs the
 * instance to exist already.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

[Serializable]
public class FadeInOrOut : MonoBehaviour
{
    /// <summary>
    /// Shared instance that the static methods act on. It stays null until CreateAndSetFaderToColor
    /// first runs.
    /// </summary>
    [NonSerialized]
    static FadeInOrOut faderScript = null;

    /// <summary>
    /// When true, each public call and each fade frame writes to the Unity log.
    /// </summary>
    [NonSerialized]
    static bool loggingEnabled = false;

    static void CreateAndSetFaderToColor(Color color)
    {
        // The overlay colour comes entirely from this single pixel.
        Texture2D colorTexture = new Texture2D(1, 1);
        colorTexture.SetPixel(0, 0, color);
        colorTexture.Apply();
        if ((faderScript == null)) {
            GameObject scriptHolder = new GameObject("Fade Screen");
            // GUITexture positions are viewport coordinates, so an x and y of 0.5 centre it. The
            // large z orders it in front of GUI elements with a lower z.
            scriptHolder.transform.position = new Vector3(0.5f, 0.5f, 1000);
            faderScript = (FadeInOrOut)scriptHolder.AddComponent(typeof(FadeInOrOut));
            scriptHolder.AddComponent(typeof(GUITexture));
            scriptHolder.guiTexture.texture = colorTexture;
            // Both the holder and its texture survive scene loads, so the overlay can stay up
            // across a level change.
            Object.DontDestroyOnLoad(scriptHolder);
            Object.DontDestroyOnLoad(colorTexture);
        } else {
            // The previous texture is destroyed before it is replaced, so repeated calls do not
            // pile up textures.
            Object.Destroy(faderScript.gameObject.guiTexture.texture);
            faderScript.gameObject.guiTexture.texture = colorTexture;
        }
    }

    public static void ResetToClear()
    {
        if (loggingEnabled) {
            Debug.Log("FadeInOrOut.ResetToClear()");
        }
        // The fade coroutine is stopped first so it cannot raise the alpha again after it has been
        // cleared.
        faderScript.StopAllCoroutines();
        Color fadeTemp = faderScript.guiTexture.color;
        fadeTemp.a = 0f;
        faderScript.guiTexture.color = fadeTemp;
        // Clears the alpha a second time on the next frame, overriding any alpha written later in
        // this frame.
        faderScript.StartCoroutine(faderScript._CheckReset());
    }

    System.Collections.IEnumerator _CheckReset()
    {
        yield return null;
        Color fadeTemp = faderScript.guiTexture.color;
        fadeTemp.a = 0f;
        faderScript.guiTexture.color = fadeTemp;
    }

    public static void PrimeToBlack()
    {
        if (loggingEnabled) {
            Debug.Log("FadeInOrOut.PrimeToBlack()");
        }
        // Makes the overlay black and fully opaque at once, without a coroutine.
        CreateAndSetFaderToColor(Color.black);
        Color fadeTemp = faderScript.guiTexture.color;
        fadeTemp.a = 1f;
        faderScript.guiTexture.color = fadeTemp;

    }
    public static void FadeAndLoadLevel(bool fadeIn, Color color, float fadeLength, float fadeDelay)
    {
        // Full-strength fade: the target alpha defaults to 1.
        FadeAndLoadLevel(fadeIn, color, fadeLength, fadeDelay, 1.0f);
    }

    /// <summary>
    /// Sets the overlay colour, then starts the fade. With fadeIn true the alpha falls from
    /// fadeAlpha to 0 and the scene shows through; with false it rises from 0 to fadeAlpha.
    /// fadeDelay is the number of seconds before the alpha starts to change.
    /// </summary>
    public static void FadeAndLoadLevel(bool fadeIn, Color color, float fadeLength, float fadeDelay, float fadeAlpha)
    {
        if (loggingEnabled) {
            Debug.Log("FadeInOrOut.FadeAndLoadLevel()");
        }
        CreateAndSetFaderToColor(color);
        faderScript.DoFade(fadeIn, fadeLength, fadeDelay, true, fadeAlpha, color);
    }

    void DoFade(bool fadeIn, float fadeLength, float fadeDelay, bool destroyTexture, float fadeAlpha, Color color)
    {
        // Only one fade runs at a time, so a new call cancels the fade in progress.
        StopAllCoroutines();
        StartCoroutine(_DoFade(fadeIn, fadeLength, fadeDelay, destroyTexture, fadeAlpha, color));
    }

    IEnumerator _DoFade(bool fadeIn, float fadeLength, float fadeDelay, bool destroyTexture, float fadeAlpha, Color color)
    {
        float time;

        if (!fadeIn) { // Fade to black
            time = 0f;
            Color fadeTemp = guiTexture.color;
            fadeTemp.a = 0f;
            guiTexture.color = fadeTemp;

            yield return new WaitForSeconds(fadeDelay);
            while (time < fadeLength) {
                time += Time.deltaTime;
                // Alpha rises by fadeAlpha/fadeLength per second. With fadeAlpha 1, fadeLength 2
                // and 0.02 s frames, each frame adds 0.01 and the loop lasts about 100 frames.
                float newAlpha = guiTexture.color.a + (fadeAlpha / fadeLength * Time.deltaTime);
                Color fadeTempTwo = guiTexture.color;
                fadeTempTwo.a = newAlpha;
                guiTexture.color = fadeTempTwo;
                if (loggingEnabled) {
                    Debug.Log("fadeOut: Set alpha to: " + guiTexture.color.a + " color: " + color + ", time: " + Time.time + " frameCount: " + Time.frameCount+ ", fadeIn: " + fadeIn + " length: " + fadeLength + " delay: " + fadeDelay + "fadeAlpha: " + fadeAlpha);
                }
                yield return null;
            }

            // The per-frame steps rarely add up exactly, so the alpha is snapped to fadeAlpha.
            // With a fadeLength of 0 the loop never runs, and this jump is the whole fade.
            Color fadeTempThree = guiTexture.color;
            fadeTempThree.a = fadeAlpha;
            guiTexture.color = fadeTempThree;

            yield return null;
        }

        if (fadeIn) {
            time = 0f;
            Color fadeTemp = guiTexture.color;
            fadeTemp.a = fadeAlpha;
            guiTexture.color = fadeTemp;

            yield return new WaitForSeconds(fadeDelay);
            while (time < fadeLength) {
                time += Time.deltaTime;
                // Mirror of the fade-out step: the alpha falls by fadeAlpha/fadeLength per second,
                // starting from fadeAlpha.
                float newAlpha = guiTexture.color.a - (fadeAlpha / fadeLength * Time.deltaTime);
                Color fadeTempTwo = guiTexture.color;
                fadeTempTwo.a = newAlpha;
                guiTexture.color = fadeTempTwo;
                if (loggingEnabled) {
                    Debug.Log("fadeOut: Set alpha to: " + guiTexture.color.a + " color: " + color + ", time: " + Time.time + " frameCount: " + Time.frameCount + ", fadeIn: " + fadeIn + " length: " + fadeLength + " delay: " + fadeDelay + "fadeAlpha: " + fadeAlpha);
                }
                yield return null;
            }

            // Snaps the overlay to fully clear, whatever the per-frame steps added up to.
            Color fadeTempThree = guiTexture.color;
            fadeTempThree.a = 0.0f;
            guiTexture.color = fadeTempThree;

            yield return null;
        }
    }
}
