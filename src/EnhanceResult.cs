/*
 * Carries one enhancement outcome: the gear kind, a caption, the levels before and after, the
 * money spent and the consumed item id and count pairs.
 */
using System.Collections.Generic;

public class EnhanceResult
{
	public EGear gearKind;
	public string caption;
	public ushort beforeLv;
	public ushort currentLv;
	public byte enhanceLv;
	public uint costMoney;
	public List<ItemInfo> costItemList = new List<ItemInfo>();

	public class ItemInfo
	{
		public ushort ItemId;
		public uint ItemNum;
	}
}
