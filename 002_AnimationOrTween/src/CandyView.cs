/*
 * Views for cross, ordinary and twist candies tear down their aggregated candy, then give their
 * game object back to the shared object pool. Cross and ordinary candies pass a prefab path built
 * from the object's name, and all three appear through the same animated appearance. The ordinary
 * view also keeps at most one extra child view, which it destroys when the candy is destroyed or
 * cleared. The fruit view only records which fruit it shows.
 */
using UnityEngine;

public class CrossCandyView : BaseColoredCandyView
{
	public CrossCandyView() : base()
	{
	}

	protected void Awake() 
	{
		base.Awake();
	}
	
	public override void DestroyCandy (bool withEffects = true)
	{
		DestroyAggregatedCandy(withEffects);
		ObjectsPool.Instance.FreeObject(gameObject, "Prefabs/Candy/Cross/" + gameObject.name);
	}

	public override void Appear (System.Action<ICandyView> onComplete)
	{
		AppearWithAnimation(onComplete, null);
	}
}


public class FruitCandyView : BaseCandyView
{
	public FruitType Type;
	
	public enum FruitType : int
	{
		Blackberry,
		Watermelon
	}
}


public class OrdynaryCandyView : BaseColoredCandyView
{
	private GameObject _additionalView;

	protected virtual void Awake()
	{
		base.Awake();
	}

	public override void DestroyCandy(bool withEffects = true)
	{
		DestroyAggregatedCandy(withEffects);
		ObjectsPool.Instance.FreeObject(gameObject, "Prefabs/Candy/Ordinary/" + gameObject.name);
		DestroyAdditionalView();
	}

	public override void Clear ()
	{
		base.Clear ();
		DestroyAdditionalView();
	}

	public void DestroyAdditionalView()
	{
		if(_additionalView != null)
		{
			Object.Destroy(_additionalView);
			_additionalView = null;
		}
	}

	public override void Appear (System.Action<ICandyView> onComplete)
	{
		AppearWithAnimation(onComplete, null);
	}

	public void AddAdditionalView(GameObject view)
	{
		// Destroying any earlier view first keeps only one extra view attached, and clearing the
		// reference stops a later destroy from repeating the work.
		DestroyAdditionalView();

		_additionalView = view;
		view.transform.parent = transform;
		// The view is centred on the candy and offset 0.01 along negative z in the candy's local
		// space.
		view.transform.localPosition = new Vector3(0, 0, -0.01f);
	}
}


public class TwistCandyView : BaseColoredCandyView
{
	public TwistCandyView() : base()
	{
	}

	protected void Awake() 
	{
		base.Awake();
	}
	
	public override void DestroyCandy (bool withEffects = true)
	{
		DestroyAggregatedCandy(withEffects);
		ObjectsPool.Instance.FreeObject(gameObject);
	}

	public override void Appear (System.Action<ICandyView> onComplete)
	{
		AppearWithAnimation(onComplete, null);
	}
}
