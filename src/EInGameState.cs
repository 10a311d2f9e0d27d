/// <summary>
/// Drag state enum: Non 0, OnDrag 1, DragEnd 2, all set explicitly.
/// </summary>
public enum EInGameState
{
    Non = 0,
    OnDrag = 1,
    DragEnd = 2
}
