/*
 * Streams the game map XML into a GameMapMeta. A sector, bonus level or award is built on its
 * start tag and added to the result on its end tag. currentList records which container element is
 * open, so that an unlock tag attaches to the current sector or bonus level. The TextAsset
 * overload reads from Unity Resources and passes the text to the TextReader overload.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public static class GameMapXmlParser {
	public static GameMapMeta ReadMetaFile(string filePath) {
		var levelTextAsset = (TextAsset) Resources.Load(filePath);
		return ReadMetaFile(new StringReader(levelTextAsset.text));
	}

	public static GameMapMeta ReadMetaFile(TextReader stream) {
		var result = new GameMapMeta();
		using (var reader = XmlReader.Create(stream)) {
			var currentList = string.Empty;
			MapSectorMeta currentSector = null;
			BonusLevelMeta currentBonus = null;
			var currentAwardLevelId = -1;
			LevelAwardMeta currentLevelAward = null;
			while (reader.Read()) {
				if (reader.IsStartElement()) {
					switch (reader.Name) {
						case "sectors":
						case "bonusLevels":
						case "awards":
							currentList = reader.Name;
							break;
						case "sector":
							currentSector = new MapSectorMeta(int.Parse(reader["id"]), int.Parse(reader["chapter"]), int.Parse(reader["end_level"]));
							break;
						case "level":
							currentBonus = new BonusLevelMeta(int.Parse(reader["id"]), int.Parse(reader["chapter"]), int.Parse(reader["afterLevel"]));
							break;
						case "award":
							currentAwardLevelId = int.Parse(reader["level_id"]);
							break;
						case "item":
							// The item id joins the type and id attributes, and a missing star
							// count defaults to 0.
							currentLevelAward = new LevelAwardMeta(reader["type"] + reader["id"],
								XmlUtil.GetInt(reader, "star_1_count", 0),
								XmlUtil.GetInt(reader, "star_2_count", 0),
								XmlUtil.GetInt(reader, "star_3_count", 0));
							break;
						case "unlock":
							LockMeta meta = null;
							// Repeated unlock tags reuse one LockMeta, so a stars tag and a money
							// tag under the same sector combine into one record.
							switch (currentList) {
								case "sectors":
									if (currentSector.EndSectorLockInfo == null) {
										currentSector.EndSectorLockInfo = new LockMeta();
									}
									meta = currentSector.EndSectorLockInfo;
									break;
								case "bonusLevels":
									if (currentBonus.UnlockInfo == null) {
										currentBonus.UnlockInfo = new LockMeta();
									}
									meta = currentBonus.UnlockInfo;
									break;
							}

							// Unlock types other than stars and money are ignored.
							switch (reader["type"]) {
								case "stars":
									meta.StarsAmount = Int32.Parse(reader["count"]);
									break;
								case "money":
									meta.UnlockCost = Int32.Parse(reader["count"]);
									break;
							}
							break;
					}
				} else {
					// Every non-start node reaches this branch; text and whitespace nodes match no
					// name and are skipped.
					switch (reader.Name) {
						case "sectors":
						case "bonusLevels":
						case "awards":
							currentList = string.Empty;
							break;
						case "sector":
							result.Sectors.Add(currentSector);
							break;
						case "level":
							result.BonusLevels.Add(currentBonus);
							break;
						case "award":
							result.Awards.Add(currentAwardLevelId, currentLevelAward);
							// Award state is reset after each award closes, so the next award
							// starts empty.
							currentAwardLevelId = -1;
							currentLevelAward = null;
							break;
					}
				}
			}
			reader.Close();
		}
		return result;
	}
}
