/// <summary>
/// Byte enum of two values: TextDepth is 0, ShadowDepth is 1.
/// </summary>
public enum RecordEditorTextDepth : byte
{
	TextDepth,
	ShadowDepth
}
