// Stand-in for the Android native plugin's singleton base: one component of each kind, made on first use on its own object that survives scene loads.
using UnityEngine;
using UnionAssets.FLE;

public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	private static T _instance = null;
	private static bool _isDestroyed = false;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				// A component already placed in the scene is used before a new object is made.
				_instance = UnityEngine.Object.FindObjectOfType<T>();
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
				}
				DontDestroyOnLoad(_instance.gameObject);
				_isDestroyed = false;
			}
			return _instance;
		}
	}

	public static bool HasInstance
	{
		get { return _instance != null; }
	}

	public static bool IsDestroyed
	{
		get { return _isDestroyed; }
	}

	protected virtual void OnDestroy()
	{
		if ((object)_instance == (object)this)
		{
			_instance = null;
			_isDestroyed = true;
		}
	}
}
