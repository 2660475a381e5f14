/// <summary>
/// Shared static flags, all starting false, that any code can read or set directly.
/// </summary>
public class GlobalData {

	/// <summary>
	/// Nothing here stops several flags from being true at once.
	/// </summary>
	public static bool isInGamePlay = false;
	public static bool isInGameOver = false;
	public static bool isInPause = false;
	public static bool isInTutorial = false;
	public static bool isInRevive = false;
	public static bool isInRevivalScene = false;
	public static bool isToFallBallInSlashMode = false;
	public static bool isToFallBallInOneChanceMode = false;
}
