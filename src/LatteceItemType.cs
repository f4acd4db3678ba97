/// <summary>
/// One value only, RandomItem, which is therefore also its default.
/// </summary>
public enum LatteceItemType {
	RandomItem
}
