/// <summary>
/// Called by RMS when an asynchronous load ends, with the asset's name and the asset.
/// </summary>
public delegate void EndAsyncEvent(string name, UnityEngine.Object obj);
