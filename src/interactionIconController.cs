using UnityEngine;

[System.Serializable]
public class interactionIconController : MonoBehaviour
{
	public Texture xboxIconTexture; // Assign xbox image in editor for world IA icons
	
	private float timeParticleShown = 0;
	private int maxTimeAlive = 10;
	private bool shouldBeShowingIcon = false;
	
	public void  Start()
	{
		// If in xbox game console, swap out tooltip icon texture
		if ( LPCoreServices.IsTargetXboxOne() )
		{
			if ( xboxIconTexture != null
				&& particleSystem != null )
			{
				// The material is copied first so the texture swap does not change other icons
				// sharing it.
				particleSystem.renderer.material = (Material) Instantiate(particleSystem.renderer.material);
				particleSystem.renderer.material.mainTexture = xboxIconTexture;
			}
			else
			{
				Debug.LogWarning( "Couldn't swap out icon texture, either texture is null or particleSystem is null", this );
			}
		}
	}
	
	// Enabled particle system
	public void  ShowIcon()
	{
		shouldBeShowingIcon = true;
		particleSystem.Play();
		timeParticleShown = 0;
	}
	
	// Not destroying and recreating, just turning off emitters so that
	// they can be toggled when out of view, self shuts off particle system after set amount of time (annoying)
	public void  HideIcon()
	{
		shouldBeShowingIcon = false;
		particleSystem.Stop();
		timeParticleShown = 0;
	}
	
	public void  StopAndClearIcon()
	{
		shouldBeShowingIcon = false;
		particleSystem.Stop();
		particleSystem.Clear();
		timeParticleShown = 0;
	}
	
	/// <summary>
	/// After maxTimeAlive seconds of showing, the icon hides itself; if something else restarts the
	/// particles while hidden, they are stopped and cleared.
	/// </summary>
	public void  Update()
	{
		if ( shouldBeShowingIcon && particleSystem.isPlaying )
		{
			timeParticleShown += Time.deltaTime;
			// Compares against an int, so with 10 the icon hides on the first frame past 10
			// seconds.
			if ( timeParticleShown > maxTimeAlive )
				HideIcon();
		}
		else if ( !shouldBeShowingIcon && particleSystem.isPlaying )
			StopAndClearIcon();
	}
}
