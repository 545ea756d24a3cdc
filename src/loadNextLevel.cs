/*
 * Ends the level after the player enters this trigger. A coroutine waits fadeDelay seconds, starts
 * a three-second fade to black, waits out the fade, disables player control, waits timeBeforeLoad
 * more seconds and then loads levelToLoad.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class loadNextLevel : MonoBehaviour
{
	private GameObject player;

	private GameObject masterC;

	private GameObject pauseMenu;

	public float timeBeforeLoad;

	public string levelToLoad;

	public int fadeDelay;

	public loadNextLevel()
	{
		this.timeBeforeLoad = 11f;
	}

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
		this.masterC = GameObject.Find("/triggers/masterController");
		this.pauseMenu = GameObject.Find("/triggers/pauseMenu");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			StartCoroutine(this.startEvent1());
		}
	}

	public virtual IEnumerator startEvent1()
	{
        yield return new WaitForSeconds((float)this.fadeDelay);
        FadeInOrOut.FadeAndLoadLevel(false, new Color(0f, 0f, 0f), 3f, 0f);
        yield return new WaitForSeconds(3f);
        this.player.GetComponent<LPThirdPersonController>().enabled = false;
        yield return new WaitForSeconds(this.timeBeforeLoad);
        // SceneWillUnload is signalled before LoadLevel, while this scene is still loaded. With
        // the default 11 seconds and no fadeDelay, the load happens 14 seconds after entry.
        LPSceneWillStartScript.SceneWillUnload();
        Application.LoadLevel(this.levelToLoad);
	}

	public virtual void Main()
	{
	}
}
