/// <summary>
/// Two drop behaviours: Deful is 0 and SpawnItem is 1.
/// </summary>
public enum DropPropsType {

    Deful,
    SpawnItem
}
