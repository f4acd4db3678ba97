using UnityEngine;

/// <summary>
/// Scene "Level": the level map and its screens.
/// </summary>
public static class LevelScene
{
	public static void Build()
	{
		GameObject ui = SceneBuilder.Root("UI Root");
		SceneBuilder.Loading(ui);
		SceneBuilder.Open();
	}
}
