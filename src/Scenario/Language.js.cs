/// <summary>
/// Names the game's languages; each value's name picks its text file in Languages.
/// </summary>
[System.Serializable]
public enum Language_js
{
	English,
	Russian,
	Japanese
}
