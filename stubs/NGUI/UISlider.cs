// Stand-in for NGUI's UISlider: a progress bar the player drags; keeps its value like UIProgressBar.
public class UISlider : UIProgressBar
{
}
