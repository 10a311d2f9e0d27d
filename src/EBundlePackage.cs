/// <summary>
/// Downloadable asset packs; 0 to 2 and 16 to 18 are never deleted, and Chapters_NN is NN.
/// </summary>
public enum EBundlePackage : byte
{
	Base,
	Chapters_01,
	Chapters_02,
	Chapters_03,
	Chapters_04,
	Chapters_05,
	Chapters_06,
	Chapters_07,
	Chapters_08,
	Chapters_09,
	Chapters_10,
	Chapters_11,
	Chapters_12,
	Chapters_13,
	Chapters_14,
	Chapters_15,
	Other,
	Patch,
	AUDIO_TW
}
