/// <summary>
/// ItemManger.GetItem picks prefabs by this; Line is zero, the default.
/// </summary>
public enum PopPropsType {
	Line,
	HorizontalPop,
	VerticalPop,
	Bomb,
	HightScoreBomb,
	SamePop
}
