/*
 * Reads optional display settings at startup from Localization/config.xml in streaming assets. A
 * path containing "://" is fetched through WWW; any other path is read from disk if the file
 * exists. Only the logoDelta node is used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class Localization : MonoBehaviour {
	[NonSerialized]
	public static Localization instance;
	public Vector2 logoDelta;
	
	 public virtual void Awake () {
		instance = this;
		StartCoroutine(LoadXml());
	}
	 
	 public virtual void Start () {
		
	}
	
	public virtual string slash {
		get {
			return "/";
		}
	}

	public IEnumerator LoadXml () {
		XmlDocument xml = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities.
		xml.XmlResolver = null;
        string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "Localization"+slash+"config.xml");
		if(filePath.Contains("://")) {
			WWW www = new WWW(filePath);
			yield return www;
			xml.LoadXml(www.text);
		}
			if (filePath.Contains("://") || System.IO.File.Exists(filePath)) {
	            try {
	                if (!filePath.Contains("://")) xml.Load(filePath);
					XmlNode _globalNode = xml.SelectSingleNode("config");
					XmlNode logo = _globalNode.SelectSingleNode("logoDelta");
					if (logo!=null) {
						string lx = logo.Attributes.GetNamedItem("x").Value;
						string ly = logo.Attributes.GetNamedItem("y").Value;
						logoDelta.x = UnityBuiltins.parseInt(lx);
						// Y is stored negated, so y="12" gives -12.
						logoDelta.y = -UnityBuiltins.parseInt(ly);
					}
	            }
	            catch(System.Xml.XmlException e) {
	                // Malformed XML is only logged, and logoDelta keeps its earlier values.
	                Debug.Log(e);
	            }
			} else Debug.Log("Нет файла конфигурации с дополнительными параметрами");
	}
}
