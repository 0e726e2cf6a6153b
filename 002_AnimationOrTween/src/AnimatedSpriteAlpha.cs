/*
 * Copies the public Alpha, which starts as the sprite's own alpha, into the tk2dSprite color every
 * frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedSpriteAlpha : MonoBehaviour
{
	tk2dSprite _sprite;

	[HideInInspector]
	public float Alpha = 1.0f;
	float _oldAlpha = 1;

	void Awake()
	{
		_sprite = GetComponent<tk2dSprite>();
		Alpha = _sprite.color.a;
	}

	void UpdateAlpha()
	{
		// Skips the rebuild when alpha moved less than 0.001.
		if (Mathf.Abs(_oldAlpha - Alpha) < 0.001f)
		{
			return;
		}
		var tempColor = _sprite.color;
		tempColor.a = Alpha;
		_sprite.color = tempColor;
		_sprite.Build();
		_oldAlpha = Alpha;
	}

	void Update()
	{
		UpdateAlpha();
	}
}
