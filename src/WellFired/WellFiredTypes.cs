/*
 * Declares enums for spline orientation and curve type, UI layer depth and screen anchor
 * positions, plus interfaces for checking context setup and closing a window.
 */
namespace WellFired
{
	public enum SplineOrientationMode
	{
		ManualOrientation = 0,
		LookAtTransform = 1,
		LookAhead = 2,
	}

	public enum SplineType
	{
		StraightLine = 0,
		QuadraticBezier = 1,
		CubicBezier = 2,
		CatmullRom = 3,
	}

	public enum UILayer
	{
		Front = 0,
		Middle = 1,
		Back = 2,
	}

	public enum UIPosition
	{
		Center = 0,
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 3,
		BottomRight = 4,
	}
}

namespace WellFired.Initialization
{
	public interface IInitializationContext
	{
		bool IsContextSetupComplete();
	}
}

namespace WellFired.UI
{
	public interface IWindow
	{
		void CloseWindow();
	}
}
