/// <summary>
/// fade.Run steps through these in order: from closed to opening, opened and closing, then back to
/// closed.
/// </summary>
[System.Serializable]
public enum WindowState
{
	closed = 0,
	opening,
	opened,
	closing
}
