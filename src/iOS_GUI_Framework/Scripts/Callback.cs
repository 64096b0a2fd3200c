/// <summary>
/// A void callback with no arguments; fade.In accepts one and runs it while the screen is fully
/// dark.
/// </summary>
public delegate void Callback();
