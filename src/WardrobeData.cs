/*
 * Pairs an item kind with an item id for a wardrobe entry.
 */
using UnityEngine;

public class WardrobeData
{
    public EItem kind;
    public ushort itemId;

}
