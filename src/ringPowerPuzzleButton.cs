/*
 * A puzzle button under a ring controller. When robotArmTarget enters while the button is up and
 * the parent ring is enabled and not yet activated, it hands buttonValue to the parent, sets the
 * parent's buttonPressed and sinks the btnMesh child. Parent types are tried in order:
 * halfRingPowerPuzzle, halfRingDiabolPowerPuzzle, then ringPowerPuzzle. ResetButton restores the
 * recorded depth so the button can be pressed again.
 */
using UnityEngine;

[System.Serializable]
public class ringPowerPuzzleButton : MonoBehaviour
{
	public int buttonValue;
	private bool buttonDown;
	private float origPositionZ;
	
	public void  Start()
	{
		// Recorded once at start, so ResetButton returns the mesh to its rest depth.
		origPositionZ = this.transform.Find("btnMesh").localPosition.z;
	}

	public void  Update()
	{
	
	}
	
	public void  OnTriggerEnter(Collider other)
	{
		// A half ring parent (plain or Diabol) takes priority; otherwise the parent must carry
		// ringPowerPuzzle or the cast below is null.
		if (((this.transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle) != null))
		{
			if (((((this.transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).ringActivated == false) && other.gameObject.name == "robotArmTarget") && buttonDown == false) && (this.transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).ringEnabled == true)
			{
				(this.transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).buttonValue = buttonValue;
				(this.transform.parent.GetComponent("halfRingPowerPuzzle") as halfRingPowerPuzzle).buttonPressed = true;
				DepressButton();
			}
		}
		else if (this.transform.parent.GetComponent("halfRingDiabolPowerPuzzle") is halfRingDiabolPowerPuzzle diabolPuzzle)
		{
			if (diabolPuzzle.ringActivated == false && other.gameObject.name == "robotArmTarget" && buttonDown == false && diabolPuzzle.ringEnabled == true)
			{
				// Same hand-off as the plain half ring, through the pattern-matched reference.
				diabolPuzzle.buttonValue = buttonValue;
				diabolPuzzle.buttonPressed = true;
				DepressButton();
			}
		}
		else if ((((this.transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).ringActivated == false) && other.gameObject.name == "robotArmTarget") && buttonDown == false)
		{
			if ((this.transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).ringEnabled == true)
			{
				(this.transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).buttonValue = buttonValue;
				(this.transform.parent.GetComponent("ringPowerPuzzle") as ringPowerPuzzle).buttonPressed = true;
				DepressButton();
			}
		}
	}
	
	public virtual void  DepressButton()
	{
		// Sinks the mesh 0.1 local units along -z. buttonDown then blocks further presses until
		// ResetButton.
		this.transform.Find("btnMesh").localPosition = new Vector3(this.transform.Find("btnMesh").localPosition.x, this.transform.Find("btnMesh").localPosition.y, this.transform.Find("btnMesh").localPosition.z - .1f);
		buttonDown = true;
	}
	
	public virtual void  ResetButton()
	{
		this.transform.Find("btnMesh").localPosition = new Vector3(this.transform.Find("btnMesh").localPosition.x, this.transform.Find("btnMesh").localPosition.y, origPositionZ);
		buttonDown = false;
	}
}
