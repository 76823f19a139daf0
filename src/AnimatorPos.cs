/*
 * Holds inspector-set arrays of UI names, positions and scales.
 */
using UnityEngine;

public class AnimatorPos : MonoBehaviour {

	public string[] uiName = new string[]{};
	public Vector3[] arrayPosition = new Vector3[]{};
	public Vector3[] arrayScale = new Vector3[]{};

}
