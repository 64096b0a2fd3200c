/// <summary>
/// Five page values, Menu through Guide, numbered 0 to 4 in order.
/// </summary>
[System.Serializable]
public enum Pages
{
	Menu,
	Morph,
	Collectables,
	Encyclopedy,
	Guide
}
