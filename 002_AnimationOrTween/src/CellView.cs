/*
 * Basket cells play the Animation that Awake finds on the basket or its children. Jelly cells play
 * a removal sound before running the base destroy.
 */
using UnityEngine;

public class BasketCellView : BaseCellView
{
	private Animation _anim;

	public BasketCellView()
		: base()
	{
	}

	protected void Awake()
	{
		_anim = transform.GetComponentInChildren<Animation>();
	}

	public void PlayEatCandyAnimation()
	{
		_anim.Play();
	}
}


public class JellyCellView : BaseCellView
{
	public JellyCellView()
		: base()
	{
	}

	public override void Destroy()
	{
		GameSoundsManager.PlayRemoveJellyEffect();
		base.Destroy();
	}
}


public class PopcornPecsCellView : BaseCellView
{
	public PopcornPecsCellView()
		: base()
	{
	}
}
