using UnityEngine;

public class LPUnityUtilities
{
	public LPUnityUtilities ()
	{
	}
	
	/// <summary>
	/// Turns the object on and, if a parent keeps it inactive in the hierarchy, turns on every
	/// ancestor as well.
	/// </summary>
	public static void SetGameObjectActive (GameObject gameObj, bool active)
	{
		// I cannot get a straightforward way to do this without introducing complexity, especially when now I really just want this for debugging.
		gameObj.SetActive (active);
		
		if (active && !gameObj.activeInHierarchy) {
			Debug.Log ("Need to do an SetToActiveUpHierarchy for gameObject " + gameObj.name);	
			SetToActiveUpHierarchy (gameObj);
		}
	}

	public static void SetGameObjectActiveRecursively (GameObject gameObj, bool active)
	{
		SetActiveRecursively (gameObj, active);
	}
	
	public static bool GameObjectIsActive (GameObject gameObj)
	{
		return gameObj.activeInHierarchy;
	}
	
	public static void SetToActiveUpHierarchy (GameObject gameObj)
	{
		gameObj.SetActive (true);
		Transform parent = gameObj.transform.parent;
		int count = 0;
		// Walks at most 100 ancestors to stop an unexpectedly deep chain.
		while (parent != null && count < 100) {
			parent.gameObject.SetActive (true);
			parent = parent.parent;
			count++;
		}
		if (count >= 99) {
			Debug.LogWarning ("Something went very wrong in SetToActiveUpHierarchy, never encountered a null parent");
		}
	}
	
	// WHY THIS FUNCTION IS IMPORTANT
	// "GameObject.SetActive" only sets active specific GameObject, not any children. Default behavior just felt illogical. Why call SetActive after all if it doesn't set recursively?
	
	public static void SetActiveRecursively (GameObject rootObject, bool active)
	{
		rootObject.SetActive (active);

		foreach (Transform childTransform in rootObject.transform) {
			LPUnityUtilities.SetActiveRecursively (childTransform.gameObject, active);
		}
	}
	
	public static bool ShowWarningsForUnlocalizedButtons ()
	{
		return false;
	}
	
	/// <summary>
	/// Falls back to defaultString when the lookup returns null or the text "empty".
	/// </summary>
	public static string LocalizedString (string defaultString, string stringKey, string sheetKey)
	{
		string translatedString = Language.Get (stringKey, sheetKey);
		if (translatedString == null || translatedString.Equals ("empty")) {
			if (ShowWarningsForUnlocalizedButtons ()) {
				Debug.LogWarning ("Unlocalized string for " + defaultString);
			}
			return defaultString;
		} else {
			return translatedString;
		}
	}
	
	
}
