/// <summary>
/// Called by RMS with the loaded asset, null when it was not found.
/// </summary>
public delegate void EndEvent(UnityEngine.Object obj);
