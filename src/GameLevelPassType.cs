/// <summary>
/// How a level is won; each GameLevel's passType holds one.
/// </summary>
public enum GameLevelPassType {
	Score,
	PopItem,
	PopItemTotal,
	ScoreAndStepRunOut,
	Letter
}
