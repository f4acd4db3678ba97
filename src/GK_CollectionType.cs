/// <summary>
/// GLOBAL is 1 and FRIENDS is 0, kept regardless of member order.
/// </summary>
public enum GK_CollectionType {
	GLOBAL=1,
	FRIENDS=0
}
