/*
 * When an object named "Player" first enters this trigger, waits 1.1 seconds, hides the assigned
 * puzzle panel, then shows it over six seconds. The hasStarted flag limits this to one run.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class cutsceneShowAncientPuzzelButtons : MonoBehaviour
{
	public ringPowerPuzzle ringPowerPuzzlePanel ;
	
	private Boolean hasStarted ;
	
	public void  Start (){
		
	}

	public void  Update (){
		
	}
	
	public void  OnTriggerEnter ( Collider other  ){		
		if (other.gameObject.name == "Player" && !hasStarted){
			hasStarted = true;			
			StartCoroutine( BeginSequence() );
		}
	}
	
	public IEnumerator BeginSequence(){
		
		yield return new WaitForSeconds(1.1f);
		
		ringPowerPuzzlePanel.HidePanel();
		ringPowerPuzzlePanel.ShowPanelOverDuration(6f);
	}
}
