using System;
using System.Collections.Generic;
using System.Linq;
using MaterialClient.DB;
using SQLite;

namespace MaterialClient.Common
{
    /// <summary>
    /// Schema and batch helpers over a sqlite-net connection of the local store.
    /// </summary>
    public static class DbExtensions
    {
        public static bool IsTableExistSqlite(SQLiteConnection db, string tableName)
        {
            return db.ExecuteScalar<int>("select count(*) from sqlite_master where type='table' and name=?", tableName) > 0;
        }

        /// <summary>
        /// One InsertOrReplace per item, as MaterialSqliteDB.InsertOrReplace writes them.
        /// </summary>
        public static void InsertOrReplaceAll<T>(this SQLiteConnection db, IList<T> objList)
        {
            MaterialSqliteDB.InsertOrReplace(db, objList);
        }
    }

    public static class DataTableExtensions
    {
        /// <summary>
        /// SQLite column names ignore case, so the match does too.
        /// </summary>
        public static bool ColumnExists(SQLiteConnection db, string tableName, string columnName)
        {
            return db.GetTableInfo(tableName).Any(c => string.Equals(c.Name, columnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
