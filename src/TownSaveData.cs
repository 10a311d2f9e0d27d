/*
 * Keeps a star value per puzzle area and turns it into per-difficulty stars for a stage. One
 * stored value covers all three difficulties in blocks of three, each capped at 3. Normal takes
 * 0–3, Nightmare takes the amount above 3, and Hell the amount above 6. For example, 7 gives
 * Normal 3, Nightmare 3 and Hell 1. Unknown stages and other difficulties give 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownSaveData
{
    public byte rewardFlag;
    // [area, star]
    public Dictionary<byte, byte> puzzleAchieves = new Dictionary<byte, byte>();

    public byte GetStageAchieve(ushort stageId)
    {
        StageData stage;
        if (!Singleton<Data>.Inst.stageData.TryGetValue(stageId, out stage))
        {
            return 0;
        }
        // The key is checked and read with m_Area, so a missing area returns 0
        // before the indexer is used.
        if (!puzzleAchieves.ContainsKey(stage.m_Area))
        {
            return 0;
        }

        switch ((EStageDifficulty)stage.m_HardLevel)
        {
            case EStageDifficulty.Normal:
                return (byte)Mathf.Clamp ((int)puzzleAchieves[stage.m_Area], 0, 3);

            case EStageDifficulty.Nightmare:
                return puzzleAchieves[stage.m_Area] > 3 ? (byte)Mathf.Clamp (puzzleAchieves[stage.m_Area] - 3, 0, 3) : (byte)0;
                
            case EStageDifficulty.Hell:
                return puzzleAchieves[stage.m_Area] > 6 ? (byte)Mathf.Clamp (puzzleAchieves[stage.m_Area] - 6, 0, 3) : (byte)0;
        }

        return 0;
    }

    /// <summary>
    /// Overwrites any earlier value, so a lower star count replaces a higher one.
    /// </summary>
    public void AddPuzzleAchieve(byte puzzleId, byte star)
    {
        if (!puzzleAchieves.ContainsKey(puzzleId))
        {
            puzzleAchieves.Add(puzzleId, star);
        }
        else
        {
            puzzleAchieves[puzzleId] = star;
        }
    }
}
