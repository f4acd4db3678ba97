/// <summary>
/// Four spawn kinds; None is zero, the value of an unset field.
/// </summary>
public enum LatticeSpawnItemType {
	None,
	DropSpawn,
	DropEndSpawn,
	DropUpLatticeItem
}
