using UnityEngine;

/// <summary>
/// 开始场景：开始按钮、Facebook 按钮、载入幕布和返回键退出提示。
/// Scene "Start": the start and Facebook buttons, the loading curtain and the back-key quit prompt.
/// </summary>
public static class StartScene
{
	public static void Build()
	{
		GameObject ui = SceneBuilder.Root("UI Root");
		SceneBuilder.Add<UITexture>(ui, "Background").mainTexture = Resources.Load<Texture2D>("Textures/StartBackground");
		StartUI startUI = SceneBuilder.Add<StartUI>(ui, "StartUI");
		startUI.startButton = SceneBuilder.Button(startUI.gameObject, "startButton", 0, -300);
		startUI.facebookButton = SceneBuilder.Button(startUI.gameObject, "facebookButton", 0, -500);

		GameObject quit = SceneBuilder.Child(ui, "UI_EscapeQuitUI", 0, -800);
		quit.AddComponent<UIPanel>();
		quit.AddComponent<UI_EscapeQuitUI>();
		SceneBuilder.Add<UILabel>(quit, "QuitLabel").text = "Press back again to quit";

		SceneBuilder.Loading(ui);
		ui.AddComponent<GameStart>();
		SceneBuilder.Open();
	}
}
