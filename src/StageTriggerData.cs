/*
 * Defines one stage trigger by id, function flag bytes, event kind and uint parameters.
 */
using UnityEngine;

public struct StageTriggerData
{
	public ushort Id;
	[myatt(2)]
	public byte[] functionFlag;
	public ETriggerEvent kind;
	[myatt(2)]
	public uint[] parameters;
}
