/*
 * A panel with a back button. Start fills in localized text for children whose text starts with
 * "UI.", and Update scales the back button to the screen height. Going back passes Close to
 * fade.instance.In, and Close hides the panel's first child and calls
 * MapController.instance._MenuOpen.
 */
using UnityEngine;

[System.Serializable]
public class Survey : MonoBehaviour {

	public static Survey instance;

	Transform back;

	public void Awake () {
		instance = this;
		back = transform.FindChild ("back");
		((clickable)back.GetComponent(typeof(clickable))).OnClick = delegate { GoToMainMenu(); };
	}

	public void Start (){
		// The count is taken once, and each pass looks the children up again, including inactive
		// ones.
		for (int i = 0, c = GetComponentsInChildren(typeof(tk2dTextMesh), true).Length; i < c; i++) {
			if (iUI.instance.Language == Language_js.Japanese)
				((tk2dTextMesh)GetComponentsInChildren (typeof(tk2dTextMesh), true) [i]).font = iUI.instance.jpfont;
			// Text beginning with "UI." is a key, replaced by its translation and committed.
			if (((tk2dTextMesh)GetComponentsInChildren (typeof(tk2dTextMesh), true) [i]).text.IndexOf ("UI.") == 0) {
				((tk2dTextMesh)GetComponentsInChildren (typeof(tk2dTextMesh), true) [i]).text = LanguageManager_js.GetText (((tk2dTextMesh)GetComponentsInChildren (typeof(tk2dTextMesh), true) [i]).text);
				((tk2dTextMesh)GetComponentsInChildren (typeof(tk2dTextMesh), true) [i]).Commit();
			}
		}
	}

	public void Update () {
		// The scale is Screen.height / 768, so a height of 1536 gives 2.
		float f = 1 / ((float)768 / Screen.height);
		back.localScale = new Vector3 (f, f, 1f);
	}

	public void OnEnable () {
	}

	public void OnDisable () {
	}

	public void GoToMainMenu (){
		StartCoroutine (
			fade.instance.In(
				Close
			)
		);
	}

	public void Open (){
		// Only the first child is shown or hidden; this component stays active.
		transform.GetChild (0).active = true;
	}

	public void Close (){
		transform.GetChild (0).active = false;
		MapController.instance._MenuOpen();
	}
}
