/// <summary>
/// Two causes of an item's death: player-driven or self-driven.
/// </summary>
public enum ItemDeathType {
	PlayerToDeath,
	SelfToDeath
}
