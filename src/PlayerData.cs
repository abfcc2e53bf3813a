/// <summary>
/// Holds the mission level as static state shared by the whole program.
/// </summary>
public class PlayerData {

	public static int missionLevel;
}
