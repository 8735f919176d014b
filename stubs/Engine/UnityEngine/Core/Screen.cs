// Stand-in for UnityEngine.Screen: a fixed 1280x720 landscape screen with the whole screen as safe area.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get { return 160f; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum ScreenOrientation
	{
		Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
