// Stand-in for the Android native plugin's Google Play achievement record: id, name, kind, state and steps.
public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public enum GPAchievementType
{
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}

public class GPAchievement
{
	public string id;
	public string name;
	public string description;
	public GPAchievementType type;
	public GPAchievementState state;
	public int currentSteps;
	public int totalSteps;

	public GPAchievement(string id, string name, string description, GPAchievementType type, GPAchievementState state, int currentSteps, int totalSteps)
	{
		this.id = id;
		this.name = name;
		this.description = description;
		this.type = type;
		this.state = state;
		this.currentSteps = currentSteps;
		this.totalSteps = totalSteps;
	}
}
