/*
 * Two-member enum: Connection is 0 and the default, ModifyNode is 1.
 */
using UnityEngine;

public enum ConnectionType
{
    Connection,
    ModifyNode
}
