/// <summary>
/// Three values; None is zero, so an unset field holds None.
/// </summary>
public enum ItemMoveType {
	None,
	Drop,
	Switch
}
