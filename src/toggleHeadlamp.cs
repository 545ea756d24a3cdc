/*
 * Sets this object's light intensity each frame from a target value. The Headlamp button toggles
 * the target between 0 and 0.85 while the PDA and pause menu are closed and the player isn't
 * frozen. Otherwise inventory.enableHeadlamp and disableHeadlamp can force it.
 */
using UnityEngine;

public class toggleHeadlamp : MonoBehaviour
{
	GameObject player;
	bool playerFrozen;
	
	[HideInInspector]
	float targetLightIntensity = 0;

	void Start()
	{
		player = GameObject.Find("Player");
	}

	void Update()
	{
		if (LPInputManager.GetButtonDown("Headlamp") && !showHidePDA.pdaIsOpen && inventory.headlampAllowed && !pauseMenu.IsShowingMenu())
		{
			playerFrozen = (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen;
			
			if (!playerFrozen)
			{
				if (targetLightIntensity > 0)
				{
					targetLightIntensity = 0;
				}
				else
				{
					targetLightIntensity = 0.85f;
				}
				
				inventory.enableHeadlamp = false;
				inventory.disableHeadlamp = false;
			}
		}
		else if (inventory.enableHeadlamp)
		{
			targetLightIntensity = 0.85f;
		}
		else if (inventory.disableHeadlamp)
		{
			targetLightIntensity = 0;
		}

		light.intensity = targetLightIntensity;
		
		// A false headlampAllowed keeps the light dark but leaves the target, so the light comes
		// back once it is allowed again.
		if( ! inventory.headlampAllowed )
			light.intensity = 0;
	}
	
	public void turnOff()
	{
		targetLightIntensity = 0;
		light.intensity = 0;
	}
}
