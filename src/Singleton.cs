/*
 * Two lazy single-instance holders. Singleton builds T with new() on first access, and
 * MonoSingleton finds or creates a GameObject named after T and gets or adds T on it. Both call
 * Init once per created instance, and DestroyInst clears the stored instance so the next access
 * makes a new one.
 */
using UnityEngine;

//RuntimeP4使用
public class Singleton<T> where T : Singleton<T>, new() {
	
	static T mInst;
	
	protected virtual void Init() {}
	
	protected virtual void OnDestoryInst() {}
	
	public static T Inst {
		get{
			if( mInst == null ){
				// Init runs right after construction, before the instance is returned to any
				// caller.
				mInst = new T();
				mInst.Init();
			}
			return mInst;
		}
	}
	
	public static bool IsExist{
		get{
			return (mInst == null)?false:true;
		}
	}
	
	public static void DestroyInst(){
		if( mInst == null )
			return;
		mInst.OnDestoryInst();
		mInst = null;
	}
}

//Unity3D使用
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T mInst;

	static GameObject _GameObject = null;
	
	protected virtual void Init() { }
	
	protected virtual void OnDestroyInst() { }
	
	public static T Inst
	{
		get
		{
			if( mInst != null )
			{
				return mInst;
			}

			// 取得GameObject
			GameObject _GameObject = Get_GameObject(typeof(T).ToString());

			// 取得Component
			mInst = Get_Component(_GameObject);

			// 初始化
			mInst.Init();
			return mInst;
		}
	}

	// 取得Component
	static T Get_Component(GameObject obj)
	{
		if(mInst == null)
		{
			// Component沒有的話
			// 從obj底下的Component尋找
			mInst = obj.GetComponent<T>();
			if (mInst == null)
			{
				// 加入Component
				mInst = obj.AddComponent<T>();
			}
		}

		return mInst;
	}

	// 取得GameObject
	static GameObject Get_GameObject(string objName)
	{
		if (_GameObject == null)
		{
			_GameObject = GameObject.Find(objName);
			
			// 若沒找到，便新增
			if (_GameObject == null)
			{
				_GameObject = new GameObject(objName);
				DontDestroyOnLoad(_GameObject);
			}
		}

		return _GameObject;
	}
	
	public static bool IsExist
	{
		get
		{
			return mInst != null;
		}
	}
	
	public static void DestroyInst()
	{
		if(mInst == null)
			return;

		// Unity defers Destroy to the end of the frame, so OnDestroyInst still runs on a live
		// component; a destroyed object then compares equal to null, so later access creates a new
		// one.
		GameObject.Destroy(mInst.gameObject);
		mInst.OnDestroyInst();
		mInst = null;
	}
}
