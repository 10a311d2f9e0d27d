/// <summary>
/// Values match EGemUseState's Instal and Upgrad minus one.
/// </summary>
public enum EParticleType
{
    //特效种类  装备合成
    Instal=0,
    //武宝物合成
    Upgrad=1,
}
