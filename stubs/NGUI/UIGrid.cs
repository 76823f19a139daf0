// Stand-in for NGUI: UIGrid (only the members the game calls).
using UnityEngine;

/// <summary>Keeps the flag the game sets; the stand-in lays nothing out.</summary>
public class UIGrid : MonoBehaviour
{
	public bool hideInactive;
}
