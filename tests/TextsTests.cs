using Xunit;

// The game's texts: the language file that LanguageManager_js reads from StreamingAssets.
public class TextsTests
{
	[Fact]
	public void LoadsTheChosenLanguageAndFallsBackToTheKey()
	{
		LanguageManager_js.LoadLanguageFile(Language_js.English);
		Assert.Equal("Play", LanguageManager_js.GetText("UI.Play"));
		LanguageManager_js.LoadLanguageFile(Language_js.Russian);
		Assert.NotEqual("Play", LanguageManager_js.GetText("UI.Play"));
		Assert.Equal("UI.NoSuchKey", LanguageManager_js.GetText("UI.NoSuchKey"));
	}
}
