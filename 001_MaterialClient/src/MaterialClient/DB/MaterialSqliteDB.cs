/*
 * Keeps the client's local SQLite store of materials, files, categories, tags, save paths,
 * favourites and groups, using the sqlite-net library. Every method is static and gets a fresh
 * connection from getSQLiteConnection, except InsertOrReplace<T>, which uses the caller's. No
 * connection or transaction spans two public calls. CheckSql creates missing tables and adds
 * missing columns, so it needs to run before the other methods touch a new or older database file.
 * Load methods append rows to a list the caller passes by ref. Save methods insert or replace by
 * primary key. SaveData_All also deletes local materials and categories that the received lists no
 * longer hold.
 */
using MaterialClient.Models;
using MaterialClient.Net;
using SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace MaterialClient.DB
{
    using MaterialClient.Common;

    /// <summary>
    /// Sqlite数据库
    /// </summary>
    public class MaterialSqliteDB
    {
        /// <summary>
        /// Public and mutable: the file opened is dbname plus ".db", so a change here redirects
        /// every later connection, including those already being opened by other methods.
        /// </summary>
        public static string dbname = @"dbMaterialClient";
        public static SQLiteConnection getSQLiteConnection()
        {
            // sqlite-net opens with read-write and create flags by default, so a missing file is
            // created empty. The relative name resolves against the process working directory. The
            // caller owns the returned connection and must close or dispose it.
            return new SQLiteConnection(dbname + ".db");
        }

        #region 安装检测与创建   
        /// <summary>
        /// 检测数据库是否存在和更新数据库表
        /// </summary>
        /// <returns></returns>
        public static bool CheckSql()
        {
            // Declared outside the try so the finally block can close it even when a later step
            // throws.
            SQLiteConnection db = null;
            try
            {
                db = getSQLiteConnection();
                //如果没有表则创建表
                if (!DbExtensions.IsTableExistSqlite(db, "ReplaceRule"))
                {
                    db.CreateTable<ReplaceRule>();
                }
                // Only an existing SaveSetting table is altered here. A missing SaveSetting table
                // is created further down from the SaveSetting type, so this check has to come
                // before that creation to touch only older files.
                if (DbExtensions.IsTableExistSqlite(db, "SaveSetting") && !DataTableExtensions.ColumnExists(db, "SaveSetting", "CheckClearCacheOnRun"))
                {
                    // SQLite rejects ADD COLUMN ... NOT NULL without a default. Here every
                    // existing row reads 1 after the change.
                    db.Execute("ALTER TABLE SaveSetting ADD COLUMN CheckClearCacheOnRun INTEGER NOT NULL DEFAULT 1");
                }

                // A failure while checking or creating SearchRecord is caught here, and the catch
                // empties the table instead. If that delete also throws, the outer catch logs the
                // error and CheckSql returns false.
                try
                {
                    if (!DbExtensions.IsTableExistSqlite(db, "SearchRecord"))
                    {
                        db.CreateTable<SearchRecord>();
                    }
                }
                catch
                {
                    //解决历史版本的特殊情况
                    db.Query<SearchRecord>("delete from SearchRecord");
                }

                //素材表
                if (!DbExtensions.IsTableExistSqlite(db, "Material"))
                    db.CreateTable<Material>();
                // This runs on every start whether or not Material was just created. The column is
                // added only once.
                if (!DataTableExtensions.ColumnExists(db, "Material", "SampleAttach"))
                {
                    db.Execute("ALTER TABLE Material ADD COLUMN SampleAttach TEXT");
                    // Rows that existed before the column was added get the text [] instead of
                    // NULL. Rows inserted later get whatever the Material object carries.
                    db.Execute("update Material set SampleAttach='[]'");
                }
                //素材分类表
                if (!DbExtensions.IsTableExistSqlite(db, "MaterialCategory"))
                {
                    // The default category is inserted only in the run that creates the table. An
                    // existing MaterialCategory table is never reseeded, even if the category was
                    // later deleted, for example by SaveData_All pruning.
                    db.CreateTable<MaterialCategory>();

                    List<MaterialCategory> categoryList = new List<MaterialCategory>();

                    #region 增加分类
                    MaterialCategory defaultCategory = new MaterialCategory
                    {
                        CreateTime = DateTime.Now,
                        IsCustom = false,
                        ModifyTime = DateTime.Now,
                        CategoryCnName = "默认分类"

                    };
                    categoryList.Add(defaultCategory);
                    #endregion

                    // InsertOrReplaceAll writes the list inside one sqlite-net transaction.
                    db.InsertOrReplaceAll(categoryList);
                }
                //保存位置设置
                if (!DbExtensions.IsTableExistSqlite(db, "SavePathSetting"))
                    db.CreateTable<SavePathSetting>();
                // Safe to check unconditionally because the line above guarantees the table
                // exists.
                if (!DataTableExtensions.ColumnExists(db, "SavePathSetting", "SavePathType"))
                    db.Execute("ALTER TABLE SavePathSetting ADD COLUMN SavePathType INTEGER NOT NULL DEFAULT 0");

                if (!DbExtensions.IsTableExistSqlite(db, "SaveSetting"))
                    db.CreateTable<SaveSetting>();
                if (!DbExtensions.IsTableExistSqlite(db, "DefaultIconInfo"))
                    db.CreateTable<DefaultIconInfo>();
                if (!DbExtensions.IsTableExistSqlite(db, "DefaultFrameInfo"))
                    db.CreateTable<DefaultFrameInfo>();
                //素材文件
                if (!DbExtensions.IsTableExistSqlite(db, "MaterialFile"))
                    db.CreateTable<MaterialFile>();
                //文件表添加列
                if (!DataTableExtensions.ColumnExists(db, "MaterialFile", "VideoPath"))
                    db.Execute("ALTER TABLE [MaterialFile] ADD COLUMN VideoPath TEXT");
                //会员素材范围表
                if (!DbExtensions.IsTableExistSqlite(db, "MemberMaterial"))
                    db.CreateTable<MemberMaterial>();
                //素材标签
                if (!DbExtensions.IsTableExistSqlite(db, "TagMaterial"))
                    db.CreateTable<TagMaterial>();
                //素材标签表
                if (!DbExtensions.IsTableExistSqlite(db, "Tag"))
                    db.CreateTable<TagInfo>();
                //素材收藏表
                if (!DbExtensions.IsTableExistSqlite(db, "MaterialFavoriteHit"))
                    db.CreateTable<MaterialFavoriteHit>();
                //组表
                if (!DbExtensions.IsTableExistSqlite(db, "MaterialGroupInfo"))
                    db.CreateTable<MaterialGroupInfo>();
                //组映射表
                if (!DbExtensions.IsTableExistSqlite(db, "MaterialGroupMapping"))
                    db.CreateTable<MaterialGroupMapping>();
                if (!DbExtensions.IsTableExistSqlite(db, "ItemInfo"))
                    db.CreateTable<ItemInfo>();
                // Reached only when every create and alter step above succeeded.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged under the CheckSqlError name and reported as false. Tables
                // and columns created before the failing step stay in the file, because the steps
                // are not wrapped in a transaction.
                Log.Instance("CheckSqlError").WriteError(ex);
                return false;
            }
            finally
            {
                // db is still null only when getSQLiteConnection itself threw.
                if (db != null)
                    db.Close();
            }
        }
        #endregion

        #region SetDownloadFinish 设置素材下载完成
        /// <summary>
        /// 设置素材下载完成
        /// </summary>
        /// <param name="materialid"></param>
        /// <returns></returns>
        public static bool SetDownloadFinish(Guid materialid, bool isDownloadFinish)
        {
            // Besides the flag, this clears LoadFinishJsonObj to empty text and writes a fixed
            // IconTime. LoadAllMaterial orders by IconTime, so every row passed through here sorts
            // by that same value there. Returns true only when at least one row with this
            // MaterialId was updated; an unknown id gives false.
            using (var db = getSQLiteConnection())
            {
                var sql = "update Material set ";
                sql += "IsDownloadFinish=@1";
                sql += ",LoadFinishJsonObj=''";
                sql += ",IconTime='2017-06-21 22:54:00'";
                sql += " where MaterialId=@2";
                // SQLite numbers named parameters in order of first appearance and sqlite-net
                // binds the arguments by position. So isDownloadFinish fills @1 and materialid
                // fills @2.
                return db.Execute(sql, isDownloadFinish, materialid) > 0;
            }
        }

        public static bool SetMaterialSavePath(Guid materialid, string savePath)
        {
            using (var db = getSQLiteConnection())
            {
                var sql = "update Material set ";
                sql += "LastSavePath=@1";
                sql += " where MaterialId=@2";
                // True only when a Material row with this id exists. The path text is stored as
                // given, including null.
                return db.Execute(sql, savePath, materialid) > 0;
            }
        }
        #endregion

        #region LoadDownloadFailMaterial 载入下载失败的素材

        /// <summary>
        /// 载入下载失败的素材
        /// </summary>
        /// <param name="materialList"></param>
        /// <returns></returns>
        public static ClientOptions LoadDownloadFailMaterial(ref List<Material> materialList)
        {
            // Rows with IsDownloadFinish 0 are appended newest CreateTime first, after whatever
            // the caller's list already holds. The list must not be null when any row matches. A
            // success ClientOptions comes back whenever the query runs.
            using (var db = getSQLiteConnection())
            {
                var sql = "select * from Material m";
                sql += " where IsDownloadFinish=0";
                sql += " order by CreateTime desc";
                var query = db.Query<Material>(sql);
                if (query.Count > 0)
                {
                    materialList.AddRange(query);
                }
                return new ClientOptions(true);
            }
        }
        #endregion

        #region SaveSavePathSetting
        /// <summary>
        /// SaveSavePathSetting
        /// </summary>
        /// <returns></returns>
        public static bool SaveSavePathSetting(List<SavePathSetting> savePathList)
        {
            // A null or empty list returns false without opening a connection.
            if (savePathList == null || savePathList.Count == 0)
            {
                return false;
            }
            using (var db = getSQLiteConnection())
            {
                // Rows sharing a primary key with an entry are replaced. The whole list is written
                // in one transaction.
                db.InsertOrReplaceAll(savePathList);
                return true;
            }
        }

        /// <summary>
        /// SaveSavePathSetting
        /// </summary>
        /// <returns></returns>
        public static bool SaveSavePathSetting(SavePathSetting savePath)
        {
            using (var db = getSQLiteConnection())
            {
                // Returns true once the call completes. It does not report whether a row was
                // inserted or replaced.
                db.InsertOrReplace(savePath);
                return true;
            }
        }
        #endregion

        #region LoadSavePathSetting
        /// <summary>
        /// LoadSavePathSetting
        /// </summary>
        /// <returns></returns>
        public static SavePathSetting LoadSavePathSetting(Guid userId, Guid categoryId)
        {
            using (var db = getSQLiteConnection())
            {
                // Without ORDER BY, several rows for the same user and category give whichever row
                // SQLite returns first. No row gives null, so callers must check.
                var sql = "select * from SavePathSetting where UserId=@1 and CategoryId=@2";
                var query = db.Query<SavePathSetting>(sql,userId, categoryId);
                if (query.Count > 0)
                {
                    return query[0];
                }
                return null;
            }
        }
        public static SavePathSetting LoadSavePathSettingByMaterialId(Guid userId, Guid materialId)
        {
            using (var db = getSQLiteConnection())
            {
                // Same lookup keyed by MaterialId instead of CategoryId. It returns the first
                // matching row or null.
                var sql = "select * from SavePathSetting where UserId=@1 and MaterialId=@2";
                var query = db.Query<SavePathSetting>(sql, userId, materialId);
                if (query.Count > 0)
                {
                    return query[0];
                }
                return null;
            }
        }

        /// <summary>
        /// LoadSavePathSetting
        /// </summary>
        /// <returns></returns>
        public static List<SavePathSetting> LoadSavePathSettingList(Guid userId)
        {
            using (var db = getSQLiteConnection())
            {
                // Never returns null. A user with no settings gets a new empty list.
                var sql = "select * from SavePathSetting where UserId=@1";
                var query = db.Query<SavePathSetting>(sql, userId);
                if (query.Count > 0)
                {
                    return query;
                }
                return new List<SavePathSetting>();
            }
        }
        #endregion

        #region LoadCategory
        /// <summary>
        /// LoadCategory
        /// </summary>
        /// <returns></returns>
        public static List<MaterialCategory> LoadCategory(bool isCustom)
        {
            using (var db = getSQLiteConnection())
            {
                var sql = "select * from MaterialCategory where IsCustom=@1";
                // The flag is passed as 1 or 0 to match the integer form in which sqlite-net
                // stores bool columns.
                var query = db.Query<MaterialCategory>(sql, isCustom?1:0);
                if (query.Count > 0)
                {
                    return query;
                }
                return new List<MaterialCategory>();
            }
        }

        public static bool SaveCategory(List<MaterialCategory> categoryList)
        {
            // A null list becomes an empty one, so the call writes nothing and still returns true.
            if (categoryList == null)
            {
                categoryList = new List<MaterialCategory>();
            }
            using (var db = getSQLiteConnection())
            {
                // Existing categories with the same primary key are overwritten; categories not in
                // the list are left untouched.
                db.InsertOrReplaceAll(categoryList);
                return true;
            }
        }
        #endregion

        #region LoadMaterialFile
        /// <summary>
        /// LoadMaterialFile
        /// </summary>
        /// <returns></returns>
        public static bool LoadMaterialFile(Guid mateiralId, ref List<MaterialFile> materialFiles)
        {
            // Always returns true once the query runs. Matching rows are appended to the caller's
            // list, so duplicates appear if the same list is filled twice.
            using (var db = getSQLiteConnection())
            {
                var sql = "select * from MaterialFile where MaterialId=@1";
                var query = db.Query<MaterialFile>(sql, mateiralId);
                if (query.Count > 0)
                {
                    materialFiles.AddRange(query);
                }
                return true;
            }
        }
        #endregion

        #region DeleteMaterial 从本地数据库删除素材数据
        /// <summary>
        /// 从本地数据库删除素材数据
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="isNeedDeleteFile">返回需要删除文件的标识位</param>
        /// <returns></returns>
        public static bool DeleteMaterial(Guid materialId, ref bool isNeedDeleteFile)
        {
            // Looks up the material with its files, decides whether its stored files should go,
            // deletes the last saved file and folder, then removes the Material and MaterialFile
            // rows. isNeedDeleteFile is written only after the material row is found.
            var sql = "";
            using (var db = getSQLiteConnection())
            {
                //判断该素材是否有本地文件，如果本地不存在文件了，则设置需要删除文件标识位为false
                sql = @"select mf.LoadFileName,mf.BigFileName,mf.GifFileName,mf.OriginalPath,mf.MaterialId,mf.PPTPath,mf.VideoPath,m.UserId,m.LastSavePath from Material as m ";
                sql += " left join MaterialFile as mf on m.MaterialId = mf.MaterialId";
                sql += " where m.MaterialId=@1";
                // The left join keeps a material with no MaterialFile rows, with its file columns
                // null. Only the first row's fields are used below.
                var query = db.Query<MaterialAndFile>(sql, materialId);
                // An unknown id returns false, and isNeedDeleteFile keeps the caller's value.
                if (query.Count == 0)
                {
                    return false;
                }

                // Files are looked for under the download root, then Guid.Empty, then the owner's
                // UserId, as in root\{Guid.Empty}\{UserId}\. A missing folder holds no files, and
                // the rows are still removed below.
                var filePath = FileExtention.GetDownloadFilePath()+ Guid.Empty + @"\" + query[0].UserId + @"\";

                List<string> delList = new List<string>();
                // Directory.GetFiles lists only the top folder, not subfolders.
                var files = Directory.Exists(filePath) ? Directory.GetFiles(filePath) : new string[0];
                // Matching is a case-sensitive substring test against the id's default lowercase
                // hyphenated text. A file name holding the id in capitals or without hyphens is
                // not counted.
                foreach (var file in files)
                    if (file.Contains(materialId.ToString()))
                        delList.Add(file);

                // The files found here only decide the flag. The checks below can still override
                // it.
                if (delList.Count > 0)
                    isNeedDeleteFile = true;
                else
                    isNeedDeleteFile = false;

                // The two checks run in this order, so the LastSavePath test wins. Example: files
                // found but OriginalPath lacks the UserId text sets false, then a LastSavePath
                // holding the UserId sets it back to true.
                if (!(query[0].OriginalPath ?? "").Contains(query[0].UserId.ToString()))
                    isNeedDeleteFile = false;
                if ((query[0].LastSavePath ?? "").Contains(query[0].UserId.ToString()))
                    isNeedDeleteFile = true;
                //末次保存路径文件
                if (isNeedDeleteFile)
                    try { File.Delete(query[0].LastSavePath); } catch { }
                // This runs whatever the flag says. If LastSavePath is X followed by the empty
                // Guid text and then OriginalPath, X is deleted with all its contents. If that
                // text does not occur, Replace leaves LastSavePath unchanged. Any exception,
                // including one from a null LastSavePath, is swallowed.
                try { Directory.Delete(query[0].LastSavePath.Replace(string.Format("{0}{1}", Guid.Empty, query[0].OriginalPath), ""), true); } catch { }

                sql = "delete from Material where MaterialId=@1";
                // No transaction is used: the Material row is deleted first. If the next step
                // finds no MaterialFile rows, the method returns false even though the Material
                // row is already gone.
                if(0==db.Execute(sql, materialId))
                {
                    return false;
                }
                sql = "delete from MaterialFile where MaterialId=@1";
                if (0 == db.Execute(sql, materialId))
                {
                    return false;
                }

                // True only when both deletes removed at least one row.
                return true;
            }
        }

        #endregion

        #region SaveMaterial
        /// <summary>
        /// SaveMaterial
        /// </summary>
        /// <returns></returns>
        public static bool SaveMaterial(Material material, bool deleteFile)
        {
            // Null returns false. Otherwise the row is inserted or replaced by primary key and
            // true is returned.
            if (material == null)
            {
                return false;
            }
            using (var db = getSQLiteConnection())
            {
                db.InsertOrReplace(material);
                return true;
            }
        }
        #endregion

        #region LoadFavoriteHit 从本地载入收藏素材
        /// <summary>
        /// 从本地载入会员的收藏素材
        /// </summary>
        /// <returns></returns>
        public static ClientOptions LoadFavoriteHit(Guid mainCategoryId, Guid smallCategoryId, string tag, int startIndex, int num, ref int totalCount, ref List<Material> materialList)
        {
            using (var db = getSQLiteConnection())
            {
                var sql = "select * from Material where MaterialId IN"
                    + " (select distinct MaterialId from MaterialFavoriteHit where HitsType = 0 and UserId=@1)";
                // @1 is bound to Guid.Empty, so only favourites stored under the empty user id are
                // read. Favourites are HitsType 0; recently used entries are HitsType 2.
                var args = new List<object> { Guid.Empty };
                // An empty main category id means no category filter. Otherwise the filter depends
                // on whether the category has children.
                if (Guid.Empty != mainCategoryId)
                {
                    //先找一级ID下是否存在更细分类
                    var subSql = @"select CategoryId from MaterialCategory where ParentCategory =@1";
                    // Only CategoryId is selected, so the other MaterialCategory fields of these
                    // objects keep their defaults.
                    var cquery = db.Query<MaterialCategory>(subSql, mainCategoryId);
                    // With no children the main id itself is matched. With children, only the
                    // direct children's ids are allowed; the main id and deeper levels are not
                    // included. These ids are written into the SQL text, not bound.
                    if (cquery.Count == 0)
                    {
                        //如果不存在，则按一级ID查询
                        sql += string.Format(" and CategoryId='{0}'", mainCategoryId);
                    }
                    else
                    {
                        //如果存在，并且选中了一级类型，则查询其下所有的二级子类型（只考虑一层二级类型）
                        sql += string.Format(" and CategoryId in ({0})", Arg_IN.Str(cquery.Select(m => m.CategoryId.ToString()).ToList()));
                    }
                }

                // This condition is ANDed with the one above. When a main category with children
                // is also set, the small id must be one of those children or nothing is returned.
                if (Guid.Empty != smallCategoryId)
                {
                    sql += string.Format(" and CategoryId='{0}'", smallCategoryId);
                }

                if (!string.IsNullOrEmpty(tag))
                {
                    // @2 is the second distinct parameter, matching the second entry in args. %
                    // and _ inside the tag act as LIKE wildcards.
                    sql += " and Tag like @2";
                    args.Add("%" + tag + "%");
                }

                var tsql = sql;
                // totalCount comes from running the whole filtered query and counting the rows,
                // before ordering and paging are added.
                var tquery = db.Query<Material>(tsql, args.ToArray());
                totalCount = tquery.Count;

                sql += " order by CreateTime desc";
                // SQLite reads LIMIT a,b as offset a and count b. So startIndex 20 and num 10
                // return rows 21 to 30 of the ordered result, and a negative num means no upper
                // bound.
                sql += " limit " + startIndex + "," + num;

                var query = db.Query<Material>(sql, args.ToArray());
                if (query.Count > 0)
                {
                    materialList.AddRange(query);
                }
            }

            // Returns success once both queries have run. Matching rows are appended after
            // whatever the caller's list already held.
            return new ClientOptions(true);
        }

        /// <summary>
        /// 从本地载入会员的素材
        /// </summary>
        /// <returns></returns>
        public static ClientOptions LoadMaterial(
            MemberMaterialFrom from,
            Guid mainCategoryId, Guid smallCategoryId, string tag,
            int startIndex, int num, ref int totalCount, ref List<Material> materialList)
        {
            using (var db = getSQLiteConnection())
            {
                #region 构造查询语句
                // The WHERE test on mm.[From] drops rows where the left join found no
                // MemberMaterial, so only materials linked to this origin and not attention-marked
                // remain. The TagMaterial join gives one row per tag, which DISTINCT folds back to
                // one per material. From is bracketed because it is an SQL keyword.
                var sql = @" select distinct m.* from Material as m 
left join MemberMaterial as mm on mm.MaterialId = m.MaterialId and mm.[From] = @1
left join MaterialCategory as mc on mc.CategoryId = m.CategoryId
left join TagMaterial as tm on tm.MaterialId=m.MaterialId
where mm.[From] = @2 and mm.IsAttention = 0";
                // @1 and @2 are distinct parameter names, so the origin value is supplied twice.
                var args = new List<object> { from, from };
                if (Guid.Empty != mainCategoryId)
                {
                    var subQuery = db.Query<MaterialCategory>("select * from MaterialCategory where ParentCategory = @1", mainCategoryId);
                    if (subQuery.Count == 0)
                    {
                        // Parameters bind by order of first appearance, not by the number in the
                        // name. With no main category but a small category and a tag, @4 becomes
                        // the third parameter and @5 the fourth, which matches the order in which
                        // args are appended.
                        sql += string.Format(" and m.CategoryId= @3", mainCategoryId);
                        args.Add(mainCategoryId);
                    }
                    else sql += string.Format(" and m.CategoryId in ({0})", Arg_IN.Str(subQuery.Select(o => o.CategoryId.ToString()).ToList()));
                }
                if (Guid.Empty != smallCategoryId)
                {
                    sql += string.Format(" and m.CategoryId= @4", smallCategoryId);
                    args.Add(smallCategoryId);
                }
                if (!String.IsNullOrEmpty(tag))
                {
                    // @5 appears twice but is one parameter, so one argument fills both LIKE
                    // tests. Tag names are matched through a subquery on the Tag table.
                    sql += " and ( m.Tag like @5 or tm.TagContent in (select TagId from Tag where TagName like @5) )";
                    args.Add("%" + tag + "%");
                }
                #endregion

                sql += " order by MemberSort desc";
                var tquery = db.Query<Material>(sql, args.ToArray());
                // The count is taken from the full ordered result, before paging.
                totalCount = tquery.Count;

                sql += " limit " + startIndex + "," + num;

                var query = db.Query<Material>(sql, args.ToArray());
                // Appended even when empty, so materialList must not be null.
                materialList.AddRange(query);
                return new ClientOptions(true);
            }
        }

        #endregion

        #region LoadAllMaterial 从本地载入所有的素材（文件、保存、下载）
        /// <summary>
        /// 从本地载入所有的素材
        /// </summary>
        /// <returns></returns>
        public static ClientOptions LoadAllMaterial(ref List<Material> materials, MemberMaterialFrom from)
        {
            // Returns every material linked to a MemberMaterial row of this origin, oldest
            // IconTime first, appended to the caller's list. Rows updated by SetDownloadFinish all
            // share the fixed IconTime written there.
            using (var db = getSQLiteConnection())
            {
                var sql = "";
                sql = "select * from Material";
                sql += " where MaterialId IN"; 
                sql += " (select MaterialId from MemberMaterial where [From]=@1)";
                sql += " order by IconTime asc";
                var query = db.Query<Material>(sql, from);
                if (query.Count > 0)
                    materials.AddRange(query);
                return new ClientOptions(true);
            }
        }
        #endregion

        #region SaveMaterialFavoriteHit
        /// <summary>
        /// SaveMaterialFavoriteHit
        /// </summary>
        /// <returns></returns>
        public static bool SaveMaterialFavoriteHit(MaterialFavoriteHit mfh)
        {
            using (var db = getSQLiteConnection())
            {
                // An existing row with the same primary key is replaced. The result is true
                // whenever the call completes.
                db.InsertOrReplace(mfh);
                return true;
            }
        }
        #endregion

        /// <summary>
        /// UnCollection
        /// </summary>
        /// <returns></returns>
        public static bool DeleteMaterialFavoriteHit(Material material,int hitsType)
        {
            using (var db = getSQLiteConnection())
            {
                // Favourites are kept under the empty user id, as MaterialIO saves them and
                // LoadFavoriteHit reads them.
                var result = db.Execute("DELETE from MaterialFavoriteHit where UserId = @1 and HitsType=@2 and MaterialId = @3", Guid.Empty,hitsType, material.MaterialId);
                return result > 0;
            }
        }


        #region LoadMaterialTag

        /// <summary>
        /// LoadMaterialTag
        /// </summary>
        /// <returns></returns>
        public static bool LoadMaterialTag(Guid mateiralId, ref List<TagInfo> tagInfoList)
        {
            using (var db = getSQLiteConnection())
            {
                // Because of the left join, a link whose TagContent has no Tag row yields a
                // TagInfo with null id and name.
                var sql = "select ti.TagId,ti.TagName from TagMaterial as tm";
                sql += " left join Tag as ti on tm.TagContent=ti.TagId";
                sql += " where tm.MaterialId=@1";
                var query = db.Query<TagInfo>(sql, mateiralId);
                if (query.Count > 0)
                {
                    foreach (var item in query)
                    {
                        // Duplicates are checked against the whole caller list, including entries
                        // that were already there. A second null-id row is also skipped, since
                        // null equals null.
                        var isAdded = tagInfoList.Exists(d => d.TagId == item.TagId);
                        if (!isAdded)
                            tagInfoList.Add(item);
                    }
                }
                return true;
            }
        }
        #endregion

        #region SaveMaterialTag
        /// <summary>
        /// 插入或更新tag表（支持多个标签）tag存在的话、更新索引即可、否则插入tag
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static bool SaveMaterialTag(Guid materialId, string tagStr, ref TagInfo tag)
        {
            // Rebuilds all tag links of one material from tagStr, split on Config.SplitTagSign
            // with empty parts dropped. Tag names that do not exist yet are created. Material.Tag
            // is then refreshed from the links, and tag is set to the last name processed.
            using (var db = getSQLiteConnection())
            {
                var sql = "";
                // tag stays null when no names remain after splitting. In that case the links are
                // still deleted below, but Material.Tag keeps its old text, because the update
                // happens only inside the loop.
                tag = null;
                var tags = tagStr.Split(new char[] { Config.SplitTagSign }, StringSplitOptions.RemoveEmptyEntries);
                //先删素材与标签的关系表里的数据，再插入
                sql = "delete from TagMaterial where MaterialId=@1";
                // Old links are removed first so that only the names in tagStr stay linked.
                var result = db.Execute(sql, materialId);
                foreach (var tagName in tags)
                {
                    //确认是否存在这个标签ID了
                    var tagId = string.Empty;
                    sql = "select * from Tag where TagName=@1";
                    // Names are matched exactly. When several rows share a name, the first row's
                    // id is reused.
                    var isExist = db.Query<TagInfo>(sql, tagName);

                    //将标签名转成标签ID、并更新标签表
                    if (isExist.Count == 0)
                    {
                        //生成一个新的标签ID
                        tagId = Guid.NewGuid().ToString();
                        var insertTag = new TagInfo
                        {
                            TagId = tagId,
                            TagName = tagName
                        };
                        // A new name gets a fresh Guid text as its id.
                        result = db.InsertOrReplace(insertTag);
                    }
                    else
                    {
                        tagId = isExist[0].TagId;
                    }

                    //更新素材与标签的关系表里的数据
                    var newTag = new TagMaterial
                    {
                        MaterialId = materialId,
                        TagContent = tagId
                    };
                    // A plain Insert is used here, unlike the insert-or-replace calls elsewhere in
                    // this method.
                    result = db.Insert(newTag);

                    //获取素材的标签ID结果集，并拼装标签字符串
                    sql = "select * from TagMaterial where MaterialId=@1";
                    // The tag text is rebuilt from every link present so far on each pass. Example
                    // with names A and B: after A it is the sign then A, after B it is the sign,
                    // A, the sign, B, in the order SQLite returns the links.
                    var tm = db.Query<TagMaterial>(sql, materialId);
                    var tagstr = "";
                    if (tm.Count > 0)
                    {
                        foreach (var item in tm)
                        {
                            sql = "select * from Tag where TagId=@1";
                            // Every link read here was inserted by this method with an existing or
                            // just created Tag row, so the lookup finds a row.
                            var tagInfo = db.Query<TagInfo>(sql, item.TagContent)[0];
                            tagstr += string.Format("{0}{1}", Config.SplitTagSign, tagInfo.TagName);
                        }
                    }
                    tag = new TagInfo
                    {
                        TagId = tagId,
                        TagName = tagName
                    };
                    result = db.Execute("update Material set Tag = @1 where MaterialId = @2", tagstr, materialId);
                }
                // Always true once the loop finishes; the individual insert and update results are
                // not checked.
                return true;
            }
        }

        #endregion

        #region SaveMaterialRecentlyUsed 插入一条最近使用记录
        /// <summary>
        /// 插入一条最近使用记录
        /// </summary>
        /// <returns></returns>
        public static bool SaveMaterialRecentlyUsed(Guid materialId, bool isCustom)
        {
            // Recently used entries are stored as HitsType 2 under the empty user id, next to
            // favourites in the same table.
            MaterialFavoriteHit model = new MaterialFavoriteHit
            {
                CreateTime = DateTime.Now,
                UserId = Guid.Empty,
                FavoriteId = Guid.NewGuid(),
                HitsType = 2,
                MaterialId = materialId
            };

            // Each call writes a new row with a new FavoriteId and sets the material's IsCustom
            // flag. The connection is closed before the trimming below.
            using (var db = getSQLiteConnection())
            {
                db.InsertOrReplace(model);
                db.Execute("update Material set IsCustom=@1 where MaterialId=@2", isCustom, materialId);
            }

            List<MaterialFavoriteHit> list;
            // Trimming depends on the order of the list that RecentlyUsed.LoadRecentlyUsed
            // returns. A failed load returns false after the new row has already been written.
            ClientOptions result = RecentlyUsed.LoadRecentlyUsed(Guid.Empty, out list, true);
            if (!result.IsSuccess())
            {
                return false;
            }
            // Entries from index 10 on are deleted. Example: 13 entries remove indices 10, 11 and
            // 12. The delete result does not change the returned true.
            if (list.Count > 10)
            {
                List<MaterialFavoriteHit> clist = new List<MaterialFavoriteHit>();
                for (int i = 10; i < list.Count; i++)
                {
                    clist.Add(list[i]);
                }
                result = RecentlyUsed.DeleteRecentlyUsed(clist);
            }
            return true;
        }
        #endregion

        #region SaveData_All 插入从web数据库下载用来同步数据 将之前的方法合并
        /// <summary>
        /// Syncs server lists into the local store. Steps: set the update flags, optionally drop
        /// custom categories, delete local materials missing from memberMaterialList, prune
        /// categories, save categories, turn tag ids into tag text, then write materials, member
        /// links, files and tag links.
        /// </summary>
        public static bool SaveData_All(List<MemberMaterial> memberMaterialList, List<Material> materialList, List<MaterialFile> fileList, List<TagMaterial> tagList, List<TagInfo> TagInfos, List<MaterialCategory> categoryList, ref bool isCategoryUpdate, ref bool isMaterialUpdate)
        {
            // Returns false only when both lists are null.
            if ((memberMaterialList == null && materialList == null ))
            {
                return false;
            }
            isMaterialUpdate = materialList.Count > 0 || memberMaterialList.Count > 0 || fileList.Count > 0 || tagList.Count > 0 || TagInfos.Count > 0 ? true : false;
            // Both flags come from the lists as received, before custom categories are filtered
            // out below; removing stale materials below also sets isMaterialUpdate.
            isCategoryUpdate = categoryList.Count > 0 ? true : false;

            if (Config.IsFixedCategory)
            {
                if (categoryList != null && categoryList.Count > 0)
                {
                    // This filtered list is also used for pruning below, so local custom
                    // categories are deleted too when the setting is on.
                    categoryList = categoryList.Where(m => !m.IsCustom).ToList();
                }
            }

            #region 删除本地没有添加标志或者素材已经被删除分类关联关系;添加可能性有一轮新内容正在被创建过程中，顺延

            // The empty Guid is always in the kept set. With an empty member list, every material
            // except one with an empty id is removed.
            var materialIdList_empty = new List<Guid> { Guid.Empty };
            foreach (var item in memberMaterialList)
            {
                materialIdList_empty.Add(item.MaterialId);
            }

            using (var db = getSQLiteConnection())
            {
                var sql = string.Format("select * from Material where MaterialId not in ({0})", Arg_IN.Str(materialIdList_empty));
                var tempMList = db.Query<Material>(sql);
                foreach (var material in tempMList)
                {
                    // The file-deletion result goes to its own flag; each removal counts as an
                    // update.
                    var isNeedDeleteFile = false;
                    // DeleteMaterial opens a second connection while this one is still open, and
                    // deletes rows and files. Its return value is not checked.
                    DeleteMaterial(material.MaterialId, ref isNeedDeleteFile);
                    isMaterialUpdate = true;
                    
                    //判断是不是素材所在分类是不是自定义首页可显示的分类
                    sql = "select * from MaterialCategory where CategoryId=@1";
                    var category = db.Query<MaterialCategory>(sql,material.CategoryId);
                    if (category.Count > 0)
                        if (!Config.GetShowFreeHomeCategory.Contains(category[0].CategoryCnName))
                        {
                            var sql_update = "update ItemInfo set Tag='-1' where ItemID=@1";
                            // Only the ItemInfo row with this material's ItemId gets Tag '-1', and
                            // only when the category name is not in
                            // Config.GetShowFreeHomeCategory.
                            db.Execute(sql_update, material.ItemId);
                        }
                }
                // Any local category, including one seeded by CheckSql, survives only if its id is
                // in the possibly filtered categoryList.
                sql = string.Format("delete from MaterialCategory where CategoryId not in ({0})", Arg_IN.Str(categoryList.Select(m => m.CategoryId.ToString()).ToList()));
                db.Execute(sql);
            }

            #endregion

            if (categoryList != null && categoryList.Count > 0)
            {
                // SaveCategory opens its own connection and inserts or replaces by primary key.
                SaveCategory(categoryList);
            }
            
            // With an empty member list nothing more is written and true is returned after the
            // deletions above.
            if (memberMaterialList.Count > 0)
            {
                #region 将列表中的tag转换为tag表
                using (var db = getSQLiteConnection())
                {
                    string sql;
                    // Tag rows are written before the lookups so that tag ids from this same batch
                    // resolve.
                    db.InsertOrReplaceAll(TagInfos);
                    foreach (var item in materialList)
                    {
                        // Materials without a TagList keep the Tag text they arrived with.
                        if (item.TagList == null)
                            continue;
                        var tagStr = "";
                        for (int i = 0; i < item.TagList.Count; i++)
                        {
                            sql = "select * from Tag where TagId=@1";
                            var tag = db.Query<TagInfo>(sql, item.TagList[i]);
                            if (tag.Count != 0)
                            {
                                // Each name is prefixed with Config.SplitTagSign, so ids that
                                // resolve to Red and Blue give the sign, Red, the sign, Blue. Ids
                                // with no Tag row are skipped. TagInfos is written first, so the
                                // tags of this batch resolve too.
                                tagStr += string.Format("{0}{1}", Config.SplitTagSign, tag[0].TagName);
                            }
                        }
                        // Overwrites the Tag text, so it is empty when no id resolved.
                        item.Tag = tagStr;
                    }
                }
                #endregion

                using (var db = getSQLiteConnection())
                {
                    // Each InsertOrReplaceAll runs its own transaction. A failure in a later list
                    // leaves the earlier lists written while the method returns false.
                    try
                    {
                        db.InsertOrReplaceAll(materialList);
                        db.InsertOrReplaceAll(memberMaterialList);
                        db.InsertOrReplaceAll(fileList);
                        db.InsertOrReplaceAll(tagList);
                    }
                    catch (Exception ex)
                    {
                        Log.Instance("SaveData_All").WriteError(ex);
                        return false;
                    }
                }
                return true;
            }
            return true;
        }
        #endregion

        #region SaveData 插入从web数据库下载用来同步数据

        /// <summary>
        /// 插入从web数据库下载用来同步数据
        /// </summary>
        /// <param name="memberMaterialList"></param>
        /// <returns></returns>
        public static bool SaveData(List<MemberMaterial> memberMaterialList, List<Material> materialList, List<MaterialFile> fileList, List<TagMaterial> tagList)
        {
            // Both the member and material lists must be non-empty; otherwise nothing is written
            // and false is returned.
            if (memberMaterialList == null || memberMaterialList.Count == 0 || materialList == null || materialList.Count == 0)
            {
                return false;
            }
            #region 将列表中的tag转换为tag表
            // Unlike SaveData_All, the Tag table is not filled here, so only tags already stored
            // locally resolve.
            using (var db = getSQLiteConnection())
            {
                string sql;
                foreach (var item in materialList)
                {
                    if (item.TagList == null)
                        continue;
                    var tagStr = "";
                    for (int i = 0; i < item.TagList.Count; i++)
                    {
                        sql = "select * from Tag where TagId=@1";
                        var tag = db.Query<TagInfo>(sql, item.TagList[i]);
                        if (tag.Count != 0)
                        {
                            // Names are quoted and comma-joined: Red and Blue give "Red","Blue".
                            // The comma depends on the index, not on earlier matches, so an
                            // unresolved first id followed by Blue gives ,"Blue".
                            if (i == 0)
                                tagStr += string.Format("\"{0}\"", tag[0].TagName);
                            else
                                tagStr += string.Format(",\"{0}\"", tag[0].TagName);
                        }
                    }
                    item.Tag = tagStr;
                }
            }
            #endregion

            using (var db = getSQLiteConnection())
            {
                // Here member links are written before materials. As in SaveData_All, each list
                // commits on its own, so a failure keeps the lists already written.
                try
                {
                    db.InsertOrReplaceAll(memberMaterialList);
                    db.InsertOrReplaceAll(materialList);
                    db.InsertOrReplaceAll(fileList);
                    db.InsertOrReplaceAll(tagList);
                }
                catch (Exception ex)
                {
                    Log.Instance("P-SaveData").WriteError(ex);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region SaveGroup
        /// <summary>
        /// 插入一条组
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool SaveGroup(MaterialGroupInfo group)
        {
            // Null returns false. Otherwise the group is inserted or replaced by primary key.
            if (group == null)
            {
                return false;
            }
            using (var db = getSQLiteConnection())
            {
                db.InsertOrReplace(group);
                return true;
            }
        }

        #endregion

        #region LoadGroup
        /// <summary>
        /// LoadGroup
        /// </summary>
        /// <param name="groupList"></param>
        /// <returns></returns>
        public static ClientOptions LoadGroup(ref List<MaterialGroupInfo> groupList)
        {
            using (var db = getSQLiteConnection())
            {
                // The empty Guid is written into the SQL text as a quoted literal. The result
                // holds groups whose UserId is the MemberId of a joined MemberMaterial row of the
                // empty user, with MemberId set.
                var sql = "select * from MaterialGroupInfo where MemberId is not null and UserId IN (Select MemberId from MemberMaterial where IsJoined=1 and UserId='"+Guid.Empty+"')";
                var query = db.Query<MaterialGroupInfo>(sql);
                if (query.Count > 0)
                {
                    groupList.AddRange(query);
                }
                // Success is returned even when no group matches. Matches are appended after the
                // caller's existing entries.
                return new ClientOptions(true);
            }
        }
        #endregion

        #region DeleteGroupMapping
        /// <summary>
        /// DeleteGroupMapping
        /// </summary>
        /// <returns></returns>
        public static bool DeleteGroupMapping(Guid groupId,Guid materialId,ref bool ownerGroup)
        {
            using (var db = getSQLiteConnection())
            {
                // A non-empty groupId removes only that group's mapping to the material and
                // reports ownerGroup false. An empty groupId removes the material's MemberMaterial
                // row under the empty user instead and reports true.
                if (Guid.Empty!=groupId)
                {
                    var num = db.Execute("DELETE from MaterialGroupMapping where GroupInfoId = @1 AND MaterialId=@2", groupId,materialId);
                    ownerGroup = false;
                    // True is returned whether or not any row was deleted; the delete count is not
                    // checked.
                    return true;
                }
                else
                {
                    var num = db.Execute("DELETE from MemberMaterial where UserId = @1 AND MaterialId=@2",Guid.Empty,materialId);
                    ownerGroup = true;
                    return true;
                }
            }
        }
        #endregion

        #region SaveGroupMapping
        /// <summary>
        /// 插入一条组映射
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static bool SaveGroupMapping(MaterialGroupMapping map)
        {
            if (map == null)
            {
                return false;
            }
            using (var db = getSQLiteConnection())
            {
                db.InsertOrReplace(map);
                return true;
            }
        }
        #endregion

        #region DeleteGroup
        /// <summary>
        /// DeleteGroup
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool DeleteGroup(MaterialGroupInfo group)
        {
            using (var db = getSQLiteConnection())
            {
                // The group row goes first, then its mappings. There is no transaction, and true
                // is returned even when nothing matched.
                var num = db.Execute("DELETE from MaterialGroupInfo where GroupInfoId = @1",group.GroupInfoId);
                num = db.Execute("DELETE from MaterialGroupMapping where GroupInfoId = @1", group.GroupInfoId);
                return true;
            }
        }
        #endregion

        #region LoadMemberMaterial
        /// <summary>
        /// LoadMemberMaterial
        /// </summary>
        /// <param name="materialId"></param>
        /// <returns></returns>
        public static ClientOptions LoadMemberMaterial(Guid materialId, ref List<MemberMaterial> memberMaterials)
        {
            using (var db = getSQLiteConnection())
            {
                // Rows for every origin are returned, appended to the caller's list. A success
                // result comes back whenever the query runs.
                var sql = "select * from MemberMaterial where MaterialId=@1";
                var query = db.Query<MemberMaterial>(sql, materialId);
                if (query.Count > 0)
                {
                    memberMaterials.AddRange(query);
                }
                return new ClientOptions(true);
            }
        }
        #endregion

        /// <summary>
        /// Uses the caller's open connection and leaves it open. A null list is a no-op. Each
        /// object is written by its own statement with no wrapping transaction, unlike
        /// InsertOrReplaceAll, so a failure partway keeps the earlier objects.
        /// </summary>
        public static void InsertOrReplace<T>(SQLiteConnection db, IList<T> objList)
        {
            if (objList == null)
                return;
            foreach (var obj in objList)
                db.InsertOrReplace(obj);
        }
    }
}
