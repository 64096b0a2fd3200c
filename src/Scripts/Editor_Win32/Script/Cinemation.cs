/// <summary>
/// Serializable record pairing a name with an untyped cinema array, a view flag and a time length
/// that defaults to 60.
/// </summary>
[System.Serializable]
public class Cinemation 
{
	public string name;
	public int timeLength;
	public UnityScript.Lang.Array cinema;
	public bool view;

    public Cinemation()
    {
        timeLength = 60;
    }
}
