// Stand-in for the Unity engine: UnityEngine.NetworkReachability (only the members the game calls).

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}
}
