// Stand-in for UnityEngine.Screen: a fixed 1280x720 landscape screen with the whole screen as safe area.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
	}
}
