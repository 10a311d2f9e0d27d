/*
 * Describes one UI shop entry: availability, currency, price, formula id and byte buy limit.
 */
using UnityEngine;

public struct UISellData
{
	public ushort Id;
	public bool available;
	public ECurrency currency;
	public int price;
	public ushort formulaId;
	public byte buyLimit;
}
