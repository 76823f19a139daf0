// Stand-in for the Unity engine: UnityEngine.Screen (a window of a size the host chooses, 1280x720 by default).

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }

		static Screen()
		{
			ResetStatics();
		}

		/// <summary>
		/// The fullscreen argument is ignored here, whereas Unity also switches full-screen mode
		/// with it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		static void ResetStatics()
		{
			SetResolution(1280, 720, false);
			orientation = ScreenOrientation.LandscapeLeft;
			autorotateToLandscapeLeft = autorotateToLandscapeRight = autorotateToPortrait = autorotateToPortraitUpsideDown = true;
		}
	}
}
