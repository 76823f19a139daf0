// Stand-in for NGUI: UIGrid (only the members the game calls).
using UnityEngine;

/// <summary>Lays its children out in rows of maxPerLine (0: one row) cells, on Start and whenever repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public bool hideInactive;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		Transform t = transform;
		for (int i = 0, n = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			int x = (maxPerLine > 0) ? n % maxPerLine : n, y = (maxPerLine > 0) ? n / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
			++n;
		}
	}
}
