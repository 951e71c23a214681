/// <summary>
/// Switches shared by every script of the scene: the interface, the chat and web features, the
/// level code, the robot link and the avatar's walking or swimming state.
/// </summary>
public class StaticSwitches {
	
	public static bool display = true;
	public static bool chatOnOff;
	public static bool webOnOff;
	public static string levelCode = string.Empty;
	public static bool LinkedToRobot;
	public static bool walking;
	public static bool swimming;
}
