using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 游戏的启动：在代码里搭建每个场景，如同 Unity 从场景文件里载入。
/// The game's start: each scene is built in code as Unity would load it from its scene file. Objects are made
/// under inactive roots and their inspector fields wired; Open then switches the roots on, so every Awake runs
/// before any Start. Screen pixels are world units, with (0, 0) at the centre of the 1080 x 1920 screen.
/// </summary>
public static class SceneBuilder
{
	static readonly List<GameObject> roots = new List<GameObject>();
	static readonly Type[] widgetTypes = { typeof(UILabel), typeof(UISprite), typeof(UITexture), typeof(UISlider), typeof(UIGrid),
		typeof(UIPanel), typeof(UIEventListener), typeof(TweenPosition), typeof(TweenScale), typeof(TweenAlpha), typeof(BoxCollider),
		typeof(Transform), typeof(UIScrollView), typeof(UICenterOnChild), typeof(LineRenderer), typeof(ParticleSystem) };

	[RuntimeInitializeOnLoadMethod]
	static void Register()
	{
		Player.AddScene("Start", StartScene.Build);
		Player.AddScene("Level", LevelScene.Build);
		Player.AddScene("Game", GameScene.Build);
	}

	/// <summary>
	/// A root of the scene; it is switched on by Open once everything is wired.
	/// </summary>
	public static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		roots.Add(root);
		return root;
	}

	public static void Open()
	{
		foreach(GameObject root in roots)
			root.SetActive(true);
		roots.Clear();
	}

	/// <summary>
	/// A prefab: a template outside the scene, to be cloned with NGUITools.AddChild.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		Engine.MarkPrefab(prefab);
		return prefab;
	}

	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		child.transform.localPosition = new Vector3(x, y, 0);
		child.layer = parent.layer;
		return child;
	}

	public static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
	{
		return Child(parent, name, x, y).AddComponent<T>();
	}

	/// <summary>
	/// A tappable button: a sprite with a collider and a UIEventListener.
	/// </summary>
	public static UIEventListener Button(GameObject parent, string name, float x = 0, float y = 0)
	{
		GameObject button = Child(parent, name, x, y);
		Widget(button, typeof(UIEventListener));
		return button.GetComponent<UIEventListener>();
	}

	/// <summary>
	/// 界面的全屏背景：挡住没点到界面按钮的点击。
	/// A screen's full-screen backdrop: its collider, behind the screen's buttons, takes the taps that miss them.
	/// </summary>
	public static GameObject Backdrop(GameObject background)
	{
		background.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
		return background;
	}

	/// <summary>
	/// A tween the scene file would have switched off: it plays when the code starts it.
	/// </summary>
	public static T Tween<T>(GameObject go) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	/// <summary>
	/// Fills every unset widget field of the component (labels, sprites, textures, buttons, tweens, grids, sliders,
	/// transforms, child objects) with a new child named after the field, placed one under another.
	/// </summary>
	public static void Fill(Component component)
	{
		int row = component.transform.childCount;
		foreach(FieldInfo field in Serialized.Fields(component.GetType()))
		{
			Type type = field.FieldType;
			UnityEngine.Object value = field.GetValue(component) as UnityEngine.Object;
			if(value != null || (type != typeof(GameObject) && Array.IndexOf(widgetTypes, type) < 0))
				continue;
			GameObject child = Child(component.gameObject, field.Name, 0, -100 * row++);
			field.SetValue(component, type == typeof(GameObject) ? (object)child : Widget(child, type));
		}
	}

	static Component Widget(GameObject go, Type type)
	{
		if(type == typeof(Transform))
			return go.transform;
		if(type == typeof(UIEventListener))
		{
			go.AddComponent<UISprite>().spriteName = go.name;
			go.AddComponent<BoxCollider>().size = new Vector3(200, 100, 1);
		}
		Component widget = go.AddComponent(type);
		if(widget is UITweener)
			((UITweener)widget).enabled = false;
		return widget;
	}

	/// <summary>
	/// The loading curtain every scene has: its animation closes and opens it; its collider blocks input meanwhile.
	/// </summary>
	public static UI_LoadingUI Loading(GameObject parent)
	{
		GameObject curtain = Child(parent, "UI_LoadingUI");
		curtain.transform.localPosition = new Vector3(0, 0, -100);
		curtain.AddComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("Textures/Loading");
		Animation animation = curtain.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "LoadingAnimation", length = 1f };
		UI_LoadingUI loading = curtain.AddComponent<UI_LoadingUI>();
		loading.boxCollider = curtain.AddComponent<BoxCollider>();
		loading.boxCollider.size = new Vector3(Screen.width, Screen.height, 1);
		return loading;
	}
}
