// Stand-in for Stan's Assets' singletons (SA_Singleton, ISN_Singleton): made on first use on a new GameObject kept across scenes.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				_instance = obj.AddComponent<T>();
				DontDestroyOnLoad(obj);
			}
			return _instance;
		}
	}

	public static T instance
	{
		get { return Instance; }
	}
}

public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour
{
}
