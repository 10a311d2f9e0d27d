/// <summary>
/// 炼化效果数据
/// </summary>
public struct DressEffectData
{
    /// <summary>
    /// Same layout as CollectEffect; both fields are limited to 0 to 65535.
    /// </summary>
    public ushort kind;
    public ushort value;
};
