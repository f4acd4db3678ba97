using UnityEngine;

/// <summary>
/// 启动时初始化广告、统计和内购（在开始场景里）。
/// In the Start scene: starts the ads, analytics and billing once, when the game starts.
/// </summary>
public class GameStart : MonoBehaviour
{
	void Start ()
	{
		ADManger.inter.Init ();
		UMengManger.inter.Init ();
		AndroidGoogleIAP.init ();
		new GameObject ("UmengManager").AddComponent<UmengManager> ();
	}
}
