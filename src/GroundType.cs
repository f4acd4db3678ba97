/// <summary>
/// One ground kind, Mid, the only value this enum defines.
/// </summary>
public enum GroundType {
	Mid
}
