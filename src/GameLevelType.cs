/// <summary>
/// Kind of a level, held in each GameLevel's levelType field.
/// </summary>
public enum GameLevelType {
	Deful,
	Diamond
}
