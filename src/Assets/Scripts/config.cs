/*
 * Static global settings: cheat flags, the volSnd, volMuz and volVoi volumes (each starting at
 * 75), cursor, fullscreen and intro switches, and enums for platform and graphics pack.
 */
using UnityEngine;
using System;

public static class config {
	
	[NonSerialized]
	public static Boolean cheater = false;
	
	[NonSerialized]
	public static Boolean cheatmode = false;
	
	[NonSerialized]
	public static int volSnd = 75;
	[NonSerialized]
	public static int volMuz = 75;
	[NonSerialized]
	public static int volVoi = 75;
	
	[NonSerialized]
	public static Boolean CustomCursor = true;
	
	[NonSerialized]
	public static Boolean FullScreen = true;
	
	[NonSerialized]
	public static Boolean showIntro = true;
	
	[Serializable]
	public enum platformType {
		WindowsEditor,
		Windows,
		Mac,
		iPad,
		iPhone,
		Android,
	}
	
	[Serializable]
	public enum graficPackType {
		lowRes,
		hiRes,
	}
}
