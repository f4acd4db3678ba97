/// <summary>
/// Five event kinds; ReplacedItems is zero, the default of a new field.
/// </summary>
public enum ItemSpecialEventType {
	ReplacedItems,
	AroundSpawnNewItem,
	SelfSwitchItem,
	DoGameOver,
	AddStep
}
