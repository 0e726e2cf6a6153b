using UnityEngine;

public interface ICandyView
{
	bool UseDefaultMatchEffect {get;}

	/// <summary>
	/// withEffects defaults to true; pass false to remove the candy without its effects.
	/// </summary>
	void DestroyCandy (bool withEffects = true);

	void Clear();

	/// <summary>
	/// These match Unity's Component members, so a MonoBehaviour implements them directly.
	/// </summary>
	GameObject gameObject { get; }
	Transform transform { get; }

	void Aggregate (ICandyView other);
	void EnableActivatedState ();

	/// <summary>
	/// Shows the glow for select candy.
	/// </summary>
	/// <param name="mode">Mode is highlighting mode</param>
	void ShowGlow(GlowMode mode);

	/// <summary>
	/// Hides the glow for select candy.
	/// </summary>
	void HideGlow();

	void Appear (System.Action <ICandyView> onComplete);
}
