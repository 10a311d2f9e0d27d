using UnityEngine;

/// <summary>
/// The game's log. Each call hands the message on to the engine's Debug; a message given with
/// arguments is a format that they are put into.
/// </summary>
public static class D
{
	public static void Log(object message, params object[] args)
	{
		Debug.Log(Format(message, args));
	}

	public static void LogWarning(object message, params object[] args)
	{
		Debug.LogWarning(Format(message, args));
	}

	public static void Warn(object message, params object[] args)
	{
		Debug.LogWarning(Format(message, args));
	}

	public static void LogError(object message, params object[] args)
	{
		Debug.LogError(Format(message, args));
	}

	private static object Format(object message, object[] args)
	{
		if (args == null || args.Length == 0 || !(message is string))
			return message;
		return string.Format((string)message, args);
	}
}
