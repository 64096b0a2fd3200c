/// <summary>
/// Three states; a fresh field defaults to undefined, the zero value.
/// </summary>
[System.Serializable]
public enum AttachingState
{
	undefined,
	TryToAttach,
	TryToDeattach
}
