using System;
using System.IO;
using ALDEFEN.Mobile.Contracts.Data;

using ALDEFEN.Mobile.Internals;
using SQLite.Net.Async;
using SQLite.Net;
using SQLite.Net.Platform.XamarinAndroid;

namespace ALDEFEN.Mobile.Droid.Data
{
	/// <summary>
	/// Builds the async SQLite connection on a database file under the app's documents folder.
	/// </summary>
	public class Database_Android : IDatabase
	{
		public Database_Android()
		{
		}

		public SQLiteAsyncConnection GetDbAsyncConnection()
		{
            var sqliteFilename = MobileConstants.InternalConstants.DataBaseFileName;
			string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); // Documents folder
			var path = Path.Combine(documentsPath, sqliteFilename);
            var platform = new SQLitePlatformAndroid();
            // Dates are stored as ticks, so stored values must be read back with the same setting.
            var connectionString = new SQLiteConnectionString(path, storeDateTimeAsTicks: true);
            var sqliteConnectionWithLock = new SQLiteConnectionWithLock(platform, connectionString);
            // The factory always returns the same locked connection, so all async calls share one
            // connection.
            var connection = new SQLiteAsyncConnection(() => sqliteConnectionWithLock);

            return connection;
		}
	}
}
