/// <summary>
/// Wipes the local game database for debugging, and moves the schema forward through migration
/// methods found by reflection, recording each version after its migration runs.
/// </summary>
public static class GameDBUpdateHelper {
	public static void ClearDBDebug(DbAccess db) {
		db.Execute("DROP TABLE IF EXISTS Levels");
		db.Execute("DROP TABLE IF EXISTS FriendsProgress");
		db.Execute("DROP TABLE IF EXISTS FriendsInfo");
		db.Execute("DROP TABLE IF EXISTS Inventory");
		db.Execute("DROP TABLE IF EXISTS Player");
		db.Execute("DROP TABLE IF EXISTS AppFlags");
		db.Execute("DROP TABLE IF EXISTS StringQueue");
		db.Execute("DROP TABLE IF EXISTS Money");
		db.Execute("DROP TABLE IF EXISTS Inaps");
		db.Execute("DROP TABLE IF EXISTS UnsyncedEvents");
		UnityEngine.Caching.CleanCache();
	}
	
	/// <summary>
	/// Version 1 returns at once; otherwise the loop applies each version above currentVersion up
	/// to 1 in ascending order.
	/// </summary>
	public static void UpdateDBScheme(int currentVersion, DbAccess db) {
		if (currentVersion == 1) {
			return;
		}
		
		var updater = new DBSchemeUpdater(db);
		for (int i = currentVersion + 1; i <= 1; i++) {
			UpdateDBSchemeToVersion(updater, db, i);
		}
	}
	
	static void UpdateDBSchemeToVersion(DBSchemeUpdater updater, DbAccess db, int version) {
		// The method is looked up by name, so a missing UpdateDBSchemeToVersionN makes GetMethod
		// return null and Invoke throw. The version row is written only after the migration
		// returns.
		typeof(DBSchemeUpdater).GetMethod("UpdateDBSchemeToVersion" + version).Invoke(updater, null);
		db.Update("Version", new[] {GameDbController.VersionTableFields.Version}, new[] {version.ToString()}, null);
	}
	
	class DBSchemeUpdater {
		DbAccess _db;

		public DBSchemeUpdater(DbAccess db) {
			_db = db;
		}
		
		public void UpdateDBSchemeToVersion2() {
		}
	}
}
