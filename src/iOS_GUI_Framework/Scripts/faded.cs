/// <summary>
/// A second void, no-argument callback type; fade.In also accepts it and runs it while the screen
/// is dark.
/// </summary>
public delegate void faded();
