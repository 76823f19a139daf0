// Stand-in for the Unity engine: UnityEngine.AssetBundleCreateRequest (only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get { throw new NotImplementedException(); } }
	}
}
