/*
 * Saves progress when the Player enters this trigger. DoCheckPoint unparents the player, then
 * saves unless TemporarilyLockCheckPointSaving has locked saving. The save writes the chapter,
 * logs, achievement variables and the player and Aelita positions through LPDataSaveController.
 * DoCheckPoint then moves the optional adjustEnvironment marker to the player and disables this
 * collider one frame later. The unlock time is static, so one lock suppresses saving at every
 * checkpoint until it expires.
 */
using UnityEngine;
using System.Collections;

public class checkPoint : MonoBehaviour
{
	/// <summary>
	/// Shared by all checkpoints; it starts at 0, so saving is allowed until a lock is first set.
	/// </summary>
	[System.NonSerialized] static float _checkPointUnlockTime;
	GameObject player;
	GameObject aelita;
	public int isChapterNumber;
	public Transform adjustEnvironment;

	void Start()
	{
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			DoCheckPoint();
		}
	}

	public static void TemporarilyLockCheckPointSaving()
	{
		const float lockDuration = 20.0f;
		// Example: a lock at Time.time 100 gives an unlock time of 120, so checkpoints entered
		// before 120 skip PerformSave but still disable themselves.
		_checkPointUnlockTime = Time.time + lockDuration;
	}

	public void DoCheckPoint()
	{
		Debug.Log ("Entered checkpoint " + gameObject.name, gameObject);

		// Runs before the save and before AdjustEnvironmentAndDisable, and also fills the player
		// field that the coroutine reads.
		CheckForPlayerParentBug();

		if (Time.time >= _checkPointUnlockTime)
		{
			PerformSave();
		}
		else
		{
	       	Debug.Log ("Checkpoint saves locked, will not save");
		}

		StartCoroutine(AdjustEnvironmentAndDisable());
		LPSceneWillStartScript.EnteredCheckpoint(this);

		logTracker.SendGameProgressUpdate();
	}
	
	public void CheckForPlayerParentBug()
	{
		if(player == null)
			player = characterDamage.PlayerSharedGameObject();
		
		if(player.transform.parent != null)
		{
			Debug.LogWarning("Detected parented Player, unparenting");
			player.transform.parent = null;
		}
	}
	
	public void PerformSave()
	{
		// Notify the user that they're saving
		savingMsg.showSaving = true;

		//get important object locations
		player = characterDamage.PlayerSharedGameObject();

		if(GameObject.Find("/Aelita"))
		{
			aelita = GameObject.Find("/Aelita");
		}

		// A value of zero or below keeps the tracked chapter, so a checkpoint with no chapter
		// number re-saves the current one.
		if (isChapterNumber > 0) {   
			logTracker.curChap = isChapterNumber;
		}

		LPDataSaveController.SaveGameplayData(logTracker.curChap, "lpSave.txt?tag=curChap");

		logTracker.MarkChapterAsUnlocked(logTracker.curChap);
		logTracker.SaveUnlockedChapters();

		logTracker.SaveAllCollectedLogs(false);

		logTracker.SaveAchievementVars(false);

		//save player and aelita spawn position
		LPDataSaveController.SaveGameplayData(player.transform.position, "lpSave.txt?tag=playerPosition");

		if (aelita != null) {
			LPDataSaveController.SaveGameplayData(aelita.transform.position, "lpSave.txt?tag=aelitaPosition");
		} else {
			// When no /Aelita object exists, the zero vector overwrites any earlier stored Aelita
			// position.
			LPDataSaveController.SaveGameplayData(Vector3.zero, "lpSave.txt?tag=aelitaPosition");
		}

		if( adjustEnvironment )
		{
			LPDataSaveController.SaveGameplayData(adjustEnvironment.gameObject.name, "lpSave.txt?tag=adjustEnvironment");
			LPDataSaveController.SaveGameplayData(true, "lpSave.txt?tag=doAdjustEnv");
		}
		else
		{
			// Only need to delete if the player is *not* overwriting the adjustEnvironment,
			// since the Continue option performs a fade, whereas Respawn doesn't.
			if( LPDataSaveController.ShouldSaveOnlyToMemory() )
			{
				LPDataSaveController.SaveGameplayData(string.Empty, "lpSave.txt?tag=adjustEnvironment");
			}
			
			LPDataSaveController.SaveGameplayData(false, "lpSave.txt?tag=doAdjustEnv");
		}

		// Runs once, after every tagged value above has been written.
		LPDataSaveController.CommitSave();
	}
	
	public IEnumerator AdjustEnvironmentAndDisable()
	{
		if( adjustEnvironment )
		{
			adjustEnvironment.transform.position = player.transform.position;
		}

		// Waits one frame before turning the trigger off, so later entries do not run the
		// checkpoint again.
		yield return null;

		gameObject.collider.enabled = false;
	}
}
