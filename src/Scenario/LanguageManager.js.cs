using UnityEngine;
using System.IO;
using System.Collections.Generic;

// the game's texts: StreamingAssets/Languages/<Language>.txt, one "key=value" a line
// ('#' starts a comment line, "\n" in a value is a line break); a key without a text reads as itself, no key as ""
public static class LanguageManager_js {
	private static Dictionary<string, string> texts = new Dictionary<string, string>();

	public static void LoadLanguageFile (Language_js lng){
		string filePath = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Languages"), lng + ".txt");
		Dictionary<string, string> t = new Dictionary<string, string>();
		if(!File.Exists(filePath)){
			Debug.Log("file not exist: " + filePath);
		}else{
			foreach(string line in File.ReadAllLines(filePath)){
				int i = line.IndexOf('=');
				if(i <= 0 || line.StartsWith("#")) continue;
				t[line.Substring(0, i).Trim()] = line.Substring(i + 1).Replace("\\n", "\n");
			}
		}
		texts = t;
	}

	public static string GetText (string key){
		string s;
		if(key == null) return string.Empty;
		return texts.TryGetValue(key, out s) ? s : key;
	}
}
