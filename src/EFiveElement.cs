public enum EFiveElement : byte
{
    /// <summary>
    /// None is zero; real elements run from 1 to 5.
    /// </summary>
    None,    //无
    Metal,   //金
	Wood,    //木
    Water,   //水
    Fire,    //火
    Earth    //土
}
