/*
 * Describes one lucky bag: numeric name, availability, kind, broadcast index and reward array.
 */
using UnityEngine;

public struct LuckyBagData
{
	public ushort Id;
	public uint name;
	public bool available;
	public ELuckyBag kind;
	public byte broadcastIndex;
	[myatt(20)]
	public RewardData[] rewards;
}
