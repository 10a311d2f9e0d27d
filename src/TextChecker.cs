using System.Text.RegularExpressions;

public class TextChecker
{

	// FullWidth pattern plus that counts each character from UTF-16 text as 1 symbol while the pattern designed for ASCII text counts some symbols as 2 - this pattern is for UTF-16 
	public const string FullWidth = @"[^\x00-\xFF]";

	// String contains only alphabetic and number characters 
	public const string AlphaNumeric = @"^[a-zA-Z0-9]*$";

	// String contains only alphabetic characters a-z or A-Z 
	public const string Alphabetic = @"^[a-zA-Z]*$";

	// String contains only digits 0-9 
	public const string Digits = @"^[0-9]*$";

	// Verification for e-mail string
	public const string Emails = @"^([a-zA-Z0-9._%-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4})*$";

	// Verification for IP Address string 
	public const string IPAddress = @"^((?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?))*$";

	// Verification for Chinese
	public const string Chinese = @"[\u4E00-\u9FA5]";


	/// <summary>
	/// 账号同规则
	/// </summary>
	public const string Account = @"^\w*$";


	/// <summary>
	/// 密码同规则
	/// </summary>
	public const string Passwords = @"^\w*$";
	/// <summary>
	/// 验证名称资料
	/// </summary>
	public const string Name = @"^[\u4E00-\u9FA5a-zA-Z0-9_]*$";
	

    /// <summary>
    /// 根据输入的正则表达式判断其是否正确
    /// </summary>
    /// <param name="input">输入的文本</param>
    /// <param name="pattern">正则表达式</param>
    /// <param name="minLength">最小文本长度，0不验证</param>
    /// <param name="maxLength">最大文本长度，0不验证</param>
    /// <returns>符合输入规则返回true 不符合返回false</returns>
	public static bool Check(string input, string pattern, int minLength = 0, int maxLength = 0)
	{
		// Each character outside 0x00-0xFF counts as 2, e.g. "ab中" has length 3 plus 1 match,
		// giving 4.
		int inputLength = input.Length + Regex.Matches(input, FullWidth).Count;
		
		// Length limits use this weighted length, not string.Length; a limit of 0 disables that
		// bound.
		if (minLength > 0 && inputLength < minLength) 
			return false;
		
		if (maxLength > 0 && inputLength > maxLength)  
			return false;
		
		// Patterns without anchors, such as FullWidth or Chinese, pass if any single character
		// matches.
		return Regex.IsMatch(input, pattern);
	}

    /// <summary>
    /// 获取差UTF16编码的长度
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
	public static int GetLength(string text)
    {
        return text.Length + Regex.Matches(text, FullWidth).Count;
    }
}
