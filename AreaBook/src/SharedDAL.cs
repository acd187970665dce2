/*
 * Gives the app one sqlite-net connection on AreaBook.db3 in the local application data folder,
 * behind ISecureDatabase. GetDb opens it on the first call, under a lock so that concurrent first
 * calls share one connection, and returns that same object after that. Query loads whole tables
 * into memory, and TruncateAll empties only the mapped tables that exist in the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace AreaBook
{
    public interface ISecureDatabase
    {
        /// <summary>
        /// All rows of the table, for LINQ in memory: callers filter on list properties and parsed
        /// ids, which SQL can't do.
        /// </summary>
        IEnumerable<T> Query<T>() where T : new();
        void CreateTable<T>() where T : new();
        int DeleteAll<T>();
        int InsertOrReplace(object obj);
        int InsertOrReplaceAll(IEnumerable objects);
        int Delete<T>(T objectToDelete);
        void TruncateAll();
    }

    /// <summary>
    /// One sqlite-net connection on a file in the app's data folder.
    /// </summary>
    public static class SharedDAL
    {
        static readonly object _lock = new object();
        static ISecureDatabase _db;

        public static ISecureDatabase GetDb()
        {
            lock (_lock) {
                if (_db == null) {
                    // SpecialFolderOption.Create makes the folder when it is missing, so that
                    // opening the database file does not fail on a new device.
                    var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    _db = new SecureDatabase(Path.Combine(folder, "AreaBook.db3"));
                }
                return _db;
            }
        }

        /// <summary>
        /// Empties every table the app has made.
        /// </summary>
        public static void TruncateAll()
        {
            GetDb().TruncateAll();
        }

        class SecureDatabase : ISecureDatabase
        {
            readonly SQLiteConnection _connection;

            public SecureDatabase(string path)
            {
                _connection = new SQLiteConnection(path);
            }

            /// <summary>
            /// ToList reads the whole table at once, so the result no longer depends on the
            /// connection.
            /// </summary>
            public IEnumerable<T> Query<T>() where T : new() => _connection.Table<T>().ToList();
            public void CreateTable<T>() where T : new() => _connection.CreateTable<T>();
            public int DeleteAll<T>() => _connection.DeleteAll<T>();
            public int InsertOrReplace(object obj) => _connection.InsertOrReplace(obj);
            /// <summary>
            /// The "OR REPLACE" extra turns each insert into INSERT OR REPLACE, so a row whose
            /// primary key already exists is overwritten instead of failing the batch.
            /// </summary>
            public int InsertOrReplaceAll(IEnumerable objects) => _connection.InsertAll(objects, "OR REPLACE");
            public int Delete<T>(T objectToDelete) => _connection.Delete(objectToDelete);

            public void TruncateAll()
            {
                // TableMappings lists each type this connection has mapped. GetTableInfo returns
                // no columns for a table that is not in the file, so those mappings are skipped
                // and DeleteAll never runs on a missing table.
                foreach (var map in _connection.TableMappings.ToList().Where(m => _connection.GetTableInfo(m.TableName).Any())) {
                    _connection.DeleteAll(map);
                }
            }
        }
    }
}
