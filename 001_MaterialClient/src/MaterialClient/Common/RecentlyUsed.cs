/*
 * Reads and deletes a user's recently used rows in the local SQLite store, opening a new
 * connection for each call and disposing it afterwards. Both methods return a success result;
 * errors surface as exceptions.
 */
using System;
using System.Collections.Generic;
using MaterialClient.DB;
using MaterialClient.Models;

namespace MaterialClient.Common
{
    /// <summary>
    /// Recently used materials: the MaterialFavoriteHit rows of HitsType 2 that
    /// MaterialSqliteDB.SaveMaterialRecentlyUsed writes.
    /// </summary>
    public static class RecentlyUsed
    {
        public static ClientOptions LoadRecentlyUsed(Guid userId, out List<MaterialFavoriteHit> list, bool newestFirst)
        {
            using (var db = MaterialSqliteDB.getSQLiteConnection())
            {
                // newestFirst only flips the CreateTime sort direction; the user id is the query's
                // one argument.
                var sql = "select * from MaterialFavoriteHit where HitsType = 2 and UserId=@1 order by CreateTime " + (newestFirst ? "desc" : "asc");
                list = db.Query<MaterialFavoriteHit>(sql, userId);
                return new ClientOptions(true);
            }
        }

        public static ClientOptions DeleteRecentlyUsed(List<MaterialFavoriteHit> list)
        {
            using (var db = MaterialSqliteDB.getSQLiteConnection())
            {
                // Each row is deleted by its primary key, one statement per row; an empty list
                // deletes nothing.
                foreach (var item in list)
                    db.Delete(item);
                return new ClientOptions(true);
            }
        }
    }
}
