using System;

/// <summary>
/// 几个部位合并成一个模型时的标志
/// </summary>
[Obsolete]
public enum EModelCombine : byte
{
	/// <summary>
	/// Marked Obsolete, so any use produces a compiler warning.
	/// </summary>
	None = 0,
	Combine = 1,
	Complete = 2
}
