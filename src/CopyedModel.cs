/// <summary>
/// Struct bundling a Unity GameObject with a SkinnedMeshRenderer; both fields hold references.
/// </summary>
public struct CopyedModel
{
    public UnityEngine.GameObject modelObj;
    public UnityEngine.SkinnedMeshRenderer mesh;
}
