/*
 * Describes one gold purchase offer: buy and prepaid settings, currency and price, gold granted,
 * icon, numeric name and description references, bonus tag and sort position.
 */
using UnityEngine;

public struct MCGoldData
{
	public byte Id;
	public byte buyFlag;
	public byte prePaidKind;
	public byte currency;
	public ushort price;
	public ushort getGold;
	public ushort icon;
	public uint itemName;
	public uint BeforeBuyDescription;
	public uint AfterBuyDescription;
	public ushort bonusTag;
	public byte sortOrder;
}
