using UnityEngine;

// The scene object "MoviePlayerController" that shows a movie over the game; the game stands while it plays.
[System.Serializable]
public class MoviePlayerController : MonoBehaviour
{
	public MovieTexture movie;

	public virtual bool IsPlaying
	{
		get { return (bool)movie && movie.isPlaying; }
	}
}
