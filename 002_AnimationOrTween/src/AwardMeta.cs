/*
 * Describes one reward as an id and a count. It can be built from a decoded JSON table, or from a
 * semicolon string that ToString writes and FromString reads back.
 */
using System.Collections;
using System.Collections.Generic;

public class AwardMeta {
	public string Id;
	public int Count;
	public bool JustNotify;

	public AwardMeta(string id, int count, bool justNotify = false) {
		Id = id;
		Count = count;
		JustNotify = justNotify;
	}
	
	/// <summary>
	/// A plain value under a key becomes one award with that key as its id. A nested table gives
	/// one award per subkey with the two ids joined, so {booster: {3: 2}} yields id "booster3" with
	/// count 2.
	/// </summary>
	public static List<AwardMeta> ParseFromJson(Hashtable table) {
		var result = new List<AwardMeta>();
		if (table == null) {
			return result;
		}

		foreach (string itemId in table.Keys) {
			var subTable = table[itemId] as Hashtable;
			if (subTable == null) {
				result.Add(new AwardMeta(itemId, int.Parse(table[itemId].ToString())));
				continue;
			}

			foreach (string subKey in subTable.Keys) {
				var fullId = itemId + subKey;
				var count = int.Parse(subTable[subKey].ToString());
				result.Add(new AwardMeta(fullId, count));
			}
		}

		return result;
	}

	public override string ToString() {
		return Id + ";" + Count + (JustNotify ? ";n" : string.Empty);
	}

	/// <summary>
	/// Any third field sets JustNotify, so "money;15;n" round-trips. Null, empty or semicolon-free
	/// input returns null.
	/// </summary>
	public static AwardMeta FromString(string str) {
		if ( string.IsNullOrEmpty(str) || !str.Contains(";")) {
			return null;
		}

		var args = str.Split(';');
		return new AwardMeta(args[0], int.Parse(args[1]), args.Length > 2);
	}
}
