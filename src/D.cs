using UnityEngine;

/// <summary>
/// The game's log. Each call hands the message on to the engine's Debug; a message with
/// arguments is formatted first.
/// </summary>
public static class D
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void Log(string format, params object[] args)
	{
		Debug.Log(Format(format, args));
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogWarning(string format, params object[] args)
	{
		Debug.LogWarning(Format(format, args));
	}

	public static void Warn(string format, params object[] args)
	{
		Debug.LogWarning(Format(format, args));
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	public static void LogError(string format, params object[] args)
	{
		Debug.LogError(Format(format, args));
	}

	private static string Format(string format, object[] args)
	{
		if (args == null || args.Length == 0)
			return format;
		return string.Format(format, args);
	}
}
