// Stand-in for 2D Toolkit's tk2dUIMask: a depth mask of a size; nothing is drawn or masked.
using UnityEngine;

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size = new Vector2(1f, 1f);
	public float depth = 1f;

	/// <summary>Rebuilds the mask's mesh from its size; there is no mesh here.</summary>
	public void Build()
	{
	}
}
