/*
 * Each public method builds parameterized SQL text and runs it through Execute or Query, which
 * open a fresh connection per statement from the static connection string that Connect sets.
 * Statements are not grouped in a transaction, so a failure part way leaves earlier statements
 * applied. Rows are written by Replace, which takes table and column names from sqlite-net's
 * TableMapping of the model type, and read back by Query, which matches columns to properties by
 * name. Until one of the methods taking server values has run, no connection string is set.
 */
using MaterialClient.Models;
using MaterialClient.Net;
using MySqlConnector;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MaterialClient.DB
{
    using MaterialClient.Common;

    /// <summary>
    /// MySql数据库: the local store's tables and columns (sqlite-net's mapping of the models) on a
    /// MySQL server. CheckSql, CreateTable, UpdateTable and LoadSavePathSettingList with a server
    /// connect to it; every other method uses the server they connected to last.
    /// </summary>
    public class MaterialMysqlDB
    {
        /// <summary>
        /// Shared by every call and thread; each Connect replaces it.
        /// </summary>
        private static string connectionString;

        /// <summary>
        /// The store's tables, in MaterialSqliteDB.CheckSql's order.
        /// </summary>
        private static readonly Type[] tables =
        {
            typeof(ReplaceRule), typeof(SearchRecord), typeof(Material), typeof(MaterialCategory),
            typeof(SavePathSetting), typeof(SaveSetting), typeof(DefaultIconInfo), typeof(DefaultFrameInfo),
            typeof(MaterialFile), typeof(MemberMaterial), typeof(TagMaterial), typeof(TagInfo),
            typeof(MaterialFavoriteHit), typeof(MaterialGroupInfo), typeof(MaterialGroupMapping), typeof(ItemInfo)
        };

        /// <summary>
        /// The columns MaterialSqliteDB.CheckSql adds with ALTER TABLE: table, column, definition.
        /// </summary>
        private static readonly string[][] addedColumns =
        {
            new[] { "SaveSetting", "CheckClearCacheOnRun", "tinyint(1) not null default 1" },
            new[] { "Material", "SampleAttach", "text" },
            new[] { "SavePathSetting", "SavePathType", "int not null default 0" },
            new[] { "MaterialFile", "VideoPath", "text" }
        };

        #region 连接与执行
        /// <summary>
        /// Only builds the string from the four values; nothing is opened here, so bad values fail
        /// at the next Execute or Read.
        /// </summary>
        private static void Connect(string server, string database, string user, string pwd)
        {
            connectionString = new MySqlConnectionStringBuilder { Server = server, Database = database, UserID = user, Password = pwd }.ConnectionString;
        }

        private static MySqlCommand Command(MySqlConnection db, string sql, object[] args)
        {
            var command = new MySqlCommand(sql, db);
            for (int i = 0; i < args.Length; i++)
            {
                var value = args[i];
                if (value is Guid)
                    value = value.ToString();
                else if (value is Enum)
                    value = Convert.ToInt32(value);
                command.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Returns the affected row count, which callers test to decide success.
        /// </summary>
        private static int Execute(string sql, params object[] args)
        {
            using (var db = new MySqlConnection(connectionString))
            {
                db.Open();
                return Command(db, sql, args).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// readRow runs once per row while the reader is open, so it must copy what it needs before
        /// returning; the connection closes after the last row.
        /// </summary>
        private static void Read(string sql, object[] args, Action<MySqlDataReader> readRow)
        {
            using (var db = new MySqlConnection(connectionString))
            {
                db.Open();
                using (var reader = Command(db, sql, args).ExecuteReader())
                    while (reader.Read())
                        readRow(reader);
            }
        }

        /// <summary>
        /// Each row fills the properties whose column names match the result's, ignoring case.
        /// </summary>
        private static List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            // sqlite-net's mapping of T supplies column names and types, the same mapping Replace
            // and CreateTable use, so names written match names read.
            var map = new TableMapping(typeof(T));
            var list = new List<T>();
            Read(sql, args, reader =>
            {
                var item = new T();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Result columns with no matching property, and NULL values, are skipped,
                    // leaving the property at its default.
                    var column = map.Columns.FirstOrDefault(c => string.Equals(c.Name, reader.GetName(i), StringComparison.OrdinalIgnoreCase));
                    if (column == null || reader.IsDBNull(i))
                        continue;
                    var value = reader.GetValue(i);
                    // char(36) text is parsed back into a Guid, numbers become enum values, and
                    // anything else goes through ChangeType, which throws when a value cannot
                    // convert to the property's type.
                    if (column.ColumnType == typeof(Guid))
                        value = value is Guid ? value : Guid.Parse(value.ToString());
                    else if (column.ColumnType.IsEnum)
                        value = Enum.ToObject(column.ColumnType, Convert.ToInt32(value));
                    else
                        value = Convert.ChangeType(value, column.ColumnType);
                    column.SetValue(item, value);
                }
                list.Add(item);
            });
            return list;
        }

        /// <summary>
        /// Adds value to args and returns its parameter name.
        /// </summary>
        private static string Arg(List<object> args, object value)
        {
            // The name follows the list's count: with two values already present, the new one
            // becomes @p2, so SQL text must be built in the same order values are added.
            args.Add(value);
            return "@p" + (args.Count - 1);
        }

        /// <summary>
        /// MySQL's REPLACE, as sqlite-net's InsertOrReplace: the row with the same key is replaced.
        /// </summary>
        private static void Replace(object item)
        {
            var map = new TableMapping(item.GetType());
            var args = new List<object>();
            // Values are gathered first, and both lines walk map.Columns in the same order, so
            // column i lines up with @pi.
            var values = string.Join(",", map.Columns.Select(c => Arg(args, c.GetValue(item))));
            var names = string.Join(",", map.Columns.Select(c => "`" + c.Name + "`"));
            // REPLACE deletes the row with the same primary key and inserts the new one, so any
            // table column that is not in the model goes back to its default.
            Execute(string.Format("replace into `{0}` ({1}) values ({2})", map.TableName, names, values), args.ToArray());
        }

        private static void ReplaceAll(System.Collections.IEnumerable items)
        {
            // A null list counts as nothing to write.
            if (items == null)
                return;
            foreach (var item in items)
                Replace(item);
        }

        /// <summary>
        /// Writes the lists one after another. If one throws, the lists written stay, the error is
        /// logged under logName and false is returned.
        /// </summary>
        private static bool ReplaceAll(string logName, params System.Collections.IEnumerable[] lists)
        {
            try
            {
                foreach (var list in lists)
                    ReplaceAll(list);
                return true;
            }
            catch (Exception ex)
            {
                Log.Instance(logName).WriteError(ex);
                return false;
            }
        }

        private static HashSet<string> ColumnNames(string table)
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // information_schema lists columns of the current database only; an empty set means
            // the table does not exist, which CreateTable relies on.
            Read("select column_name from information_schema.columns where table_schema = database() and table_name = @p0", new object[] { table }, reader => names.Add(reader.GetString(0)));
            return names;
        }

        /// <summary>
        /// A string key gets varchar(255) because MySQL cannot use an unbounded text column as a
        /// primary key without a length; any type not listed falls back to double.
        /// </summary>
        private static string MySqlType(TableMapping.Column column)
        {
            var type = column.ColumnType;
            if (type == typeof(Guid))
                return "char(36)";
            if (type == typeof(string))
                return column.IsPK ? "varchar(255)" : "text";
            if (type == typeof(bool))
                return "tinyint(1)";
            if (type == typeof(int) || type.IsEnum)
                return "int";
            if (type == typeof(long))
                return "bigint";
            if (type == typeof(decimal))
                return "decimal(18,4)";
            // datetime(6) keeps fractional seconds to the microsecond.
            if (type == typeof(DateTime))
                return "datetime(6)";
            return "double";
        }
        #endregion

        #region 安装检测与创建
        /// <summary>
        /// Creates the tables the database lacks; the default category goes in with a new
        /// MaterialCategory table, as in MaterialSqliteDB.CheckSql.
        /// </summary>
        public static ClientOptions CreateTable(string server, string database, string user, string pwd)
        {
            try
            {
                Connect(server, database, user, pwd);
                foreach (var type in tables)
                {
                    var map = new TableMapping(type);
                    // A table with any columns counts as existing and is left as is; UpdateTable
                    // adds what it lacks.
                    if (ColumnNames(map.TableName).Count > 0)
                        continue;
                    var columns = string.Join(",", map.Columns.Select(c => "`" + c.Name + "` " + MySqlType(c)));
                    // The key is the property sqlite-net maps as the model's primary key.
                    Execute(string.Format("create table `{0}` ({1}, primary key (`{2}`))", map.TableName, columns, map.PK.Name));
                    // The default category is written only when this table was just created, so a
                    // rerun never adds a second one.
                    if (type == typeof(MaterialCategory))
                        Replace(new MaterialCategory { CreateTime = DateTime.Now, IsCustom = false, ModifyTime = DateTime.Now, CategoryCnName = "默认分类" });
                }
                return new ClientOptions(true);
            }
            catch (Exception ex)
            {
                // Any failure, including a bad connection, is logged and reported as a false
                // result; tables created before it stay.
                Log.Instance("CreateTableError").WriteError(ex);
                return new ClientOptions(false);
            }
        }

        /// <summary>
        /// Adds the columns an older database lacks: those MaterialSqliteDB.CheckSql adds with ALTER
        /// TABLE (a new SampleAttach is filled with '[]'), then any column of the models.
        /// </summary>
        public static ClientOptions UpdateTable(string server, string database, string user, string pwd)
        {
            try
            {
                Connect(server, database, user, pwd);
                // The column set is read again for each entry, so each check sees the columns
                // earlier entries added.
                foreach (var added in addedColumns.Where(a => !ColumnNames(a[0]).Contains(a[1])))
                {
                    Execute(string.Format("alter table `{0}` add column `{1}` {2}", added[0], added[1], added[2]));
                    // Only a newly added SampleAttach is filled, giving every existing Material
                    // row '[]' instead of NULL.
                    if (added[1] == "SampleAttach")
                        Execute("update Material set SampleAttach=@p0", "[]");
                }
                // This pass adds any model column still missing, typed by MySqlType; the columns
                // above already exist by then, so their definitions are the ones kept.
                foreach (var map in tables.Select(t => new TableMapping(t)))
                {
                    var names = ColumnNames(map.TableName);
                    foreach (var column in map.Columns.Where(c => !names.Contains(c.Name)))
                        Execute(string.Format("alter table `{0}` add column `{1}` {2}", map.TableName, column.Name, MySqlType(column)));
                }
                return new ClientOptions(true);
            }
            catch (Exception ex)
            {
                Log.Instance("UpdateTableError").WriteError(ex);
                return new ClientOptions(false);
            }
        }

        /// <summary>
        /// 检测数据库是否存在和更新数据库表
        /// </summary>
        public static bool CheckSql(string server, string database, string user, string pwd)
        {
            // UpdateTable runs only if CreateTable succeeded; both connect again with the same
            // values.
            return CreateTable(server, database, user, pwd).IsSuccess() && UpdateTable(server, database, user, pwd).IsSuccess();
        }
        #endregion

        #region 素材
        public static bool SetDownloadFinish(Guid materialid, bool isDownloadFinish)
        {
            // True when at least one Material row matched the id.
            return Execute("update Material set IsDownloadFinish=@p0,LoadFinishJsonObj='',IconTime='2017-06-21 22:54:00' where MaterialId=@p1", isDownloadFinish, materialid) > 0;
        }

        public static ClientOptions LoadDownloadFailMaterial(ref List<Material> materialList)
        {
            // Appends to the caller's list rather than replacing it: rows whose download is not
            // finished, newest first.
            materialList.AddRange(Query<Material>("select * from Material where IsDownloadFinish=0 order by CreateTime desc"));
            return new ClientOptions(true);
        }

        /// <summary>
        /// A null material writes nothing and returns false; otherwise its row is replaced by key.
        /// </summary>
        public static bool SaveMaterial(Material material, bool deleteFile)
        {
            if (material == null)
                return false;
            Replace(material);
            return true;
        }

        /// <summary>
        /// As MaterialSqliteDB.DeleteMaterial: the files go first when the material's download folder
        /// holds them, then its Material and MaterialFile rows.
        /// </summary>
        public static bool DeleteMaterial(Guid materialId, ref bool isNeedDeleteFile)
        {
            // The left join gives one row per MaterialFile, or one row with a null OriginalPath
            // when there is none; only the first row decides what is deleted.
            var query = Query<MaterialAndFile>("select mf.OriginalPath,m.UserId,m.LastSavePath from Material as m left join MaterialFile as mf on m.MaterialId = mf.MaterialId where m.MaterialId=@p0", materialId);
            if (query.Count == 0)
                return false;
            var row = query[0];
            var userId = row.UserId.ToString();
            // The folder checked is Download, then the empty Guid, then the user id, under the
            // working directory.
            var filePath = FileExtention.GetDownloadFilePath() + Guid.Empty + @"\" + userId + @"\";
            var files = Directory.Exists(filePath) ? Directory.GetFiles(filePath) : new string[0];
            isNeedDeleteFile = files.Any(f => f.Contains(materialId.ToString())) && (row.OriginalPath ?? "").Contains(userId) || (row.LastSavePath ?? "").Contains(userId);
            if (isNeedDeleteFile)
                try { File.Delete(row.LastSavePath); } catch { }
            // The folder removed is LastSavePath with the empty Guid followed by OriginalPath cut
            // out; errors here and in the file delete are swallowed so the row deletes still run.
            try { Directory.Delete(row.LastSavePath.Replace(string.Format("{0}{1}", Guid.Empty, row.OriginalPath), ""), true); } catch { }

            // The MaterialFile delete runs only if a Material row was removed, and the result is
            // true only when both remove rows, so a material without file rows reports false
            // although its row is gone.
            return Execute("delete from Material where MaterialId=@p0", materialId) != 0
                && Execute("delete from MaterialFile where MaterialId=@p0", materialId) != 0;
        }

        /// <summary>
        /// The category conditions of LoadMaterial and LoadFavoriteHit: the main category's children
        /// (one level) when it has any, else the main category itself; then the small category.
        /// </summary>
        private static string CategoryFilter(string column, Guid mainCategoryId, Guid smallCategoryId, List<object> args)
        {
            // Example: with args already holding one value, a main category with children A and B,
            // and a small category S, this returns " and CategoryId in (@p1,@p2) and
            // CategoryId=@p3".
            var sql = "";
            if (Guid.Empty != mainCategoryId)
            {
                var children = Query<MaterialCategory>("select * from MaterialCategory where ParentCategory=@p0", mainCategoryId);
                if (children.Count == 0)
                    sql += " and " + column + "=" + Arg(args, mainCategoryId);
                else
                    sql += " and " + column + " in (" + string.Join(",", children.Select(c => Arg(args, c.CategoryId))) + ")";
            }
            if (Guid.Empty != smallCategoryId)
                sql += " and " + column + "=" + Arg(args, smallCategoryId);
            return sql;
        }

        /// <summary>
        /// totalCount is the row count of the whole query; materialList gets the page.
        /// </summary>
        private static ClientOptions LoadPage(string sql, string order, List<object> args, int startIndex, int num, ref int totalCount, List<Material> materialList)
        {
            sql += order;
            // The count runs the same ordered query without a limit and counts the rows it loads.
            totalCount = Query<Material>(sql, args.ToArray()).Count;
            // The offset is startIndex and the row count is num, so startIndex 20 with num 10
            // returns rows 21 to 30 of the ordering.
            sql += " limit " + Arg(args, startIndex) + "," + Arg(args, num);
            materialList.AddRange(Query<Material>(sql, args.ToArray()));
            return new ClientOptions(true);
        }

        public static ClientOptions LoadFavoriteHit(Guid mainCategoryId, Guid smallCategoryId, string tag, int startIndex, int num, ref int totalCount, ref List<Material> materialList)
        {
            var args = new List<object>();
            // Favorites are HitsType 0 rows under the empty user id; the tag match is a substring
            // search on the Tag text.
            var sql = "select * from Material where MaterialId IN (select distinct MaterialId from MaterialFavoriteHit where HitsType = 0 and UserId=" + Arg(args, Guid.Empty) + ")";
            sql += CategoryFilter("CategoryId", mainCategoryId, smallCategoryId, args);
            if (!string.IsNullOrEmpty(tag))
                sql += " and Tag like " + Arg(args, "%" + tag + "%");
            return LoadPage(sql, " order by CreateTime desc", args, startIndex, num, ref totalCount, materialList);
        }

        public static ClientOptions LoadMaterial(MemberMaterialFrom from, Guid mainCategoryId, Guid smallCategoryId, string tag, int startIndex, int num, ref int totalCount, ref List<Material> materialList)
        {
            var args = new List<object>();
            // The From value is bound twice, in the join and in the where, so only materials with
            // such a member row remain; distinct removes the duplicates the TagMaterial join
            // creates.
            var sql = "select distinct m.* from Material as m"
                + " left join MemberMaterial as mm on mm.MaterialId = m.MaterialId and mm.`From` = " + Arg(args, from)
                + " left join MaterialCategory as mc on mc.CategoryId = m.CategoryId"
                + " left join TagMaterial as tm on tm.MaterialId=m.MaterialId"
                + " where mm.`From` = " + Arg(args, from) + " and mm.IsAttention = 0";
            sql += CategoryFilter("m.CategoryId", mainCategoryId, smallCategoryId, args);
            if (!String.IsNullOrEmpty(tag))
            {
                var like = Arg(args, "%" + tag + "%");
                // A tag matches the Tag text or the name of any linked Tag row; one parameter
                // serves both likes.
                sql += " and ( m.Tag like " + like + " or tm.TagContent in (select TagId from Tag where TagName like " + like + ") )";
            }
            // Pages are ordered by MemberSort, highest first.
            return LoadPage(sql, " order by MemberSort desc", args, startIndex, num, ref totalCount, materialList);
        }

        public static ClientOptions LoadAllMaterial(ref List<Material> materials, MemberMaterialFrom from)
        {
            // Only materials with a MemberMaterial row of this From value, oldest IconTime first.
            materials.AddRange(Query<Material>("select * from Material where MaterialId IN (select MaterialId from MemberMaterial where `From`=@p0) order by IconTime asc", from));
            return new ClientOptions(true);
        }

        public static ClientOptions LoadMemberMaterial(Guid materialId, ref List<MemberMaterial> memberMaterials)
        {
            memberMaterials.AddRange(Query<MemberMaterial>("select * from MemberMaterial where MaterialId=@p0", materialId));
            return new ClientOptions(true);
        }
        #endregion

        #region 保存位置
        public static bool SaveSavePathSetting(List<SavePathSetting> savePathList)
        {
            // A null or empty list writes nothing and returns false; a failing row throws, since
            // this path does not catch.
            if (savePathList == null || savePathList.Count == 0)
                return false;
            ReplaceAll(savePathList);
            return true;
        }

        public static bool SaveSavePathSetting(SavePathSetting savePath)
        {
            Replace(savePath);
            return true;
        }

        public static SavePathSetting LoadSavePathSetting(Guid userId, Guid categoryId)
        {
            // The first matching row is returned, and null when there is none.
            return Query<SavePathSetting>("select * from SavePathSetting where UserId=@p0 and CategoryId=@p1", userId, categoryId).FirstOrDefault();
        }

        public static List<SavePathSetting> LoadSavePathSettingList(Guid userId)
        {
            return Query<SavePathSetting>("select * from SavePathSetting where UserId=@p0", userId);
        }

        public static List<SavePathSetting> LoadSavePathSettingList(Guid userId, string server, string database, string user, string pwd)
        {
            // Replaces the shared connection string before reading, so later calls also use this
            // server.
            Connect(server, database, user, pwd);
            return LoadSavePathSettingList(userId);
        }
        #endregion

        #region 分类、文件、标签
        public static List<MaterialCategory> LoadCategory(bool isCustom)
        {
            // Returns a new list; true selects custom categories, false the others.
            return Query<MaterialCategory>("select * from MaterialCategory where IsCustom=@p0", isCustom);
        }

        public static bool SaveCategory(List<MaterialCategory> categoryList)
        {
            // A failing row throws to the caller; rows replaced before it stay.
            ReplaceAll(categoryList);
            return true;
        }

        public static bool LoadMaterialFile(Guid mateiralId, ref List<MaterialFile> materialFiles)
        {
            materialFiles.AddRange(Query<MaterialFile>("select * from MaterialFile where MaterialId=@p0", mateiralId));
            return true;
        }

        public static bool LoadMaterialTag(Guid mateiralId, ref List<TagInfo> tagInfoList)
        {
            var query = Query<TagInfo>("select ti.TagId,ti.TagName from TagMaterial as tm left join Tag as ti on tm.TagContent=ti.TagId where tm.MaterialId=@p0", mateiralId);
            // Tags already in the caller's list by TagId are not added again.
            foreach (var item in query)
                if (!tagInfoList.Exists(d => d.TagId == item.TagId))
                    tagInfoList.Add(item);
            return true;
        }

        /// <summary>
        /// As MaterialSqliteDB.SaveMaterialTag: the material's tags become the names in tagStr (new
        /// names get a Tag row), its Tag text is rebuilt, and tag is the last one.
        /// </summary>
        public static bool SaveMaterialTag(Guid materialId, string tagStr, ref TagInfo tag)
        {
            // tag is cleared first, so an empty or separator-only tagStr leaves it null after all
            // the material's links are removed, with the Tag text untouched.
            tag = null;
            Execute("delete from TagMaterial where MaterialId=@p0", materialId);
            foreach (var tagName in tagStr.Split(new char[] { Config.SplitTagSign }, StringSplitOptions.RemoveEmptyEntries))
            {
                // An existing Tag row with the same name is reused; otherwise a new one gets a
                // fresh Guid text as its id.
                tag = Query<TagInfo>("select * from Tag where TagName=@p0", tagName).FirstOrDefault();
                if (tag == null)
                {
                    tag = new TagInfo { TagId = Guid.NewGuid().ToString(), TagName = tagName };
                    Replace(tag);
                }
                Replace(new TagMaterial { MaterialId = materialId, TagContent = tag.TagId });
                var names = Query<TagInfo>("select ti.* from TagMaterial as tm join Tag as ti on tm.TagContent=ti.TagId where tm.MaterialId=@p0", materialId);
                // The Tag text is rebuilt after each name from all current links, each name
                // prefixed by the separator, for example ",red,blue" for links to red and blue.
                Execute("update Material set Tag = @p0 where MaterialId = @p1", string.Concat(names.Select(t => Config.SplitTagSign + t.TagName)), materialId);
            }
            return true;
        }
        #endregion

        #region 收藏与最近使用
        public static bool SaveMaterialFavoriteHit(MaterialFavoriteHit mfh)
        {
            Replace(mfh);
            return true;
        }

        public static bool DeleteMaterialFavoriteHit(Material material, int hitsType)
        {
            // Removes only the empty user id's row of that type for the material; true when one
            // was removed.
            return Execute("DELETE from MaterialFavoriteHit where UserId = @p0 and HitsType=@p1 and MaterialId = @p2", Guid.Empty, hitsType, material.MaterialId) > 0;
        }

        /// <summary>
        /// As MaterialSqliteDB.SaveMaterialRecentlyUsed: a HitsType 2 row under the empty user id,
        /// and only the ten newest are kept.
        /// </summary>
        public static bool SaveMaterialRecentlyUsed(Guid materialId, bool isCustom)
        {
            // The new hit is written before trimming, so it counts toward the ten kept.
            Replace(new MaterialFavoriteHit { CreateTime = DateTime.Now, UserId = Guid.Empty, HitsType = 2, MaterialId = materialId });
            Execute("update Material set IsCustom=@p0 where MaterialId=@p1", isCustom, materialId);
            var list = Query<MaterialFavoriteHit>("select * from MaterialFavoriteHit where HitsType = 2 and UserId=@p0 order by CreateTime desc", Guid.Empty);
            // Rows after the ten newest are deleted one by one by FavoriteId; with eleven rows,
            // only the oldest goes.
            foreach (var item in list.Skip(10))
                Execute("delete from MaterialFavoriteHit where FavoriteId=@p0", item.FavoriteId);
            return true;
        }
        #endregion

        #region 同步
        /// <summary>
        /// The tag names of tagIds that have a Tag row, each written by format(index, name).
        /// </summary>
        private static string TagText(List<Guid> tagIds, Func<int, string, string> format)
        {
            var text = "";
            for (int i = 0; i < tagIds.Count; i++)
            {
                // One query per id; an id without a Tag row adds nothing, but its index still
                // counts for format.
                var tag = Query<TagInfo>("select * from Tag where TagId=@p0", tagIds[i]);
                if (tag.Count != 0)
                    text += format(i, tag[0].TagName);
            }
            return text;
        }

        /// <summary>
        /// As MaterialSqliteDB.SaveData_All: local materials missing from memberMaterialList and
        /// categories missing from categoryList are removed, then the lists are written.
        /// </summary>
        public static bool SaveData_All(List<MemberMaterial> memberMaterialList, List<Material> materialList, List<MaterialFile> fileList, List<TagMaterial> tagList, List<TagInfo> TagInfos, List<MaterialCategory> categoryList, ref bool isCategoryUpdate, ref bool isMaterialUpdate)
        {
            if (memberMaterialList == null && materialList == null)
                return false;
            // The flags report whether the incoming lists hold rows; isMaterialUpdate is also set
            // when a local material is removed below.
            isMaterialUpdate = materialList.Count > 0 || memberMaterialList.Count > 0 || fileList.Count > 0 || tagList.Count > 0 || TagInfos.Count > 0;
            isCategoryUpdate = categoryList.Count > 0;
            // With fixed categories, custom ones are dropped before the delete below, so they are
            // also removed from the table.
            if (Config.IsFixedCategory && categoryList.Count > 0)
                categoryList = categoryList.Where(m => !m.IsCustom).ToList();

            var args = new List<object>();
            // The keep list always holds the empty Guid, so the IN list is never empty; with
            // members A and B it reads @p0,@p1,@p2 for empty, A and B.
            var keep = string.Join(",", new[] { Guid.Empty }.Concat(memberMaterialList.Select(m => m.MaterialId)).Select(id => Arg(args, id)));
            foreach (var material in Query<Material>("select * from Material where MaterialId not in (" + keep + ")", args.ToArray()))
            {
                var isNeedDeleteFile = false;
                DeleteMaterial(material.MaterialId, ref isNeedDeleteFile);
                isMaterialUpdate = true;
                var category = Query<MaterialCategory>("select * from MaterialCategory where CategoryId=@p0", material.CategoryId);
                // The item of a removed material is marked '-1' unless its category is shown on
                // the free home page; a category that is already gone leaves the item as is.
                if (category.Count > 0 && !Config.GetShowFreeHomeCategory.Contains(category[0].CategoryCnName))
                    Execute("update ItemInfo set Tag='-1' where ItemID=@p0", material.ItemId);
            }
            args.Clear();
            var categoryIds = string.Join(",", categoryList.Select(m => Arg(args, m.CategoryId)));
            // An empty category list clears the table; otherwise categories missing from the list
            // are deleted and the list is replaced in.
            Execute(categoryList.Count == 0 ? "delete from MaterialCategory" : "delete from MaterialCategory where CategoryId not in (" + categoryIds + ")", args.ToArray());
            if (categoryList.Count > 0)
                SaveCategory(categoryList);

            // With no member materials nothing more is written, though the removals and category
            // changes above stay.
            if (memberMaterialList.Count == 0)
                return true;
            // TagInfos go in first so that TagText below finds new tags when it rebuilds each
            // material's Tag text as separator-prefixed names.
            ReplaceAll(TagInfos);
            foreach (var item in materialList.Where(m => m.TagList != null))
                item.Tag = TagText(item.TagList, (i, name) => Config.SplitTagSign + name);
            // Written in the order materials, members, files, tag links; a failure stops there and
            // returns false, with earlier lists kept.
            return ReplaceAll("SaveData_All", materialList, memberMaterialList, fileList, tagList);
        }

        /// <summary>
        /// As MaterialSqliteDB.SaveData: tag names are quoted and comma separated.
        /// </summary>
        public static bool SaveData(List<MemberMaterial> memberMaterialList, List<Material> materialList, List<MaterialFile> fileList, List<TagMaterial> tagList)
        {
            // Both the member and the material lists must hold rows.
            if (memberMaterialList == null || memberMaterialList.Count == 0 || materialList == null || materialList.Count == 0)
                return false;
            // Here names are quoted and comma separated, for example "red","blue" for two ids that
            // have Tag rows.
            foreach (var item in materialList.Where(m => m.TagList != null))
                item.Tag = TagText(item.TagList, (i, name) => string.Format(i == 0 ? "\"{0}\"" : ",\"{0}\"", name));
            // Unlike SaveData_All, members are written before materials.
            return ReplaceAll("P-SaveData", memberMaterialList, materialList, fileList, tagList);
        }
        #endregion

        #region 分组
        public static bool SaveGroup(MaterialGroupInfo group)
        {
            if (group == null)
                return false;
            Replace(group);
            return true;
        }

        public static ClientOptions LoadGroup(ref List<MaterialGroupInfo> groupList)
        {
            // Groups that have a MemberId and whose UserId is a member the empty user id has
            // joined (IsJoined=1).
            groupList.AddRange(Query<MaterialGroupInfo>("select * from MaterialGroupInfo where MemberId is not null and UserId IN (Select MemberId from MemberMaterial where IsJoined=1 and UserId=@p0)", Guid.Empty));
            return new ClientOptions(true);
        }

        public static bool DeleteGroupMapping(Guid groupId, Guid materialId, ref bool ownerGroup)
        {
            // The empty group id stands for the user's own list, so the member row itself is
            // removed; any other id removes only the group mapping. The result is always true.
            ownerGroup = Guid.Empty == groupId;
            if (ownerGroup)
                Execute("DELETE from MemberMaterial where UserId = @p0 AND MaterialId=@p1", Guid.Empty, materialId);
            else
                Execute("DELETE from MaterialGroupMapping where GroupInfoId = @p0 AND MaterialId=@p1", groupId, materialId);
            return true;
        }

        public static bool SaveGroupMapping(MaterialGroupMapping map)
        {
            if (map == null)
                return false;
            Replace(map);
            return true;
        }

        public static bool DeleteGroup(MaterialGroupInfo group)
        {
            // The group row and its mappings go in two separate statements; if the second fails,
            // the group row is already gone.
            Execute("DELETE from MaterialGroupInfo where GroupInfoId = @p0", group.GroupInfoId);
            Execute("DELETE from MaterialGroupMapping where GroupInfoId = @p0", group.GroupInfoId);
            return true;
        }
        #endregion
    }
}
