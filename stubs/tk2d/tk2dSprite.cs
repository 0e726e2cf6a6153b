// Stand-in for 2D Toolkit's tk2dSprite and tk2dSpriteCollectionData: no mesh is built or drawn; a
// sprite keeps its colour and scale.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>Rebuilds the sprite's mesh from its settings; there is no mesh here.</summary>
	public void Build()
	{
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
