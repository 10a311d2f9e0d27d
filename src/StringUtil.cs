using System.Text;

/// <summary>
/// String conversions: a number read from text (0 when the text holds none), and UTF-8 text to
/// and from bytes.
/// </summary>
public static class StringUtil
{
	public static int ToInt(string iText)
	{
		int value;
		if (string.IsNullOrEmpty(iText) || !int.TryParse(iText.Trim(), out value))
			return 0;
		return value;
	}

	public static string ToText(byte[] iBytes)
	{
		return iBytes == null ? string.Empty : Encoding.UTF8.GetString(iBytes);
	}

	public static byte[] ToBytes(string iText)
	{
		return Encoding.UTF8.GetBytes(iText ?? string.Empty);
	}
}
