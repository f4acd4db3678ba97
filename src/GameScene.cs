using UnityEngine;

/// <summary>
/// Scene "Game": the board and its screens.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		GameObject ui = SceneBuilder.Root("UI Root");
		SceneBuilder.Loading(ui);
		SceneBuilder.Open();
	}
}
