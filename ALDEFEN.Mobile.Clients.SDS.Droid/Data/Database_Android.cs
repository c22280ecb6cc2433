/*
 * Opens the app's SQLite database as an async connection, with the file named in the shared
 * constants placed in the folder that MyDocuments resolves to on the device.
 */
using System;
using System.IO;
using ALDEFEN.Mobile.Contracts.Data;

using ALDEFEN.Mobile.Internals;
using SQLite;

namespace ALDEFEN.Mobile.Droid.Data
{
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
            // Dates are stored as integer ticks, so every connection to this file needs the same
            // setting to read them back.
            var connectionString = new SQLiteConnectionString(path, storeDateTimeAsTicks: true);
            // All async calls share one locked connection per connection string.
            return new SQLiteAsyncConnection(connectionString);
		}
	}
}
