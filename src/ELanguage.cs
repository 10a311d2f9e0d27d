/// <summary>
/// 语言版本
/// </summary>
public enum ELanguage : byte
{
	/// <summary>
	/// Taiwanese is zero, so default(ELanguage) selects it.
	/// </summary>
	Taiwanese = 0,			//台湾版：繁体
	Minnan = 1				//闽南版
}
