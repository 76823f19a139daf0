// Stand-in for the Unity engine: UnityEngine.Screen (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { throw new NotImplementedException(); } }
		public static int height { get { throw new NotImplementedException(); } }
		public static ScreenOrientation orientation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public static bool autorotateToLandscapeLeft { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public static bool autorotateToLandscapeRight { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public static bool autorotateToPortrait { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public static bool autorotateToPortraitUpsideDown { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}
}
