/*
 * Describes one loading-screen entry by id, picture number, title and description text.
 */
using UnityEngine;

public struct LoadingData
{
	public byte Id;
	public ushort picture;
	public string title;
	public string description;
}
