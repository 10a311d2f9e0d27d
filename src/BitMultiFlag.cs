/// <summary>
/// Stores a bit set of any size in a byte array, rounding up: 10 bits need 2 bytes, and 16 bits
/// need exactly 2. The constructor throws for sizes below 1. The indexer reads and writes single
/// bits through Function helpers. The &amp; operator reports whether the two sets share any set bit
/// within the bytes both have, and gives false if either array is null or empty.
/// </summary>
public struct BitMultiFlag
{
    public byte[] flags;
    
    public BitMultiFlag(int iBitNum)
    {
        if(iBitNum <= 0)
            throw new System.Exception("Bit Number Cannot Less Than 1");
        
        if(iBitNum % 8 == 0)
            flags = new byte[iBitNum / 8];
        else
            flags = new byte[iBitNum / 8 + 1];
    }
    
    public bool this[int index]
    {
        get
        {
            return Function.GetFlag(flags, index);
        }
        set
        {
            flags = Function.SetFlag(flags, index, value);
        }
    }
    
    public static bool IsVaild(BitMultiFlag iFlag)
    {
        if(iFlag.flags == null)
        {
            return false;
        }
        else
        {
            if(iFlag.flags.Length < 1)
                return false;
        }

        return true;
    }

    public static bool operator &(BitMultiFlag iFlagA, BitMultiFlag iFlagB)
    {
        if (!IsVaild(iFlagA) || !IsVaild(iFlagB))
            return false;

        for (int i = 0; i < iFlagA.flags.Length && i < iFlagB.flags.Length; ++i)
        {
            if ((iFlagA.flags[i] & iFlagB.flags[i]) > 0)
                return true;
        }

        return false;
    }
}
