/*
 * Gives an item's sale and shelf dates as doubles, plus its ushort price.
 */
using UnityEngine;

public struct OnSale
{
	public double OnSaleDate;
	public double ShelvesDate;
	public ushort Price;
}
