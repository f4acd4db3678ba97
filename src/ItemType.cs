/// <summary>
/// ItemManger.GetItem returns only items whose itemType is PopProps; Deful is zero.
/// </summary>
public enum ItemType {
	Deful,
	Normal,
	PopProps,
	DropProps,
	Obstacle
}
