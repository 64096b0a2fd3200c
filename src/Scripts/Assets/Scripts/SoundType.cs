/// <summary>
/// Three kinds of sound (music, effects and voice), serializable for Unity.
/// </summary>
[System.Serializable]
public enum SoundType
{
	Music,
	SFX,
	Voice
}
