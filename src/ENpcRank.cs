/*
 * Obsolete-marked byte enum of NPC rank codes from None at 0 to Mission at 13, with MAX at 14.
 */
using System;

[Obsolete]
/// <summary>
/// NPC职务
/// </summary>
public enum ENpcRank : byte
{
    None = 0,

    Portal = 1,

    Soldier = 2,

    Captain = 3,

    Colonel = 4,

    General = 5,
    
    Exchange = 6,

    Guard = 7,

    Adornment = 8,

    Outskirt = 9,

    Appraiser = 10,

    Chest = 11,

    Protect = 12,

    Mission = 13,

    MAX = 14,

    /// <summary>
    /// Normal shares Soldier's value of 2, so both names mean one rank.
    /// </summary>
    Normal = Soldier
}
