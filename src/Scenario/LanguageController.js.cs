/*
 * Loads the language file for currentLanguage, English by default, once the component starts.
 */
using UnityEngine;

[System.Serializable]
public class LanguageController_js : MonoBehaviour {
	
	public Language_js currentLanguage = Language_js.English;
	
	public virtual void Start () {
		LanguageManager_js.LoadLanguageFile(currentLanguage);
	}
	
	public LanguageController_js () {
	}
	
}
