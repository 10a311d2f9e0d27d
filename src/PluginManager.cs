using System.Collections.Generic;

/// <summary>
/// Sets up the outside services at the first start, and the store's list of top-up products
/// (mCashFlowItem) once logged in: one product per top-up pack, in the packs' order (pack Id 1
/// is item 0).
/// </summary>
public class PluginManager : Singleton<PluginManager>
{
	public string[] mCashFlowItem = new string[0];

	public void InitPlugin()
	{
		D.Log("PluginManager.InitPlugin");
	}

	public void InitCashFlow()
	{
		Dictionary<byte, IAGoldData> packs = Singleton<Data>.Inst.iaGoldData;
		if (packs == null)
		{
			mCashFlowItem = new string[0];
			return;
		}
		List<byte> ids = new List<byte>(packs.Keys);
		ids.Sort();
		mCashFlowItem = new string[ids.Count];
		for (int i = 0; i < ids.Count; i++)
			mCashFlowItem[i] = ids[i].ToString();
	}
}
