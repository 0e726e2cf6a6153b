using System;
using UnityEngine;

/// <summary>
/// Makes the views of candies and cells from the prefabs under Resources/Prefabs/Candy and
/// Resources/Prefabs/Cells. The candies that go back to the pool (ordinary, cross and twist) come
/// from ObjectsPool, which is filled with ordinary candies once.
/// </summary>
public static class ViewFactory
{
	public static bool ObjectsPoolInited;

	private const string CandyPath = "Prefabs/Candy/";
	private const string OrdinaryPath = CandyPath + "Ordinary/";
	private const string CellPath = "Prefabs/Cells/";
	private const string CrossPath = CandyPath + "Cross/";
	private const int PooledOrdinaryCandies = 10;

	private static CandiesSet _ordinary;
	private static CandiesSet _cross;

	public static ICandyView CreateCandyView(ICandy candy)
	{
		InitObjectsPool();
		var colored = candy as BaseColoredCandy;
		GameObject go;
		if (candy is OrdynaryCandy)
			go = ObjectsPool.Instance.GetObject(OrdinaryPath + _ordinary.GetPrefabByColor(colored.Color).name, true);
		else if (candy is CrossCandy && !(candy is DoubleCrossCandy))
			go = ObjectsPool.Instance.GetObject(CrossPath + _cross.GetPrefabByColor(colored.Color).name, true);
		else if (candy is TwistCandy)
			go = ObjectsPool.Instance.GetObject(CandyPath + "Twist/" + colored.Color + ((TwistCandy) candy).Disposition, true);
		else
			go = Load(CandyPath + (candy is BombCandy ? "Bomb/" + colored.Color : candy.GetType().Name));
		go.transform.localScale = Vector3.one;
		var view = go.GetComponent<BaseCandyView>();
		var ordinary = candy as OrdynaryCandy;
		if (ordinary != null && ordinary.WithBonusTime)
			((OrdynaryCandyView) view).AddAdditionalView(Load(CandyPath + "TimeBonus"));
		var bomb = candy as BombCandy;
		if (bomb != null)
			((BombCandyView) view).Timer = bomb.Timer;
		return view;
	}

	/// <summary>
	/// The view of a cell's layer or of a blocked cell; null for a cell with no prefab.
	/// </summary>
	public static BaseCellView CreateCellView(ICell cell)
	{
		return CreateCellView(cell.GetType().Name);
	}

	public static BaseCellView CreateCellView(string name)
	{
		var go = Load(CellPath + name);
		return go == null ? null : go.GetComponent<BaseCellView>();
	}

	private static GameObject Load(string path)
	{
		var prefab = Resources.Load(path, typeof(GameObject));
		return prefab == null ? null : (GameObject) UnityEngine.Object.Instantiate(prefab);
	}

	private static CandiesSet LoadSet(string path)
	{
		Func<CandyColors, GameObject> prefab = color => (GameObject) Resources.Load(path + color, typeof(GameObject));
		return new CandiesSet
		{
			Red = prefab(CandyColors.Red), Green = prefab(CandyColors.Green), Blue = prefab(CandyColors.Blue),
			Yellow = prefab(CandyColors.Yellow), Orange = prefab(CandyColors.Orange), Violet = prefab(CandyColors.Violet)
		};
	}

	/// <summary>
	/// Loads the colours' prefabs and puts some ordinary candies of each colour in the pool.
	/// </summary>
	private static void InitObjectsPool()
	{
		if (ObjectsPoolInited)
			return;
		_ordinary = LoadSet(OrdinaryPath);
		_cross = LoadSet(CrossPath);
		foreach (CandyColors color in Enum.GetValues(typeof(CandyColors)))
		{
			var path = OrdinaryPath + _ordinary.GetPrefabByColor(color).name;
			var made = new GameObject[PooledOrdinaryCandies];
			for (var i = 0; i < made.Length; i++)
				made[i] = ObjectsPool.Instance.GetObject(path);
			foreach (var go in made)
				ObjectsPool.Instance.FreeObject(go, path);
		}
		ObjectsPoolInited = true;
	}
}
