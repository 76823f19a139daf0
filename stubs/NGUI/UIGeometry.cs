// Stand-in for NGUI: UIGeometry (only the members the game calls).
using UnityEngine;

public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Color> cols = new BetterList<Color>();
}
