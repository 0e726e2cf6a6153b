/*
 * Loads level, map and price data from resources and parses level JSON. It checks that the
 * translator picks the language from the device and announces the change. It also checks that A/B
 * test variants and gameplay settings survive Restart, which closes the database and points the
 * data path back at the same folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests : GameTest
{
	[Fact]
	public void LevelLoadsFromResources()
	{
		LevelDataLoader.SetupLevelModel(1);
		var meta = AppModel.LevelModel.Metadata;
		Assert.Equal(GameMode.Classic, meta.GameMode);
		Assert.Equal(20, meta.MoveLimit);
		Assert.False(meta.IsTimeLimitedLevel);
		// The 7 by 7 playing area sits inside a 9 by 9 map.
		Assert.Equal(new Index2D(7, 7), meta.GetActualFieldDimensions());
		Assert.True(meta.CellsMap[1][1].IsSpawnPoint);
		Assert.False(meta.CellsMap[0][4].IsCellExists);
	}

	[Fact]
	public void LevelJsonGivesPortalsItemsAndSkipsEmptyArrays()
	{
		// The empty ingredients array should come out as null, and the unknown key is ignored.
		// Each portal is a pair of an entry [x, y] and an exit [x, y]. A time limit of 60 makes
		// the level time-limited.
		var meta = JSONToLevel.GetLevel("{\"gameModeName\": \"Order\", \"timeLimit\": 60, \"ingredients\": [], " +
			"\"portals\": [[[1, 2], [3, 4]]], \"_itemsToOrder\": [{\"item\": 5, \"quantity\": 9}], \"unknown\": 1}");
		Assert.Equal(GameMode.Order, meta.GameMode);
		Assert.True(meta.IsTimeLimitedLevel);
		Assert.Null(meta.Ingredients);
		Assert.Equal(new Index2D(3, 4), meta.GetPortalExit(new Index2D(1, 2)));
		Assert.Equal(9, meta.ItemsToOrder.Single(item => item.Id == 5).Quantity);
	}

	[Fact]
	public void MapMetaLoads()
	{
		var map = GameMapMetaManager.Instance;
		Assert.Equal(3, map.ChaptersCount);
		Assert.Equal(43, map.LastLevel);
		Assert.Equal(15, map.GetLockMeta(10).StarsAmount);
		Assert.Equal(40, map.GetLockMeta(10).UnlockCost);
		// Bonus levels are numbered from 10001, so 10001 is bonus level 1.
		Assert.Equal(20, map.GetLockMeta(10001).StarsAmount);
		// Level 25 is in chapter 2, whose first level is 21.
		Assert.Equal(2, map.GetChapterForLevel(25));
		Assert.Equal(21, map.GetFirstLevelInChapter(2));
		Assert.Equal(1, map.GetBonusLevelNumber(10001));
		Assert.True(map.LevelIsBonus(10002));
		Assert.Equal(3, map.Meta.Awards[5].Star3Count);
	}

	[Fact]
	public void PriceListLoads()
	{
		var meta = MoneyXMLParser.ReadMetaFile("Xml/MoneyMobile");
		Assert.Equal(4, meta.Payments.Count);
		Assert.Equal(130, meta.Payments[1].TotalAmount);
		Assert.Equal(PriceMeta.ItemType.Lifes, meta.Purchases["life"].Type);
		// Prices are keyed by count: 5 lives cost 40.
		Assert.Equal(40, meta.Purchases["life"].ItemsPrices[5]);
		Assert.Equal(PriceMeta.ItemType.Inventory, meta.Purchases["booster25"].Type);
	}

	[Fact]
	public void TranslatorGivesTheDeviceLanguageAndTellsWidgets()
	{
		// This counts LanguageChangeEvent publishes. The handler is removed before the second
		// Init, so only the first change is counted.
		int changes = 0;
		EventsBus.Handler handler = e => changes++;
		EventsBus.AddEventListener(typeof(LanguageChangeEvent), handler);
		Application.systemLanguage = SystemLanguage.Ukrainian;
		Translator.Init();
		EventsBus.RemoveEventListener(handler);
		Assert.Equal(1, changes);
		// Ukrainian gives the Russian texts. A key with no text comes back as it is.
		Assert.True(Translator.IsRussian);
		Assert.Equal("Играть", Translator.Translate("mainBtnPlay"));
		Assert.Equal("noSuchKey", Translator.Translate("noSuchKey"));

		// Japanese has no texts of its own, so the English ones are used.
		Application.systemLanguage = SystemLanguage.Japanese;
		Translator.Init();
		Assert.False(Translator.IsRussian);
		Assert.Equal("Play", Translator.Translate("mainBtnPlay"));
	}

	[Fact]
	public void AbTestKeepsItsVariantAcrossRestarts()
	{
		int variant = new LevelsMetaABTest().CaseIndex;
		for (int i = 0; i < 20; i++)
		{
			// Each restart closes the database and resets the data path, and the variant must
			// match every time.
			Restart();
			Assert.Equal(variant, new LevelsMetaABTest().CaseIndex);
		}
	}

	[Fact]
	public void AbTestVariantUsesItsLevelFileOnlyWhenItExists()
	{
		// Case 1 is forced through its PlayerPrefs key, which is the prefix plus the test's class
		// name. With no level1 file in that case's folder, level 1 keeps the default path.
		PlayerPrefs.SetInt(BaseABTest.TestKeyPrefix + "LevelsMetaABTest", 1);
		var test = new LevelsMetaABTest();
		Assert.Equal("Metadata/Levels/level1", test.GetMetaPath(1));

		var oldRoot = Resources.Root;
		// A temporary resources root gets a level2 file in folder "1", so level 2's path switches
		// to it.
		Resources.Root = Path.Combine(DataPath, "Resources");
		try
		{
			Directory.CreateDirectory(Path.Combine(Resources.Root, "Metadata/Levels/1"));
			File.WriteAllText(Path.Combine(Resources.Root, "Metadata/Levels/1/level2.json"), "{}");
			Assert.Equal("Metadata/Levels/1/level2", test.GetMetaPath(2));
		}
		finally
		{
			// The real root is restored even on failure, so that later tests read the real
			// resources.
			Resources.Root = oldRoot;
		}
	}

	[Fact]
	public void GameplaySettingsKeepTheirValuesAcrossRestart()
	{
		int changes = 0;
		System.Action onChange = () => changes++;
		GameplaySettings.OnSettingChanged += onChange;
		GameplaySettings.IsSoundOn = false;
		GameplaySettings.IsMusicOn = false;
		GameplaySettings.Level = 7;
		// The handler is removed after three changes, so Chapter and LastPlayedLevel are not
		// counted, which leaves 3.
		GameplaySettings.OnSettingChanged -= onChange;
		GameplaySettings.Chapter = 2;
		GameplaySettings.LastPlayedLevel = 6;
		Assert.Equal(3, changes);

		Restart();
		Assert.False(GameplaySettings.IsSoundOn);
		Assert.False(GameplaySettings.IsMusicOn);
		Assert.Equal(7, GameplaySettings.Level);
		Assert.Equal(2, GameplaySettings.Chapter);
		Assert.Equal(6, GameplaySettings.LastPlayedLevel);
	}
}
