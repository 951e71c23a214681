using SmartFoxClientAPI;

/// <summary>
/// The one client shared by the scene's scripts; NetworkController creates it.
/// </summary>
public class SmartFox {
	
	public static SmartFoxClient Connection;
	
	public static bool IsInitialized(){
		return Connection != null;
	}
}
