/*
 * Keeps the game's local state in an SQLite database, reached through one lazily created instance
 * that wraps a DbAccess connection. On first use the constructor opens the database and makes sure
 * a version row exists. It then migrates older schemas, or wipes them in debug builds, and creates
 * any missing tables, seeding default rows for levels, money and the player. Public methods read
 * and write player settings, level progress, friends' scores and profiles, inventory, money,
 * pending purchases, app flags and two string queues. Each builds SQL text and closes its reader
 * before returning. Level, inventory and money rows carry sync bookkeeping: a caller reads the
 * pending data, sends it on, and then marks it synced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Mono.Data.Sqlite;

/// <summary>
/// The only in-memory state is the connection, the singleton reference and the inventory callback;
/// everything else lives in database tables.
/// </summary>
public class GameDbController
{	
	/// <summary>
	/// Each nested class holds the column names of one table. Column order is fixed by the matching
	/// Init method, and readers in this class fetch values by that position rather than by name.
	/// </summary>
	public static class VersionTableFields
	{
		public static string Version = "version";
	};
	public static class AppFlagsTableFields
	{
		public static string Flag = "flag";
	};
	public static class FriendsProgressTableFields
	{
		public static string FirendId = "firendId";
		public static string LevelId = "levelId";
		public static string Score = "score";
		public static string StarsCount = "starsCount";
	};
	public static class FriendsInfoTableFields
	{
		/// <summary>
		/// This holds the same string as FriendsProgressTableFields.FirendId, so either constant
		/// names the friend column in both friends tables.
		/// </summary>
		public static string FirendId = "firendId";
		public static string FirstName = "firstName";
		public static string LastName = "lastName";
		public static string PhotoUrl = "photoSmall";
		public static string PhotoBigUrl = "photoBigSmall";
	};
	public static class InventoryTableFields
	{
		public static string ItemId = "itemId";
		public static string Amount = "amount";
		public static string LastSyncedAmount = "lastSyncedAmount";
	};
	public static class LevelTableFields
	{
		public static string LevelId = "levelId";
		public static string Score = "score";
		public static string StarsCount = "starsCount";
		public static string UnlockShowed = "unlockShowed";
		public static string NeedSynchronisation = "needSync";
		public static string IsBonus = "isBonus";
		public static string LoosesCount = "looseCount";
	};
	public static class MoneyTableFields
	{
		public static string Amount = "amount";
		/// <summary>
		/// Changes only when AddMoney runs with withSync or when UpdateMoney gets a non-negative
		/// syncedAmount; spending leaves it as it is.
		/// </summary>
		public static string SyncedAmount = "sycnAmount";
	};
	public static class InapsTableFields
	{
		public static string ProductId = "productId";
		public static string ValidationKey = "validationKey";
	};
	public static class PlayerTableFields
	{
		public static string SoundIsEnabled = "soundIsEnabled";
		public static string MusicIsEnabled = "musicIsEnabled";
		public static string LevelIndex = "levelIndex";
		public static string Lifes = "lifes";
	};
	public static class StringQueueTableFields
	{
		public static string Record = "record";
	};
	public static class UnsyncedEventsTableFields
	{
		public static string Id = "id";
		public static string Event = "event";
	};

	/// <summary>
	/// ReinitDB and ClearProgress drop tables by literal names, and those names must match these
	/// constants.
	/// </summary>
	public const string AppFlagsTableName = "AppFlags";
	public const string FriendsProgressTableName = "FriendsProgress";
	public const string FriendsInfoTableName = "FriendsInfo";
	
	/// <summary>
	/// Both prefixes are completed with positional values, so they depend on the column order set
	/// in InitFriendsTables. OR REPLACE overwrites a row only when a unique index (friend_level or
	/// firend_id_index) reports a conflict.
	/// </summary>
	private const string BaseUpdateFriendLevelInfoQuery = "INSERT OR REPLACE INTO FriendsProgress VALUES (";
	private const string BaseUpdateFriendInfoQuery = "INSERT OR REPLACE INTO FriendsInfo VALUES ('";
	
	//Inventory
	public const string InventoryTableName = "Inventory";
	
	//Level
	public const string LevelsTableName = "Levels";
	
	//Money
	public const string MoneyTableName = "Money";
	public const string InapsTableName = "Inaps";
	
	//Player
	public const string PlayerTableName = "Player";
	
	//StringQueue
	public const string StringQueueTableName = "StringQueue";
	
	//UnsyncEvents
	public const string UnsyncedEventsTableName = "UnsyncedEvents";
	
	/// <summary>
	/// Compared with the stored Version row by UpdateDataBaseToCurrentVersion. A fresh database
	/// stores this value directly, so it skips migration.
	/// </summary>
	public const int CurrentDatabaseVersion = 1;
	public const string DataBaseName = "Candy.sqdb";
	public const string VersionTableName = "Version";



	/// <summary>
	/// Invoked with the item id after every SetAmountInInventory call, including those made through
	/// AddToInventory and GetFromInventory; null means no listener.
	/// </summary>
	public Action< string > UpdateInventoryAction = null;
	
	/// <summary>
	/// Created lazily by Instance and reset to null by CloseAll.
	/// </summary>
	private static GameDbController _instance;
	private DbAccess _db;
	
	//Инициализация
	private GameDbController()
	{
		// The order matters. The version table must exist before its value is read for migration,
		// and migration runs before InitTables so that InitTables creates whatever tables the
		// migration or debug wipe removed.
		_db = new DbAccess();
		_db.OpenDB( DataBaseName );
		
		//Необходимо обновить таблицу версии.
		InitVersionTable();
		
		UpdateDataBaseToCurrentVersion();
		//Инициализировать все таблицы
		InitTables();    
	}
	
	/// <summary>
	/// Doubles every single quote so a value can sit inside '...' in the SQL text; for example
	/// O'Neil becomes O''Neil. A null value is returned as null.
	/// </summary>
	private static string EscapeSql( string value )
	{
		return value == null ? null : value.Replace( "'", "''" );
	}
	
	protected void InitAppFlagsTable ()
	{
		_db.SafeCreateTable( GameDbController.AppFlagsTableName,
			new string[] { GameDbController.AppFlagsTableFields.Flag },
			new string[] { "TEXT NOT NULL" } );
	}
	
	//app flags
	public bool IsAppFlagSet( string flag )
	{
		// Counts matching rows, and any count above zero means the flag is set.
		int count = _db.RecordsCount( GameDbController.AppFlagsTableName, 
			string.Format("{0}='{1}'", GameDbController.AppFlagsTableFields.Flag,  EscapeSql( flag ) ) );
		return ( count > 0 );
	}
	
	public void SetAppFlag( string flag, bool saveInClouds = true )
	{
		// Checking first keeps one row per flag, because the flag column has no unique constraint.
		if( IsAppFlagSet( flag ) )
		{
			return;
		}
		
		_db.InsertInto( GameDbController.AppFlagsTableName,	new string[] { flag } );
	}
	
	
	
	private void CreateFriendsProgressTableIndex ()
	{
		// friend_level makes each (levelId, firendId) pair unique in FriendsProgress, and
		// firend_id_index makes each friend unique in FriendsInfo. Without them INSERT OR REPLACE
		// would only add rows, and GetFriendsLevelInfos could meet a repeated key.
		_db.Execute (string.Format ("CREATE UNIQUE INDEX IF NOT EXISTS friend_level ON {0} ({1}, {2})",
			GameDbController.FriendsProgressTableName, GameDbController.FriendsProgressTableFields.LevelId,
			 GameDbController.FriendsProgressTableFields.FirendId));
		
		_db.Execute (string.Format ("CREATE UNIQUE INDEX IF NOT EXISTS firend_id_index ON {0} ({1})",
			GameDbController.FriendsInfoTableName, GameDbController.FriendsInfoTableFields.FirendId));
	}
	
	protected void InitFriendsTables ()
	{
		_db.SafeCreateTable (GameDbController.FriendsProgressTableName,
		                     new string[] {
			GameDbController.FriendsProgressTableFields.FirendId,
			GameDbController.FriendsProgressTableFields.LevelId,
			GameDbController.FriendsProgressTableFields.Score,
			GameDbController.FriendsProgressTableFields.StarsCount
		},
		                     new string[] {
			"TEXT NOT NULL",
			"INTEGER NOT NULL",
			"INTEGER NOT NULL",
			"INTEGER NOT NULL"
		});
	
		_db.SafeCreateTable (GameDbController.FriendsInfoTableName,
		                     new string[] {
			GameDbController.FriendsInfoTableFields.FirendId,
			GameDbController.FriendsInfoTableFields.FirstName,
			GameDbController.FriendsInfoTableFields.LastName,
			GameDbController.FriendsInfoTableFields.PhotoUrl,
			GameDbController.FriendsInfoTableFields.PhotoBigUrl,
		},
		                     new string[] {
			"TEXT NOT NULL",
			"TEXT NOT NULL",
			"TEXT NOT NULL",
			"TEXT NOT NULL",
			"TEXT NOT NULL"
		});
		
		// Creating a unique index throws SqliteException when existing rows already break
		// uniqueness. The handler then empties both friends tables and tries once more; a second
		// failure is not caught here.
		try {
			CreateFriendsProgressTableIndex ();
		} catch (Mono.Data.Sqlite.SqliteException exp) {
			Debug.LogError ("SQLITE: Can't create index in FriendsProgress table " + exp);
			_db.Execute (string.Format ("DELETE FROM {0};", GameDbController.FriendsProgressTableName)); //Если индекс всеравно не создас, то выносим мусор
			_db.Execute (string.Format ("DELETE FROM {0};", GameDbController.FriendsInfoTableName));
			CreateFriendsProgressTableIndex ();
		}
	}

	//Получение данных
	public LevelInfo GetFriendLevelInfo (string friendId, int levelId)
	{
		// Column 2 is score and column 3 is stars. Friends have no unlock, bonus or loose fields,
		// so those are filled with false, false and 0. Returns null when the friend has no row for
		// the level.
		SqliteDataReader reader = _db.SelectAllWhere (GameDbController.FriendsProgressTableName,
		                                              string.Format ("{0}='{1}' AND {2}='{3}'",
		                                              GameDbController.FriendsProgressTableFields.FirendId, EscapeSql (friendId),
		                                              GameDbController.FriendsProgressTableFields.LevelId, levelId));
		LevelInfo result = !reader.Read () ? null :
					new LevelInfo (levelId, reader.GetInt32 (2), reader.GetInt32 (3), false, false, 0);
		reader.Close ();
		return result;
	}
	
	public List<LevelInfo> GetFriendLevelInfos (string friendId)
	{
		var infos = new List<LevelInfo> ();
		// Returns an empty list when the friend has no rows; column 1 supplies each level id.
		SqliteDataReader reader = _db.SelectAllWhere (GameDbController.FriendsProgressTableName,
		                                              string.Format ("{0}='{1}'",
		                                              GameDbController.FriendsProgressTableFields.FirendId,
		                                              EscapeSql (friendId)));
		while (	reader.Read () )
		{	
			infos.Add (new LevelInfo (reader.GetInt32 (1), reader.GetInt32 (2), reader.GetInt32 (3), false, false, 0));
		}
		reader.Close ();
		return infos;
	}
	
	public Dictionary<string, List<LevelInfo>> GetAllFriendLevelInfos ()
	{
		var infos = new Dictionary<string, List<LevelInfo>> ();
		// Groups every FriendsProgress row by friend id (column 0), creating a friend's list the
		// first time that friend appears.
		SqliteDataReader reader = _db.ReadFullTable (GameDbController.FriendsProgressTableName);
		while (	reader.Read () )
		{
			var friendId = reader.GetString (0);
			var levelInfo = new LevelInfo (reader.GetInt32 (1), reader.GetInt32 (2), reader.GetInt32 (3), false, false, 0);
			if (!infos.ContainsKey (friendId)) {	
				infos.Add (friendId, new List<LevelInfo> ());
			}
			infos[friendId].Add (levelInfo);
		}
		reader.Close ();
		return infos;
	}
	
	public Dictionary<string, LevelInfo> GetFriendsLevelInfos (int levelId, int limit = 100)
	{
		var result = new Dictionary<string, LevelInfo> ();
		// Takes up to limit rows for the level, ordered by score with the highest first. The
		// friend_level index keeps one row per friend, so each friend id is added once. For
		// example, with limit 100 and 250 friends on the level, only the 100 best scores come
		// back.
		var query = string.Format ("SELECT * FROM {0} WHERE {1}='{2}' ORDER BY {3} DESC LIMIT {4};",
		                          GameDbController.FriendsProgressTableName,
		                          GameDbController.FriendsProgressTableFields.LevelId, levelId,
		                          GameDbController.FriendsProgressTableFields.Score, limit);
		SqliteDataReader reader = _db.ExecuteQuery (query);
		while (reader.Read ())
		{
			result.Add (reader.GetString (0), new LevelInfo (levelId, reader.GetInt32 (2), reader.GetInt32 (3), false, false, 0));
		}
		reader.Close ();
		return result;
	}
	
	public List< KeyValuePair< LevelInfo, SocialUserInfo > > GetFriendsLevelInfosWithProfiles (int levelId, int limit = 100)
	{
		var result = new List<KeyValuePair<LevelInfo, SocialUserInfo>>();
		// Friends who have progress but no FriendsInfo row are dropped, so the list can be shorter
		// than limit.
		var infos = GetFriendsLevelInfos (levelId, limit);
		foreach (var friendId in infos.Keys)
		{
			var socialUserInfo = GetFriendInfo (friendId);
			if (socialUserInfo != null)
			{
				result.Add (new KeyValuePair<LevelInfo, SocialUserInfo>(infos[friendId], socialUserInfo));
			}
		}
		return result;
	}
	
	public Dictionary<int, LevelInfo> GetBestFriendsResults ()
	{
		var result = new Dictionary<int, LevelInfo>();
		// Returns one row per level carrying the highest friend score. The stars value is set to 3
		// and not read, and no friend id is kept.
		var query = "SELECT levelId, MAX(score) as score FROM FriendsProgress GROUP BY LevelId ORDER BY LevelId;";
		SqliteDataReader reader = _db.ExecuteQuery (query);
		while (reader.Read ())
		{
			var info = new LevelInfo (reader.GetInt32 (0), reader.GetInt32 (1), 3, false, false, 0);
			if (result.ContainsKey (info.LevelId))
			{
				if (info.Score > result[info.LevelId].Score)
				{
					result[info.LevelId] = info;
				}
			}
			else
			{
				result.Add (info.LevelId, info);
			}
		}
		reader.Close ();
		return result;
	}
	
	public Dictionary<string, LevelInfo> GetBestResultsByFriends ()
	{
		var result = new Dictionary<string, LevelInfo>();
		// For each friend, MAX(levelID) picks the furthest level below 10000. When a query has a
		// single MAX aggregate, SQLite fills the bare score and starsCount columns from that same
		// row. Example: rows (f, 5, 900, 2) and (f, 7, 300, 1) give f level 7, score 300 and stars
		// 1.
		var query = "SELECT firendId, MAX(levelID) as levelId, score, starsCount FROM FriendsProgress WHERE levelId<10000 GROUP BY firendId";
		SqliteDataReader reader = _db.ExecuteQuery (query);
		while (reader.Read ())
		{
			var userId = reader.GetString (0);
			var info = new LevelInfo (reader.GetInt32 (1), reader.GetInt32 (2), reader.GetInt32 (3), false, false, 0);
			result.Add (userId, info);
		}
		reader.Close ();
		return result;
	}
	
	public Dictionary<int , KeyValuePair< LevelInfo, SocialUserInfo >> GetBestFriendsProgress ()
	{
		var result = new Dictionary<int, KeyValuePair< LevelInfo, SocialUserInfo >> ();
		// Joins each friend's furthest level with the stored profiles. When several friends stop
		// at the same level, the higher score wins; on a tie, the friend met first in the
		// FriendsInfo read order stays.
		var results = GetBestResultsByFriends ();
		var friends = GetAllFriendsInfos ();
		foreach (var user in friends)
        {
			if (!results.ContainsKey (user.Id))
				continue;
			var info = results[user.Id];
			if (result.ContainsKey (info.LevelId))
			{
				if (result[info.LevelId].Key.Score < info.Score)
				{
					result[info.LevelId] = new KeyValuePair<LevelInfo, SocialUserInfo> (info, user);
				}
			}
			else
			{
				result.Add (info.LevelId, new KeyValuePair<LevelInfo, SocialUserInfo> (info, user));
			}
		}
		return result;
	}
	
	//Установка данных
	public void UpdateFriendLevelInfos (string friendId, List< LevelInfo > infos)
	{
		// All rows are written between BeginTransaction and EndTransaction, so the batch is
		// committed together.
		_db.BeginTransaction();
		foreach (var info in infos)
		{
			UpdateFriendLevelInfo (friendId, info);	
		}
		
		_db.EndTransaction ();
	}
	
	public void UpdateFriendLevelInfo (string friendId, LevelInfo info)
	{
		// Builds INSERT OR REPLACE INTO FriendsProgress VALUES ('id', level, score, stars). Only
		// the id is quoted and escaped; the numbers are written as plain integers. Example: id
		// a'b, level 12, score 3400 and stars 2 give VALUES ('a''b', 12, 3400, 2).
		var builder = new StringBuilder ();
		builder.Append (BaseUpdateFriendLevelInfoQuery);
		builder.Append ("'");
		builder.Append (EscapeSql (friendId));
		builder.Append ("', ");
		builder.Append (info.LevelId.ToString ());
		builder.Append (", ");
		builder.Append (info.Score.ToString ());
		builder.Append (", ");
		builder.Append (info.StarsCount.ToString ());
		builder.Append (")");
		
		_db.Execute (builder.ToString ());
	}
	
	public SocialUserInfo GetFriendInfo (string friendId)
	{
		// After the id, the constructor receives columns in the order 4, 3, 1, 2: big photo, small
		// photo, first name, last name. Returns null when no profile is stored.
		SqliteDataReader reader = _db.SelectAllWhere (GameDbController.FriendsInfoTableName,
		                                              string.Format ("{0}='{1}'",
		                                              GameDbController.FriendsProgressTableFields.FirendId,
		                                              EscapeSql (friendId)));
		SocialUserInfo result = !reader.Read () ? null :
				new SocialUserInfo (friendId, reader.GetString (4), reader.GetString (3), reader.GetString (1),
				reader.GetString (2));
		reader.Close ();
		return result;
	}
	
	public List<SocialUserInfo> GetAllFriendsInfos ()
	{
		var infos = new List<SocialUserInfo>();
		// Column 0 supplies the id; the other arguments follow the same 4, 3, 1, 2 order as
		// GetFriendInfo.
		SqliteDataReader reader = _db.ReadFullTable (GameDbController.FriendsInfoTableName);
		while (	reader.Read () )
		{
			infos.Add (new SocialUserInfo (
				reader.GetString (0), 
				reader.GetString (4), 
				reader.GetString (3), 
				reader.GetString (1),
				reader.GetString (2)));
		}
		reader.Close ();
		return infos;
	}
	
	public void UpdateFriendInfo (SocialUserInfo socialUserInfo)
	{
		// Values go in table order: id, first name, last name, small photo, big photo, each
		// escaped. The unique id index lets a repeated id replace the old profile.
		var builder = new StringBuilder ();
		builder.Append (BaseUpdateFriendInfoQuery);
		builder.Append (EscapeSql (socialUserInfo.Id));
		builder.Append ("', '");
		builder.Append (EscapeSql (socialUserInfo.FirstName));
		builder.Append ("', '");
		builder.Append (EscapeSql (socialUserInfo.LastName));
		builder.Append ("', '");
		builder.Append (EscapeSql (socialUserInfo.PhotoSmall));
		builder.Append ("', '");
		builder.Append (EscapeSql (socialUserInfo.PhotoBig));
		builder.Append ("')");
		
		_db.Execute (builder.ToString ());
	}
	
	public void ClearFriends ()
	{
		// Empties both friends tables but keeps the tables and their indexes.
		_db.Execute (string.Format ("DELETE FROM {0};", GameDbController.FriendsProgressTableName));
		_db.Execute (string.Format ("DELETE FROM {0};", GameDbController.FriendsInfoTableName));
	}
	
	public void UpdateFriendInfos (IEnumerable< SocialUserInfo > socialUserInfos)
	{
		_db.BeginTransaction ();
		foreach (var info in socialUserInfos)
		{
			UpdateFriendInfo (info);	
		}
		_db.EndTransaction ();
	}
	
	
	// inventory
	protected void InitInventoryTable ()
	{
		// Amount and lastSyncedAmount default to 0. itemId has no unique constraint, so writes
		// look for an existing row before choosing insert or update.
		_db.SafeCreateTable( GameDbController.InventoryTableName,
			new string[] { GameDbController.InventoryTableFields.ItemId, GameDbController.InventoryTableFields.Amount,
				GameDbController.InventoryTableFields.LastSyncedAmount },
			new string[] { "TEXT NOT NULL", "INTEGER NOT NULL DEFAULT 0", "INTEGER NOT NULL DEFAULT 0" } );
	}



	/// <summary>
	/// A syncedAmount below zero means lastSyncedAmount is left alone: an update writes only
	/// amount, and an insert writes 0. Example: a missing item with amount 3 and syncedAmount -1
	/// inserts (id, 3, 0). A present item with amount 7 and syncedAmount 5 updates both columns.
	/// </summary>
	public void SetAmountInInventory(string itemId, int amount, int syncedAmount = -1)
	{
		// Шаблон - делаем обновление в два захода, если данных нет в таблице - добавляем их.
		// Не придумал как ещё можно делать это на SQL =(

		var readerBefore = _db.SelectWhere(GameDbController.InventoryTableName,
		                                   string.Format("{0}='{1}'",
		                                                 GameDbController.InventoryTableFields.ItemId, EscapeSql(itemId)),
		                                   new string[] {});
		bool recordExists = readerBefore.Read();
		readerBefore.Close();

		if (!recordExists) 
		{
			_db.InsertInto(GameDbController.InventoryTableName, new[] {
				itemId, amount.ToString(), syncedAmount >= 0 ? syncedAmount.ToString() : "0"
			});
		}
		else 
		{	
			_db.Update(GameDbController.InventoryTableName,
			           syncedAmount >= 0
			           ? new string[] {
				GameDbController.InventoryTableFields.Amount,
				GameDbController.InventoryTableFields.LastSyncedAmount
			}
			: new string[] { GameDbController.InventoryTableFields.Amount },
			syncedAmount >= 0
			? new string[] { amount.ToString(), syncedAmount.ToString() }
			: new string[] { amount.ToString() },
			string.Format("{0}='{1}'", GameDbController.InventoryTableFields.ItemId, EscapeSql(itemId)));
		}
		
		// Runs after the row is written, so a listener that calls CountInInventory sees the new
		// amount.
		if (UpdateInventoryAction != null)
		{
			UpdateInventoryAction (itemId);
		}
	}
	
	public int CountInInventory(string itemId)
	{
		
		var reader = _db.SelectWhere(GameDbController.InventoryTableName, 
			string.Format("{0}='{1}'", GameDbController.InventoryTableFields.ItemId, EscapeSql(itemId)),
			new string[] { GameDbController.InventoryTableFields.Amount });
		// A missing item counts as 0.
		int result = !reader.Read() ? 0 : reader.GetInt32(0);
		reader.Close ();
		return result;
	}
	
	public int AddToInventory(string itemId, int count, bool withSync = false)
	{
		// Reads the amount and last synced amount in one query; a missing item starts from 0 and
		// 0. Example: amount 5, last synced 2 and count 3 with withSync give amount 8 and last
		// synced 5. Without withSync, last synced stays at 2.
		var syncInfo = GetInventoryItemInfo( itemId );
		int totalCount = syncInfo.Amount;

		totalCount += count;
		SetAmountInInventory(itemId, totalCount, withSync ? syncInfo.LastSyncAmount + count : -1);
		return totalCount;
	}
	
	public bool GetFromInventory(string itemId, int count)
	{
		// Returns false and writes nothing when stock is short, e.g. 2 in stock and count 3.
		// Otherwise it subtracts and leaves the synced amount as it is. A missing item has 0, so
		// any positive count fails.
		int itemsInInven = CountInInventory( itemId );
		if (itemsInInven < count)
			return false;
		
		SetAmountInInventory(itemId, itemsInInven - count, -1);
		
		return true;
	}
	
	public SyncInventoryInfo  GetInventoryItemInfo( string itemId )
	{
		var reader = _db.SelectWhere(GameDbController.InventoryTableName, 
			string.Format("{0}='{1}'", GameDbController.InventoryTableFields.ItemId, EscapeSql(itemId)),
			 new string[] {} );
		
		// Columns 1 and 2 are amount and lastSyncedAmount. A missing item yields a zero-filled
		// record rather than null, which AddToInventory relies on when it reads the fields
		// directly.
		var result = !reader.Read() ? new SyncInventoryInfo (itemId, 0, 0) : 
			new SyncInventoryInfo( itemId, reader.GetInt32(1), reader.GetInt32(2) );
		
		reader.Close();
		return result;
	}
	
	public List< SyncInventoryInfo > GetFullInventory()
	{
		var result = new List< SyncInventoryInfo >();
		var reader = _db.ReadFullTable(GameDbController.InventoryTableName);

		while (	reader.Read() )
		{
			result.Add( new SyncInventoryInfo( reader.GetString(0), reader.GetInt32(1), reader.GetInt32(2) ) );
		}

		reader.Close();
		return result;
	}

	// Levels
	protected void InitLevelsTable()
	{
		// This column order fixes the positions read elsewhere: 0 levelId, 1 score, 2 starsCount,
		// 3 unlockShowed, 4 needSync, 5 isBonus, 6 looseCount.
		_db.SafeCreateTable( GameDbController.LevelsTableName,
			new string[] { 
			GameDbController.LevelTableFields.LevelId,
			GameDbController.LevelTableFields.Score,
			GameDbController.LevelTableFields.StarsCount,
			GameDbController.LevelTableFields.UnlockShowed,
			GameDbController.LevelTableFields.NeedSynchronisation,
			GameDbController.LevelTableFields.IsBonus ,
			GameDbController.LevelTableFields.LoosesCount },
			new string[] { "INTEGER NOT NULL",
				"INTEGER NOT NULL",
				"INTEGER NOT NULL",
				"INTEGER NOT NULL",
				"INTEGER NOT NULL",
				"INTEGER NOT NULL",
				"INTEGER NOT NULL"
		} );

		// When the table is empty, seeds level 1 with every other field 0, so a fresh or cleared
		// database starts with a first level row.
		if (_db.RecordsCount(GameDbController.LevelsTableName) < 1)
		{
			_db.InsertInto( GameDbController.LevelsTableName, 
				new string[] { 1.ToString(), 0.ToString(), 0.ToString(), 0.ToString(), 0.ToString(), 0.ToString(), 0.ToString() } );
		}
	}
	
	//Получение данных
	public LevelInfo GetLevelInfo( int levelId )
	{
		SqliteDataReader reader = _db.SelectAllWhere( GameDbController.LevelsTableName,
			string.Format( "{0}='{1}'", GameDbController.LevelTableFields.LevelId, levelId ) );
		// Column 4 (needSync) is not carried into LevelInfo. Null means the level has no row yet.
		LevelInfo result = !reader.Read() ? null :
				new LevelInfo(levelId, reader.GetInt32(1), reader.GetInt32( 2 ), reader.GetBoolean (3), reader.GetBoolean(5), reader.GetInt32(6) );
		reader.Close();
		return result;
	}
	
	public List<LevelInfo> GetUnlockedLevelsInfos()
	{
		// Returns every stored level row; here a level counts as unlocked simply by having a row.
		SqliteDataReader reader = _db.ReadFullTable (GameDbController.LevelsTableName);
		var levelInfos = new List<LevelInfo>();
		while (reader.Read ())
		{
			levelInfos.Add (new LevelInfo (reader.GetInt32 (0),reader.GetInt32 (1), reader.GetInt32 (2), 
			                               reader.GetBoolean (3), reader.GetBoolean (5), reader.GetInt32 (6)));
		}
		reader.Close ();
		return levelInfos;
	}
	
	public List<LevelInfo> GetPerfectLevels()
	{
		// Perfect means exactly 3 stars. The text '3' is compared against an INTEGER column, and
		// SQLite's type affinity converts it.
		SqliteDataReader reader = _db.SelectAllWhere (GameDbController.LevelsTableName, 
			string.Format ("{0}='3'", GameDbController.LevelTableFields.StarsCount));
		var levelInfos = new List<LevelInfo>();
		while (reader.Read ())
		{
			levelInfos.Add (new LevelInfo (reader.GetInt32 (0), reader.GetInt32 (1), reader.GetInt32 (2),
			                               reader.GetBoolean (3), reader.GetBoolean (5), reader.GetInt32 (6)));
		}
		reader.Close ();
		return levelInfos;
	}
	
	
	public int GetLastUnlockedLevelIndex()
	{	
		// Takes the highest levelId among rows with isBonus 0, so bonus levels never move this
		// index.
		var query = string.Format("SELECT MAX({0}) as \"max_level\" FROM {1} WHERE {2}='0'", 
			GameDbController.LevelTableFields.LevelId, 
			GameDbController.LevelsTableName,
		    GameDbController.LevelTableFields.IsBonus);
		
		var reader = _db.ExecuteQuery(query);

		int result = !reader.Read() ? 1 : reader.GetInt32(0);
		
		reader.Close ();

		return result;
	}
	
	public int GetTotalStars()
	{
		// Sums stars over all rows, bonus levels included.
		var query = string.Format("SELECT SUM({0}) as \"stars_count\" FROM {1}", 
			GameDbController.LevelTableFields.StarsCount, 
			GameDbController.LevelsTableName);
		
		var reader = _db.ExecuteQuery(query);

		int result = !reader.Read() ? 0 : reader.GetInt32(0);
		
		reader.Close ();
		return result;
	}

	public void IncrementLevelLooses(int levelId)
	{
		// A level with no row starts from zeros, and UpdateLevelInfo then inserts it with
		// looseCount 1 and needSync 0 because it has no stars. For an existing row, score and
		// stars do not change, so the stored sync flag is kept.
		var info = GetLevelInfo (levelId) ?? new LevelInfo (levelId, 0, 0, false, false, 0);
		info.LooseCount++;
		UpdateLevelInfo (info, false);
	}
	
	//Установка данных
	public void UpdateLevelInfos( List<LevelInfo> infos, bool forceNotSync = false)
	{
		// The batch shares one transaction, and each level still goes through the merge in
		// UpdateLevelInfo.
		_db.BeginTransaction();
		foreach (var info in infos)
		{
			UpdateLevelInfo (info, forceNotSync);	
		}
		_db.EndTransaction();
	}
	
	public void UpdateLevelInfo (LevelInfo info, bool forceNotSync = false)
	{
		// Merges rather than overwrites: score, stars and looseCount keep the larger of old and
		// new, and unlockShowed stays set once set. isBonus is written only when the row is first
		// inserted.
		var old = GetLevelInfo (info.LevelId);
		if (old == null)
		{
			// A new row is flagged for sync (1) only when it has at least one star. A new row with
			// a score but no stars starts at 0.
			_db.InsertInto(GameDbController.LevelsTableName, new string[] { info.LevelId.ToString(), 
				info.Score.ToString(), info.StarsCount.ToString(), info.UnlockShowed ? "1" : "0", 
				info.StarsCount > 0 ? "1" : "0", info.IsBonus ?  "1" : "0", info.LooseCount.ToString() });
		}
		else
		{
			// Example: old score 1200 with 2 stars and new score 900 with 3 stars give score 1200
			// and stars 3.
			var score = Mathf.Max (old.Score, info.Score).ToString ();
			var loosesCount = Mathf.Max (old.LooseCount, info.LooseCount).ToString ();
			var startCount = Mathf.Max (old.StarsCount, info.StarsCount).ToString ();
			var unlockShowed = old.UnlockShowed || info.UnlockShowed ? "1" : "0"; 
			// A row is flagged for sync when stars or score strictly improve, unless forceNotSync is
			// set; otherwise it keeps its flag, so an improvement not yet synced stays flagged.
			var reader = _db.SelectWhere (GameDbController.LevelsTableName, string.Format ("{0}='{1}'", GameDbController.LevelTableFields.LevelId, info.LevelId),
				new string[] { GameDbController.LevelTableFields.NeedSynchronisation });
			// Read is not checked because GetLevelInfo just found this row. Example with
			// forceNotSync false: old 100 points and 1 star, new 150 and 1, gives 1. New 80 and 1
			// keeps the stored value, which may be 0, 1 or 2.
			reader.Read ();
			var needSync = forceNotSync == false && (info.StarsCount > old.StarsCount || info.Score > old.Score) ? "1" : reader.GetInt32 (0).ToString ();
			reader.Close ();
			
			_db.Update (GameDbController.LevelsTableName,
			            new string[] {
				GameDbController.LevelTableFields.Score,
				GameDbController.LevelTableFields.StarsCount,
				GameDbController.LevelTableFields.UnlockShowed,
				GameDbController.LevelTableFields.NeedSynchronisation,
				GameDbController.LevelTableFields.LoosesCount,
			}, 
			            new string[] { 
				score, 
				startCount,
				unlockShowed,
				needSync,
				loosesCount,
			},
			            string.Format ("{0}='{1}'", GameDbController.LevelTableFields.LevelId, info.LevelId));
			}
	}
	
	public List<LevelInfo> GetPlayerLevelsInfos (int from = 0, int to = int.MaxValue)
	{
		// The range on levelId is inclusive and sorted ascending; the defaults cover every level
		// with a non-negative id.
		var reader = _db.SelectAllWhere (GameDbController.LevelsTableName,
			string.Format ("{0}>='{1}' AND {0}<='{2}' ORDER BY {0} ASC",
			GameDbController.LevelTableFields.LevelId, from, to));
		var result = new List< LevelInfo > ();
		while (reader.Read ())
		{
			result.Add (new LevelInfo (reader.GetInt32 (0), reader.GetInt32 (1),
			                           reader.GetInt32 (2), reader.GetBoolean (3), reader.GetBoolean (5), reader.GetInt32 (6)));
		}
		reader.Close ();
		return result;
	}
	
	public List<LevelInfo> GetUnsyncedLevelsInfos()
	{
		// needSync works as a three-state marker: 0 synced, 1 changed, 2 handed out. Rows at 1 or
		// 2 are returned, then every 1 becomes 2. Rows already handed out are therefore returned
		// again until SetLevelsToSynced runs.
		var reader = _db.SelectAllWhere (GameDbController.LevelsTableName,
			string.Format ("{0}!='0'",
			GameDbController.LevelTableFields.NeedSynchronisation));
		var result = new List< LevelInfo > ();
		while (reader.Read ())
		{
			result.Add (new LevelInfo (reader.GetInt32 (0), reader.GetInt32 (1),
			                           reader.GetInt32 (2), reader.GetBoolean (3), reader.GetBoolean (5), reader.GetInt32 (6)));
		}
		reader.Close ();

		_db.Update (GameDbController.LevelsTableName,
			new string[] { GameDbController.LevelTableFields.NeedSynchronisation },
			new string[] { 2.ToString () },
			string.Format ("{0}='{1}'", GameDbController.LevelTableFields.NeedSynchronisation, 1));



		return result;
	}
	
	public void SetLevelsToSynced()
	{
		// Clears only rows still at 2. A level that improved after GetUnsyncedLevelsInfos was set
		// back to 1 by UpdateLevelInfo, so it stays pending for the next round.
		_db.Update (GameDbController.LevelsTableName,
			new string[] { GameDbController.LevelTableFields.NeedSynchronisation },
			new string[] { 0.ToString () },
			string.Format ("{0}='{1}'", GameDbController.LevelTableFields.NeedSynchronisation, 2));
	}
	
	public int StarsCount (int fromLevel, int toLevel)
	{
		// The range is inclusive. SUM over no rows gives NULL, which the DBNull check turns into
		// 0. Example: levels 1 to 3 with 3, 2 and 0 stars give 5.
		var query = string.Format("SELECT SUM({0}) as \"suns_count\" FROM {1} WHERE {2} >= '{3}' AND {2} <= '{4}'", 
			GameDbController.LevelTableFields.StarsCount, 
			GameDbController.LevelsTableName,
				GameDbController.LevelTableFields.LevelId,
				fromLevel, toLevel);

		var reader = _db.ExecuteQuery(query);
		
		int result = reader.Read() && !(reader.GetValue(0) is System.DBNull) ? reader.GetInt32(0) : 0;
		
		reader.Close ();
		return result;
	}

	// Money
	protected void InitMoneyTables()
	{
		// Money
		_db.SafeCreateTable (GameDbController.MoneyTableName, 
			new string[]{ GameDbController.MoneyTableFields.Amount, GameDbController.MoneyTableFields.SyncedAmount}, 
			new string[]{ "INTEGER NOT NULL", "INTEGER NOT NULL" } );

		// When empty, seeds the single money row with 30 as both amount and synced amount; all
		// money methods read or write that one row.
		if (_db.RecordsCount (GameDbController.MoneyTableName) < 1)
		{
			_db.InsertInto( GameDbController.MoneyTableName,
			               new string[]{ ( 30 ).ToString (), ( 30 ).ToString () } );
		}

		// Inap
		_db.SafeCreateTable( GameDbController.InapsTableName,
		    new string[] { GameDbController.InapsTableFields.ProductId, GameDbController.InapsTableFields.ValidationKey },
		    new string[] { "TEXT NOT NULL","TEXT NOT NULL" } );
	}

	public int GetMoney ()
	{
		var reader = _db.ReadFullTable (GameDbController.MoneyTableName);
		// Reads the first row without checking Read, relying on the row seeded by InitMoneyTables.
		reader.Read ();
		int retVal = reader.GetInt32 (0);
		reader.Close ();
		return retVal;
	}

    public KeyValuePair< int, int > GetMoneyInfo ()
    {
        var reader = _db.ReadFullTable( GameDbController.MoneyTableName );
        reader.Read();
        // Key is the current amount and Value is the synced amount.
        var kvp = new KeyValuePair< int, int >( reader.GetInt32( 0 ), reader.GetInt32( 1 ) );
        reader.Close();
        return kvp;
    }

    /// <summary>
    /// Example: with 30 current and 30 synced, adding 10 with withSync gives 40 and 40; without it,
    /// 40 and 30. A negative amount is added the same way.
    /// </summary>
    public int AddMoney( int amount, bool withSync = false )
	{
        var kvp = GetMoneyInfo ();
		int money = kvp.Key;
		money += amount;
        int syncedAmount = withSync ? kvp.Value + amount : -1;

        UpdateMoney( money, syncedAmount );

		return money;
	}

	public bool SpendMoney (int amount)
	{
		// A shortfall returns false without writing. Otherwise only the amount column changes,
		// because UpdateMoney gets the default -1.
		var money = GetMoney ();
		if (money < amount) {
			return false;
		} 

		UpdateMoney (money - amount);
		return true;
	}

    public void UpdateMoney( int newAmount, int syncedAmount = -1 )
    {
        // A null where clause updates every row in the table, which is the single seeded row. A
        // syncedAmount below zero leaves the synced column untouched.
        _db.Update( GameDbController.MoneyTableName,
           syncedAmount >= 0
           ? new string[] { GameDbController.MoneyTableFields.Amount, GameDbController.MoneyTableFields.SyncedAmount }
           : new string[] { GameDbController.MoneyTableFields.Amount },
           syncedAmount >= 0
           ? new string[] { newAmount.ToString(), syncedAmount.ToString() }
           : new string[] { newAmount.ToString() },
           null );
    }

	public int GetLastSyncedMoney ()
	{
		var reader = _db.ReadFullTable( GameDbController.MoneyTableName );
		reader.Read ();
		// Column 1 is the synced amount.
		int retVal = reader.GetInt32 (1);
		reader.Close ();
		return retVal;
	}

	//Inapp
	public void AddNotValidatedInap( InapDBInfo inap )
	{
		AddNotValidatedInap( inap.ProductId, inap.ValidationKey );
	}
	
	public void AddNotValidatedInap( string productId, string validationKey )
	{
		// Rows are not unique, so adding the same product and key twice stores two rows, and
		// RemoveNotValidatedInap later deletes both.
		_db.InsertInto( InapsTableName, new string [] { productId, validationKey } );
	}
	
	public List< InapDBInfo > GetNotValidatedInaps()
	{
		var result = new List< InapDBInfo >();
		var reader = _db.ReadFullTable( InapsTableName );
		
		while( reader.Read() )
		{
			// Returns every pending purchase; the list is empty when none remain.
			result.Add( new InapDBInfo( reader.GetString(0), reader.GetString(1) ) );
		}
		
		reader.Close();
		
		return result;
	}
	
	public void RemoveNotValidatedInap( InapDBInfo inap )
	{
		RemoveNotValidatedInap( inap.ProductId, inap.ValidationKey );
	}
	
	public void RemoveNotValidatedInap( string productId, string validationKey )
	{
		// Deletes every row matching both product id and key, with both values escaped.
		_db.Execute( string.Format( "DELETE FROM {0} WHERE {1}='{2}' AND {3}='{4}';", InapsTableName,
			GameDbController.InapsTableFields.ProductId, EscapeSql( productId ),
			    GameDbController.InapsTableFields.ValidationKey, EscapeSql( validationKey ) ) );
	}


	//Player
	protected void InitPlayerTable()
	{
		_db.SafeCreateTable( GameDbController.PlayerTableName,
			new string[] { GameDbController.PlayerTableFields.SoundIsEnabled, 
				GameDbController.PlayerTableFields.MusicIsEnabled,
				GameDbController.PlayerTableFields.LevelIndex,
			    GameDbController.PlayerTableFields.Lifes},
			new string[] { "INTEGER", "INTEGER", "INTEGER", "INTEGER"} );
		
		// When empty, seeds sound on, music on, level index 1 and lifes 1.
		if (_db.RecordsCount(GameDbController.PlayerTableName) < 1)
		{
			_db.InsertInto( GameDbController.PlayerTableName,
				new string[] { 1.ToString(), 1.ToString(), 1.ToString(), 1.ToString() } );
		}
	}
	
	//Получение информации о игроке
	public PlayerInfo GetPlayerInfo()
	{
		var reader = _db.ReadFullTable(GameDbController.PlayerTableName);
		
		PlayerInfo result = null;
		
		if (reader.Read())
		{
			// Any nonzero stored value reads as enabled.
			result = new PlayerInfo( reader.GetInt32(0) == 0 ? false : true, reader.GetInt32(1) == 0 ? false : true, reader.GetInt32(2), reader.GetInt32(3));
		}
		
		reader.Close();
		return result;
	}
	
	//Обновление информации о игроке
	public void UpdatePlayerInfo(PlayerInfo info)
	{
		// Inserts only when no row exists. Otherwise the null where clause updates every row,
		// which after InitPlayerTable is the single seeded one.
		PlayerInfo playerInfo = GetPlayerInfo();
		
		if (playerInfo == null)
		{
			_db.InsertInto( GameDbController.PlayerTableName,
				new string[] { info.SoundIsEnabled ? "1" : "0", 
					info.MusicIsEnabled ? "1" : "0",
					info.CurentLevelIndex.ToString(), info.Lifes.ToString() } );
			return;
		}
		
		_db.Update( GameDbController.PlayerTableName, 
		           new string[] { GameDbController.PlayerTableFields.SoundIsEnabled, 
			GameDbController.PlayerTableFields.MusicIsEnabled,
		    GameDbController.PlayerTableFields.LevelIndex,
		    GameDbController.PlayerTableFields.Lifes},
		           new string[] { info.SoundIsEnabled ? "1" : "0", 
			info.MusicIsEnabled ? "1" : "0",
		    info.CurentLevelIndex.ToString(), info.Lifes.ToString() }, null );

	}



	protected void InitStringQueueTable()
	{
		_db.SafeCreateTable( GameDbController.StringQueueTableName, 
			new string[] { GameDbController.StringQueueTableFields.Record }, new string[] { "TEXT NOT NULL"} );
	}

	public void PushString (string str)
	{
		// Appends a record. The table has no id column, so rows are told apart by SQLite's
		// built-in rowid.
		_db.InsertInto( GameDbController.StringQueueTableName, new string[] { str } );
	}

	public bool HasStrings ()
	{
		int count = _db.RecordsCount (GameDbController.StringQueueTableName);
		return (count > 0);
	}

	public string PopString ()
	{
		// Reads one row with its rowid and later deletes that exact row, so a popped record is
		// removed even when other rows hold the same text. Returns null when the queue is empty.
		var query = string.Format( "SELECT rowid, {1} FROM {0} LIMIT 1;",
			GameDbController.StringQueueTableName, GameDbController.StringQueueTableFields.Record );
		
		var reader = _db.ExecuteQuery (query);

		string outRecord = null;
		int recordId = 0;

		if (reader.Read ()) {
			outRecord = reader.GetString(1);
			recordId = reader.GetInt32(0);
		}

		// The reader is closed before the delete runs, so the select is finished before its row is
		// removed.
		reader.Close();
		
		if (outRecord != null) {
			_db.DeleteWhere (GameDbController.StringQueueTableName, 
				string.Format ("rowid='{0}'", recordId));
		}
	
		return outRecord;
	}

	protected void InitUnsyncedEventsTable()
	{
		_db.SafeCreateTable( GameDbController.UnsyncedEventsTableName,
            new string[] { GameDbController.UnsyncedEventsTableFields.Id, 
				GameDbController.UnsyncedEventsTableFields.Event }, new string[] {
					"INTEGER PRIMARY KEY AUTOINCREMENT", "TEXT NOT NULL"} );
	}


	public void PushUnsyncedEvent (string eventStr)
	{
		// Passing null for the AUTOINCREMENT id lets SQLite assign the next id, which is larger
		// than any id handed out before.
		_db.InsertInto( GameDbController.UnsyncedEventsTableName, new string[] { null, eventStr } );
	}

	public List <string> GetUnsyncedEvents (ref int lastEventId)
	{
		// Reads all events in id order and leaves lastEventId at the highest id read; on an empty
		// table lastEventId keeps the caller's value. Example: ids 4, 5 and 9 give three strings
		// and lastEventId 9.
		var reader = _db.ReadFullTableOrderedBy (GameDbController.UnsyncedEventsTableName, 
		            GameDbController.UnsyncedEventsTableFields.Id);
		
		var result = new List<string>();
		while (	reader.Read() )
		{	
			result.Add( reader.GetString( 1 ) );
			lastEventId = reader.GetInt32 (0);
		}
		
		reader.Close();
		return result;
	}

	public void ClearUnsyncedEvents (int toEventId)
	{
		// Deletes events up to and including toEventId, so events pushed after the read (higher
		// ids) survive. Passing 9 from the example removes ids 4, 5 and 9.
		_db.DeleteWhere(GameDbController.UnsyncedEventsTableName,
		                string.Format ("{0}<='{1}'",
		               GameDbController.UnsyncedEventsTableFields.Id, toEventId.ToString ()));
	}

	public static GameDbController Instance
    {
        get {
				
			// The first access builds the instance, which opens the database and runs the version
			// check and table setup. After CloseAll, the next access builds a fresh one.
			return _instance ?? ( _instance = new GameDbController() ); 
		}
    }
	
	private void UpdateDataBaseToCurrentVersion()
	{		
		// DBVersion returns 1 when the table has no row. A fresh database has
		// CurrentDatabaseVersion inserted by InitVersionTable, so it returns here at once.
		int databaseVersion = DBVersion ();
		if (databaseVersion == CurrentDatabaseVersion )
		{
			return;
		}

		// In debug builds a mismatch passes the connection to GameDBUpdateHelper.ClearDBDebug and
		// then stores the current version directly. In other builds the stored version goes to
		// UpdateDBScheme, and this method writes no version on that path.
		if( Debug.isDebugBuild ) 
		{
			GameDBUpdateHelper.ClearDBDebug( _db );
			_db.Update( GameDbController.VersionTableName, 
				           new string[] { GameDbController.VersionTableFields.Version }, 
			           new string[] { CurrentDatabaseVersion.ToString() }, null );
			return;
		}

		GameDBUpdateHelper.UpdateDBScheme(databaseVersion, _db);
	}

	/// <summary>
	/// When low is true the Player table is kept. Every other game table is dropped, and InitTables
	/// recreates them with their seed rows (level 1, money 30). The Version table is not dropped
	/// here.
	/// </summary>
	public void ReinitDB ( bool low )
	{
		if( !low )
		{
			_db.Execute( "DROP TABLE IF EXISTS Player" );
		}

		_db.Execute( "DROP TABLE IF EXISTS Levels" );
		_db.Execute( "DROP TABLE IF EXISTS FriendsProgress" );
		_db.Execute( "DROP TABLE IF EXISTS FriendsInfo" );
		_db.Execute( "DROP TABLE IF EXISTS Inventory" );
		_db.Execute( "DROP TABLE IF EXISTS UnsyncedEvents" );
		_db.Execute( "DROP TABLE IF EXISTS AppFlags" );
		_db.Execute( "DROP TABLE IF EXISTS StringQueue" );
		_db.Execute( "DROP TABLE IF EXISTS Money" );
		_db.Execute( "DROP TABLE IF EXISTS Inaps" );

		InitTables();
	}

	public void ClearProgress () {
		// Drops only these five tables; Player, AppFlags, StringQueue, UnsyncedEvents, Inaps and
		// Version remain. InitTables then recreates the dropped ones, so money returns to 30 and
		// levels to the single level 1 row.
		_db.Execute( "DROP TABLE IF EXISTS Levels" );
		_db.Execute( "DROP TABLE IF EXISTS FriendsProgress" );
		_db.Execute( "DROP TABLE IF EXISTS FriendsInfo" );
		_db.Execute( "DROP TABLE IF EXISTS Inventory" );
		_db.Execute( "DROP TABLE IF EXISTS Money" );
		
		InitTables();
	}
	
	private void InitVersionTable() 
	{
		_db.SafeCreateTable( GameDbController.VersionTableName, 
			           new string[] { GameDbController.VersionTableFields.Version }, new string[] { "INTEGER NOT NULL"} );
		
		// Inserts the current version only when the table is empty, so a database that already has
		// a row keeps its stored version for the migration check.
		if (_db.RecordsCount (GameDbController.VersionTableName) <= 0)
		{
			_db.InsertInto( GameDbController.VersionTableName, 
				new string[] { CurrentDatabaseVersion.ToString () } );
		}
	}

	/// <summary>
	/// Seeding steps run only on empty tables, so calling this again after ReinitDB or
	/// ClearProgress adds no extra default rows to tables that kept their data.
	/// </summary>
	private void InitTables()
	{
		InitPlayerTable();
		InitLevelsTable();
		InitFriendsTables();
		InitInventoryTable();
		InitAppFlagsTable();
		InitStringQueueTable();
		InitMoneyTables();
		InitUnsyncedEventsTable ();
	}

	public void Close () {
		// Keeps this instance and its DbAccess; CloseAll also clears both references so that
		// Instance opens a new connection.
		_db.CloseSqlConnection();
	}
	
	public void CloseAll()
	{
		_db.CloseSqlConnections ();
		_db = null;
		_instance = null;
	}
	
	public int DBVersion()
	{
		var reader = _db.ReadFullTable(GameDbController.VersionTableName);
		// Defaults to 1 when the Version table is empty; only the first row is read.
		int version = 1;
		if (reader.Read())
		{
			version = reader.GetInt32(0);
		}
		reader.Close();
		return version;
	}
}
