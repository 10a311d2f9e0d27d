/// <summary>
/// Wraps one byte of flags, read and written by index through Function.GetFlag and SetFlag.
/// </summary>
public struct BitSingleFlag
{
    public byte flag;
    
    public BitSingleFlag(byte iFlag)
    {
        flag = iFlag;
    }
    
    public bool this[int index]
    {
        get
        {
            return Function.GetFlag(flag, index);
        }
        set
        {
            flag = Function.SetFlag(flag, index, value);
        }
    }
}
