/// <summary>
/// A world map screen that the world map manager opens and that reports back when it is shown.
/// </summary>
public interface IWorldMapUI
{
	void OpenUI(params object[] iParamList);

	void DoneDisplayUI();
}
