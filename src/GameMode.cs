/// <summary>
/// Play modes; ShowBoard prints the current GameManger.gameMode above the board.
/// </summary>
public enum GameMode {
	PopCompose,
	Match_3,
	Line
}
