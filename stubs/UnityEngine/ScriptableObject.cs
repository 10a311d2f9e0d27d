// Stand-in for UnityEngine.ScriptableObject.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			Messages.Call(this, "OnDisable");
			Messages.Call(this, "OnDestroy");
			base.DestroyNow();
		}
	}
}
