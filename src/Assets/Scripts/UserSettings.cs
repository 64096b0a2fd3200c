/*
 * Holds the saved progress blobs as a singleton and coordinates new games, saving and loading.
 * Save packs the map and capital object trees, plus the CE trees in CE mode, into byte fields,
 * then writes this object's own tree to the active user's file. Load reads that file back, and
 * AfterLoad then unpacks each non-empty blob into its object tree. A missing file starts a new
 * game. A failed load shows a notice, starts a new game and saves over the file.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Diagnostics;

[Serializable]
public class UserSettings : MonoBehaviour {
	
	[NonSerialized]
	public static UserSettings instance;
	
	public Byte[] MapProgress = null;
	public Byte[] CapitalProgress = null;
	public Byte[] CEProgress = null;
	public Byte[] CEMapProgress = null;
	
	public virtual void Awake () { instance = this; }
	/// <summary>
	/// Every run starts by clearing all PlayerPrefs.
	/// </summary>
	public virtual void Start () { PlayerPrefs.DeleteAll(); }
	
	public virtual string slash{
		get{ return LevelSerializer.slash; }
	}
	
	public virtual void NewGame(){
		Time.timeScale = 1*EditorController.instance.TimeScale;
		LevelController.instance.Mode = (int) LevelController.Modes.play;
		MapController.instance._Start();
		if(GameModes.instance.CE) CEMapController.instance._Start();
		Achievements.instance.Reset();
		if(GameModes.instance.CE) CEController.instance.Reset();
		Capital.instance.Reset();
		Tutorial.instance.Reset();
	}
	
	public virtual void Load(){
		// Nothing is loaded while no user is active.
		if(Players.instance.ActiveUser == null) return;
		
		iUI.instance.camWindow.active = true;
		
		// The folder is the application-data folder, then the company name, then the product name,
		// joined with LevelSerializer.slash.
		string savedGamesPath =
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
				+ slash
				+ LevelSerializer.companyName+
			slash
				+ LevelSerializer.productName+
			slash;
		
		savedGamesPath.Replace("/",@"\");
		
		if (System.IO.File.Exists(savedGamesPath + Players.instance.ActiveUser.filename)){
			// AfterLoad runs as the completion callback once the file's tree has been restored.
			if(!LevelSerializer.LoadObjectTreeFromFile(Players.instance.ActiveUser.filename, delegate { AfterLoad(); })){
				// The notice waits as a coroutine until a menu is open, while the new game starts
				// at once.
				StartCoroutine(ShowNotification());
				//notify corrupt save data
				NewGame();
				// Saving the new game right away replaces the unreadable file.
				Save();
			}
		}else{
			NewGame();
		}
	}
	
	/// <summary>
	/// Checks once per frame until the menu is open, then shows the corrupt-save message.
	/// </summary>
	public virtual IEnumerator ShowNotification(){
		while(!MenuController.instance.MenuOpen) yield return null;
		iUI.instance.ShowNotification("UI.CorruptSaveData");
	}
	
	public virtual void Save(){
		// The blobs must be filled before the file write below, because that write serializes this
		// component, including these fields.
		MapProgress = LevelSerializer.SaveObjectTree(MapController.instance.gameObject);
		CapitalProgress = LevelSerializer.SaveObjectTree(Capital.instance.gameObject);
		// Outside CE mode the CE blobs keep whatever values they already held.
		if(GameModes.instance.CE){
			CEMapProgress = LevelSerializer.SaveObjectTree(CEMapController.instance.gameObject);
			CEProgress = LevelSerializer.SaveObjectTree(CEController.instance.gameObject);
		}
		LevelSerializer.SaveObjectTreeToFile(Players.instance.ActiveUser.filename, gameObject);
	}
	
	public virtual void AfterLoad(){
		Time.timeScale = 1*EditorController.instance.TimeScale;
		// Null or empty blobs are skipped, for example the CE blobs of a game saved outside CE
		// mode.
		if(CapitalProgress != null && CapitalProgress.Length != 0)
			LevelSerializer.LoadObjectTree(CapitalProgress, delegate { OnDeserializedCapital(); });
		if(MapProgress != null && MapProgress.Length != 0)
			LevelSerializer.LoadObjectTree(MapProgress, delegate { OnDeserializedMap(); });
		
		if(GameModes.instance.CE){
			if(CEMapProgress != null && CEMapProgress.Length != 0)
				LevelSerializer.LoadObjectTree(CEMapProgress, delegate { OnDeserializedCEMap(); });
			if(CEProgress != null && CEProgress.Length != 0)
				LevelSerializer.LoadObjectTree(CEProgress, delegate { OnDeserializedCE(); });
		}
		
		iUI.instance.Enable();
		
		LevelController.instance.ResetMode();
	}
	
	public virtual void OnDeserializedMap(){
		iUI.instance.Enable();
	}
	public virtual void OnDeserializedCapital(){
	}
	public virtual void OnDeserializedCE(){
		// Only passes the restore on to the CE controller while CE mode is on.
		if(GameModes.instance.CE) CEController.instance.OnDeserialized();
	}
	public virtual void OnDeserializedCEMap(){
		
	}
	
	/// <summary>
	/// Does nothing in the editor. Otherwise it clears PlayerPrefs and kills the process, and in
	/// survey mode it first opens the address written on the first line of survey.txt.
	/// </summary>
	public virtual void OnApplicationQuit () {
		if(Application.isEditor) return;
		
		if(!GameModes.instance.Survey){
			PlayerPrefs.DeleteAll();
			Process.GetCurrentProcess().Kill();
		}else{
			StreamReader r = new StreamReader(Application.streamingAssetsPath+"/survey.txt");
			string line = r.ReadLine();
			r.Close();
			Application.OpenURL(line);
			
			if(!Application.isEditor){
				PlayerPrefs.DeleteAll();
				Process.GetCurrentProcess().Kill();
			}
		}
	}
}
