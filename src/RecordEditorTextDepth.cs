public enum RecordEditorTextDepth
{
	TextDepth,
	ShadowDepth
}
