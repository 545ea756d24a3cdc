/*
 * Removes itself from its GameObject as soon as it wakes. Start also removes it when no object
 * named SunPrimaryDay exists, and the render callbacks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class fixWaterShadows : MonoBehaviour {
	
	private GameObject	priSun;
	
	public virtual void Awake() {
		Destroy(this);
	}
	
	public virtual void Start (){
		if (GameObject.Find("SunPrimaryDay"))	priSun	=	GameObject.Find("SunPrimaryDay");
		else Destroy(this);
	}
	
	public virtual void Update (){
	}

	public virtual void OnPreRender() {
	}

	public virtual void OnPostRender() {
	}
	
	public virtual void Main (){}
}
