/*
 * Converts a level's JSON text into a LevelMetadata. The text is decoded into Hashtables and
 * ArrayLists, and each recognised key is copied into its matching field. Numbers are read through
 * ToString and Int32.Parse. Arrays go through small helpers that build int arrays, cell grids,
 * portal pairs and order items. Unrecognised keys are ignored, so fields that are absent keep
 * their default values.
 */
using System;
using System.Collections;
using Convert = System.Convert;

public static class JSONToLevel {
	public static LevelMetadata GetLevel(string json) {
		var data = new LevelMetadata();

		var table = (Hashtable) JSON.JsonDecode(json);
		foreach (var key in table.Keys) {
			var value = table[key];
			// Null values and empty arrays are skipped and keep the field's default. A missing
			// moveLimit therefore leaves 0, which LevelMetadata treats as a time-limited level.
			if (value == null || (value is ArrayList && ((ArrayList) value).Count <= 0)) {
				continue;
			}

			switch (key.ToString()) {
				case "_itemsToOrder":
					data.ItemsToOrder = ParseItems((ArrayList)table[key]);
					break;
				case "bonusTimeCountLimit":
					data.BonusTimeCountLimit = Int32.Parse(table[key].ToString());
					break;
				case "bonusTimeSpawnLimit":
					data.BonusTimeSpawnLimit = Int32.Parse(table[key].ToString());
					break;
				case "bowTimeCountLimit":
					data.BowTimeCountLimit = Int32.Parse(table[key].ToString());
					break;
				case "bowTimeSpawnLimit":
					data.BowTimeSpawnLimit = Int32.Parse(table[key].ToString());
					break;
				case "bombTimeCountLimit":
					data.BombTimeCountLimit = Int32.Parse(table[key].ToString());
					break;
				case "bombTimeSpawnLimit":
					data.BombTimeSpawnLimit = Int32.Parse(table[key].ToString());
					break;
				case "bombTimer":
					data.BombTimer = Int32.Parse(table[key].ToString());
					break;
				case "colours":
					data.Colours = ParseIntArray((ArrayList)table[key]);
					break;
				case "gameModeName":
					// Any other mode name leaves GameMode at its default value.
					switch (table[key].ToString()) {
						case "Classic moves":
							data.GameMode = GameMode.Classic;
							break;
						case "Drop down":
							data.GameMode = GameMode.DropDown;
							break;
						case "Light up":
							data.GameMode = GameMode.LightUp;
							break;
						case "Order":
							data.GameMode = GameMode.Order;
							break;
					}
					break;
				case "id":
					data.Id = table[key].ToString();
					break;
				case "ingredients":
					data.Ingredients = ParseIntArray((ArrayList)table[key]);
					break;
				case "ingredientSpawnDensity":
					data.IngredientSpawnDensity = Int32.Parse(table[key].ToString());
					break;
				case "lightUpItems":
					data.LightUpItems = ParseItems((ArrayList)table[key]);
					break;
				case "moveLimit":
					data.MoveLimit = Int32.Parse(table[key].ToString());
					break;
				case "numIngredientsOnScreen":
					data.NumIngredientsOnScreen = Int32.Parse(table[key].ToString());
					break;
				case "portals":
					data.Portals = ParsePortal((ArrayList)table[key]);
					break;
				case "scoreTargets":
					data.ScoreTargets = ParseIntArray((ArrayList)table[key]);
					break;
				case "slots":
					data.Slots = ParseIntArray((ArrayList)table[key]);
					break;
				case "tileMap":
					data.CellsMap = ParseCellArray2((ArrayList)table[key]);
					break;
				case "timeLimit":
					data.TimeLimit = Int32.Parse(table[key].ToString());
					break;
			}
		}

		return data;
	}

	/// <summary>
	/// Parses each element's text, so an element that does not print as a whole number makes
	/// Int32.Parse throw.
	/// </summary>
	static int[] ParseIntArray(ArrayList array) {
		var result = new int[array.Count];
		for (int i = 0; i < array.Count; i++) {
			result[i] = Int32.Parse(array[i].ToString());
		}
		return result;
	}

	/// <summary>
	/// Each row becomes one inner array, and each integer becomes a CellMetadata whose bits are
	/// that cell's flags. Row lengths are kept as given.
	/// </summary>
	static CellMetadata[][] ParseCellArray2(ArrayList array) {
		var result = new CellMetadata[array.Count][];
		for (int i = 0; i < array.Count; i++) {
			result[i] = Array.ConvertAll(ParseIntArray((ArrayList) array[i]), value => new CellMetadata(value));
		}
		return result;
	}

	/// <summary>
	/// Each portal is a two-element list: the first entry holds the entry coordinates and the
	/// second the exit coordinates, both parsed as int arrays.
	/// </summary>
	static PortalMetadata[] ParsePortal(ArrayList array) {
		var result = new PortalMetadata[array.Count];
		for (int i = 0; i < array.Count; i++) {
			result[i] = new PortalMetadata(
				ParseIntArray((ArrayList)((ArrayList)array[i])[0]),
				ParseIntArray((ArrayList)((ArrayList)array[i])[1]));
		}
		return result;
	}

	static ItemMetadata[] ParseItems(ArrayList array) {
		var result = new ItemMetadata[array.Count];
		for (int i = 0; i < array.Count; i++) {
			result[i] = ParseItem((Hashtable)array[i]);
		}
		return result;
	}

	/// <summary>
	/// Unknown keys are logged and otherwise ignored; a missing item or quantity stays 0.
	/// </summary>
	static ItemMetadata ParseItem(Hashtable table) {
		var item = new ItemMetadata();
		foreach (var key in table.Keys) {
			switch (key.ToString()) {
				case "item":
					item.Id = Int32.Parse(table[key].ToString());
					break;
				case "quantity":
					item.Quantity = Int32.Parse(table[key].ToString());
					break;
				default:
					UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!! " + key);
					break;
			}
		}
		return item;
	}
}
