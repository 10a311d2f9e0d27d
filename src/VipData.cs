/*
 * Holds the settings of one VIP level: its requirement, free and paid gift ids with price, many
 * purchase, free-use and reset counts, per-event extra counts, coin purchase bounds and rate, flag
 * bytes and a description reference.
 */
using UnityEngine;

public struct VipData
{
	public byte Id;
	public uint require;
	public ushort freeGiftID;
	public ushort buyGiftID;
	public ushort buyGiftPrice;
	public byte buyWLFlagCount;
	public byte buyEnergyCount;
	public byte buyCoinCount;
	public byte freeTicketNum;
	public byte PVPExtraCount;
	public byte freeRefineCount;
	public byte freeEnchantCount;
	public byte resetMissionCount;
	public byte refreshSecretShopCount;
	public byte keep;
	[myatt(34)]
	public byte[] eventExtraCount;
	public ushort buyCoinBaseValue;
	public ushort buyCoinMaxValue;
	public byte buyCoinRate;
	public byte missionRefreshCount;
	public byte secretShopExtraItem;
	public byte GuildActivitySalaryAddtion;
	[myatt(2)]
	public byte[] flag;
	public uint description;
}
