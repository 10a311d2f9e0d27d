// Stand-in for UnityEngine.QualitySettings: keeps the quality level chosen.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level;

		public static int GetQualityLevel() { return s_Level; }
		public static void SetQualityLevel(int index) { s_Level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
	}
}
