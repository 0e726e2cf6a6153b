/*
 * Reads the money metadata XML in one forward pass. Payment elements become in-app packages
 * directly. A purchase element opens a PriceMeta that its cost children fill with count-to-price
 * entries, and it is stored under its id when the purchase end tag is reached. The first overload
 * loads a Resources text asset and passes its text to the TextReader overload.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public static class MoneyXMLParser {
	#region Methods

	public static MoneyMeta ReadMetaFile(string filePath) {
		var xmlDoc = (TextAsset) Resources.Load(filePath);
		return ReadMetaFile(new StringReader(xmlDoc.text));
	}

	public static MoneyMeta ReadMetaFile(TextReader stream) {
		var meta = new MoneyMeta();
		PriceMeta purchaseToAdd = null;
		string purchaseId = null;
		using(XmlReader xmlReader = XmlReader.Create(stream)) {
			while(xmlReader.Read()) { //without this cycle not read xml
				if(xmlReader.IsStartElement()) {
					switch(xmlReader.Name) {
						case "payment":
							meta.Payments.Add(new InappMeta(
								xmlReader["id"],
								xmlReader["type"],
								XmlUtil.GetInt(xmlReader, "count", 0),
								XmlUtil.GetInt(xmlReader, "bonus", 0)
							));
							break;
						case "purchase":
							purchaseToAdd = new PriceMeta(xmlReader["type"]);
							purchaseId = xmlReader["id"];
							break;
						case "cost":
							// A cost element must be nested inside a purchase, since purchaseToAdd
							// is only set between the purchase tags. A repeated count within one
							// purchase throws from Dictionary.Add.
							purchaseToAdd.ItemsPrices.Add(int.Parse(xmlReader["count"]), int.Parse(xmlReader["price"]));
							break;
					}
				} else {
					switch(xmlReader.Name) {
						case "purchase":
							// A purchase id that appears twice throws from Dictionary.Add.
							meta.Purchases.Add(purchaseId, purchaseToAdd);
							purchaseId = null;
							purchaseToAdd = null;
							break;
					}
				}
			}
			xmlReader.Close();
		}

		return meta;
	}
	#endregion
}
