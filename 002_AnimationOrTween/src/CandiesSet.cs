using UnityEngine;

/// <summary>
/// Класс-контейнер для наших цветов.
/// Можно брать Instantiate ов для каждого цвета отдельно из словаря, но мне показалось это небезопасным.
/// Вдруг в словаре не оказалось Prefab-а, тогда не возьмется ничего.
/// </summary>
[System.Serializable]
public class CandiesSet 
{
	[SerializeField] public GameObject Red;
	[SerializeField] public GameObject Green;
	[SerializeField] public GameObject Blue;
	[SerializeField] public GameObject Yellow;
	[SerializeField] public GameObject Orange;
	[SerializeField] public GameObject Violet;
    
	/// <summary>
	/// Returns null for any colour without a case here, and also when the matching field is left
	/// unassigned in the inspector, so callers must check for null.
	/// </summary>
	public GameObject GetPrefabByColor(CandyColors color)
	{
		switch (color)
		{
			case CandyColors.Red:
				return Red;
			case CandyColors.Green:
				return Green;
			case CandyColors.Blue:
				return Blue;
			case CandyColors.Yellow:
				return Yellow;
			case CandyColors.Orange:
				return Orange;
			case CandyColors.Violet:
				return Violet;
			default:
				return null;
		}
	}
}
