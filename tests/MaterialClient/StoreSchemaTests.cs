/*
 * Checks that MaterialIO.CheckSql creates and upgrades the SQLite store whose file name
 * MaterialSqliteDB.dbname gives. StoreTestBase points that name into a new temp folder for each
 * test. Results are read through MaterialIO loaders and by raw queries on a connection from
 * getSQLiteConnection. The using blocks close that connection before CheckSql runs again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MaterialClient.DB;
using MaterialClient.IO;
using MaterialClient.Models;
using Xunit;

namespace Tests.MaterialStore
{
    [Collection("Store")]
    public class StoreSchemaTests : StoreTestBase
    {
        /// <summary>An empty folder gets every table and the one default category, once.</summary>
        [Fact]
        public void CheckSqlCreatesTheStoreInAnEmptyFolder()
        {
            Assert.True(CheckSql());
            // A second run still reports true and adds no second default category, as the single
            // category below shows.
            Assert.True(CheckSql());

            var categories = new List<MaterialCategory>();
            MaterialIO.LoadCategory(false, ref categories);
            Assert.Equal("默认分类", Assert.Single(categories).CategoryCnName);
            using (var db = MaterialSqliteDB.getSQLiteConnection())
            {
                // sqlite_master lists each table name of the store.
                var tables = db.QueryScalars<string>("select name from sqlite_master where type='table'");
                foreach (var table in new[] { "Material", "MaterialFile", "MemberMaterial", "Tag", "TagMaterial", "MaterialCategory", "MaterialFavoriteHit", "SavePathSetting", "MaterialGroupInfo", "MaterialGroupMapping", "SaveSetting", "ItemInfo" })
                    Assert.Contains(table, tables);
                Assert.Contains(db.GetTableInfo("Material"), c => c.Name == "SampleAttach");
            }
        }

        /// <summary>An older store gets the columns added since, and its rows an empty SampleAttach.</summary>
        [Fact]
        public void CheckSqlUpgradesAnOlderStore()
        {
            // Builds tables in an older shape, without the later columns, before CheckSql first
            // runs.
            using (var db = MaterialSqliteDB.getSQLiteConnection())
            {
                db.Execute("create table Material (MaterialId varchar(36) primary key, MaterialName text)");
                db.Execute("insert into Material (MaterialId, MaterialName) values ('1', 'old')");
                db.Execute("create table SaveSetting (Id varchar(36) primary key)");
                db.Execute("insert into SaveSetting (Id) values ('1')");
                db.Execute("create table SavePathSetting (Id varchar(36) primary key)");
                db.Execute("create table MaterialFile (MaterialFileId varchar(36) primary key)");
            }

            Assert.True(CheckSql());

            using (var db = MaterialSqliteDB.getSQLiteConnection())
            {
                // The added SampleAttach column is filled with "[]" for the row already stored.
                Assert.Equal("[]", db.ExecuteScalar<string>("select SampleAttach from Material"));
                // The existing SaveSetting row gets CheckClearCacheOnRun set to 1.
                Assert.Equal(1, db.ExecuteScalar<int>("select CheckClearCacheOnRun from SaveSetting"));
                Assert.Contains(db.GetTableInfo("SavePathSetting"), c => c.Name == "SavePathType");
                Assert.Contains(db.GetTableInfo("MaterialFile"), c => c.Name == "VideoPath");
            }
        }

        [Fact]
        public void CheckSqlFailsOnAnUnreadableStoreFile()
        {
            // Fills the store file's path with 4096 'x' characters, so the file is not a readable
            // database.
            File.WriteAllText(MaterialSqliteDB.dbname + ".db", new string('x', 4096));
            // CheckSql reports the failure as false rather than throwing.
            Assert.False(CheckSql());
        }
    }
}
