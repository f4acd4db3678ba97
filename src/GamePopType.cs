/// <summary>
/// Ten kinds of pop, from the default pop to getting a target item.
/// </summary>
public enum GamePopType {
	DefulPop,
	Bomb,
	HorizontalPop,
	VerticalPop,
	SamePop,
	SidePop,
	SpecialTriggerPop,
	DropGet,
	UpperLayerNullToPop,
	GetTargetItem
}
