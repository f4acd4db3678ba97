// Stand-in for NGUI's events: EventDelegate (a serialized target + method, or a plain callback), UIEventListener (raises onClick on the "OnClick" message), UIPlaySound.
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour target;
	[SerializeField] string methodName;
	[NonSerialized] Callback callback;

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		MonoBehaviour mb = call.Target as MonoBehaviour;
		if (mb != null)
		{
			target = mb;
			methodName = call.Method.Name;
		}
		else
			callback = call;
	}

	internal bool Same(EventDelegate other)
	{
		return ReferenceEquals(target, other.target) && methodName == other.methodName && callback == other.callback;
	}

	public void Execute()
	{
		if (callback != null)
		{
			callback();
			return;
		}
		if (target == null)
			return;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// Only a parameterless method is found here; NGUI's EventDelegate also calls methods
			// with parameters.
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				((Callback)Delegate.CreateDelegate(typeof(Callback), target, m))();
				return;
			}
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}

// Would play its sound in NGUI; here it is silent.
public class UIPlaySound : MonoBehaviour
{
	public void Play()
	{
	}
}
