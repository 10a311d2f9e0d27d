/// <summary>
/// 探宝类型
/// </summary>
public enum EIndianaType
{
  /// <summary>
  /// Values start at 2, so zero and one are unnamed.
  /// </summary>
  Hunt=2,
  Find=3,
}
