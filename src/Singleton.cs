using UnityEngine;

/// <summary>
/// シーン上に一つだけ置かれるマネージャの基底。インスタンスは生成せずシーンから探す（呼び出し側はIsValid()で確認）。
/// 最初に参照された時にInitが一度だけ呼ばれ、二つ目のインスタンスはAwakeで自分を破棄する。
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T instance = null;

	public static T I
	{
		get
		{
			if (instance == null)
			{
				// The lookup is cached, and Init runs only on this first successful lookup, which
				// can come before T's own Awake.
				instance = (T)FindObjectOfType(typeof(T));
				if (instance != null)
				{
					instance.Init();
				}
			}
			return instance;
		}
	}

	public static bool IsValid()
	{
		return (instance != null);
	}

	protected virtual void Init()
	{
	}

	protected virtual void Awake()
	{
		this.CheckInstance();
	}

	protected bool CheckInstance()
	{
		if (this == I)
		{
			return true;
		}
		// Only the component is destroyed, not its GameObject.
		Destroy(this);
		return false;
	}

	protected virtual void OnDestroy()
	{
		if (this == instance)
		{
			instance = null;
		}
	}
}
