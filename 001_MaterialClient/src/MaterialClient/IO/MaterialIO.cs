/*
 * Routes the client's storage and server calls to one backend. Persistence methods switch on a
 * static store kind, which starts as SQLite, and forward to MaterialMysqlDB or MaterialSqliteDB,
 * falling back to false or a failed ClientOptions when no case matches. Server methods call
 * MaterialService, most of them only while a static online flag is set. Many results come back
 * through ref parameters that the callee fills, so on a fallback the caller's ref value is kept.
 * SendDeleteMaterial joins both sides, reading the local member record to pick the origin it sends
 * to the server.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows;
using log4net;
using MaterialClient.DB;
using MaterialClient.Models;
using MaterialClient.Net;
using MaterialClient.Log;

namespace MaterialClient.IO
{
    /// <summary>
    /// 本地存储映射
    /// </summary>
    public class MaterialIO
    {
        #region 初始化

        /// <summary>
        /// Holds no state of its own; every member is static, so callers use the class without
        /// creating an instance.
        /// </summary>
        public MaterialIO()
        {

        }

        /// <summary>
        /// No member of this class assigns this field after the initializer, so each switch here
        /// runs its Sqlite case. Methods that have only a MySql case, such as UpdateTable and
        /// CreateTable, therefore return their failed default.
        /// </summary>
        private static DataSourceKind _DatabaseType = DataSourceKind.Sqlite;

        /// <summary>
        /// Gates the server calls in this class. While false, those methods return a failed
        /// ClientOptions without contacting the server. Login, the upload methods and the cover and
        /// info updates do not check it.
        /// </summary>
        private static bool IP_HAVE_NET = true;
        #endregion

        #region DB

        /// <summary>
        /// 设置素材会否下载完成素材信息
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="isDownloadFinish"></param>
        /// <returns></returns>
        public static bool SetDownloadFinish(Guid materialId, bool isDownloadFinish)
        {
            // Marks one material's download as finished or not in the selected store and returns
            // that store's result unchanged.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SetDownloadFinish(materialId, isDownloadFinish);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SetDownloadFinish(materialId, isDownloadFinish);
            }
            // Reached only for a store kind without a case; no store is touched and the flag is
            // not saved.
            return false;
        }

        /// <summary>
        /// 设置素材保存路径
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="savePath"></param>
        /// <returns></returns>
        public static bool SetMaterialSavePath(Guid materialId, string savePath)
        {
            // Only SQLite saves the path. Under MySql nothing is written and false comes back, the
            // same value as a failed write.
            switch (_DatabaseType)
            {
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SetMaterialSavePath(materialId, savePath);
            }
            return false;
        }

        /// <summary>
        /// 从本地加载下载失败的素材Id
        /// </summary>
        /// <param name="materialList">素材Id</param>
        /// <returns></returns>
        public static ClientOptions LoadDownloadFailMaterial(ref List<Material> materialList)
        {
            // The store fills materialList through ref. With no matching case the list stays as
            // the caller passed it and a failed ClientOptions is returned.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.LoadDownloadFailMaterial(ref materialList);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.LoadDownloadFailMaterial(ref materialList);
            }
            return new ClientOptions(false);
        }

        /// <summary>
        /// 更新数据结构
        /// </summary>
        /// <param name="server">数据库地址</param>
        /// <param name="db">数据库名称</param>
        /// <param name="user">数据库用户名</param>
        /// <param name="pw">数据库密码</param>
        public static ClientOptions UpdateTable(string server, string db, string user, string pw)
        {
            // Schema updates go only through MySql. Under SQLite a failed result here does not
            // by itself mean the database is unusable.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.UpdateTable(server, db, user, pw);
            }
            return new ClientOptions(false);
        }

        /// <summary>
        /// 创建所有数据库
        /// </summary>
        /// <returns></returns>
        public static ClientOptions CreateTable(string server, string db, string user, string pw)
        {
            // As with UpdateTable, only MySql creates tables through this path, and other kinds
            // get a failed result.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.CreateTable(server, db, user, pw);
            }
            return new ClientOptions(false);
        }

        /// <summary>
        /// 存储路径设置
        /// </summary>
        /// <param name="categoryId"></param>
        public static bool LoadSavePathSetting(ref SavePathSetting savePath, Guid userId, Guid categoryId)
        {
            // savePath is overwritten by the store's lookup for this user and category. With no
            // matching case the caller's value is kept and tested as is, so a non-null value
            // passed in then yields true.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    savePath = MaterialMysqlDB.LoadSavePathSetting(userId, categoryId);
                    break;
                case DataSourceKind.Sqlite:
                    savePath = MaterialSqliteDB.LoadSavePathSetting(userId, categoryId);
                    break;
            }
            // Success means only that a setting object came back; a store that returns null for
            // "not found" makes this false.
            return savePath != null;

        }

        /// <summary>
        /// 存储路径设置
        /// </summary>
        /// <param name="materialId"></param>
        public static bool LoadSavePathSettingByMaterialId(ref SavePathSetting savePath, Guid userId, Guid materialId)
        {
            // There is no MySql lookup by material id.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    // Under MySql the caller's value is discarded, so the method always returns
                    // false for that store.
                    savePath = null;
                    break;
                case DataSourceKind.Sqlite:
                    savePath = MaterialSqliteDB.LoadSavePathSettingByMaterialId(userId, materialId);
                    break;
            }
            return savePath != null;

        }

        /// <summary>
        /// 存储路径设置
        /// </summary>
        /// <param name="userId"></param>
        public static bool LoadSavePathSetting(ref List<SavePathSetting> savePathSettingList, Guid userId)
        {
            // Starts as success and is cleared below; the list from the store is handed back
            // through ref either way.
            bool ret = true;
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    savePathSettingList = MaterialMysqlDB.LoadSavePathSettingList(userId);
                    break;
                case DataSourceKind.Sqlite:
                    savePathSettingList = MaterialSqliteDB.LoadSavePathSettingList(userId);
                    break;
            }
            // An empty list counts as failure as well as null. For example, a user with 0 saved
            // paths gets false even though the store returned a list.
            if (savePathSettingList == null || savePathSettingList.Count == 0)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 存储路径设置
        /// </summary>
        /// <param name="userId"></param>
        public static bool LoadSavePathSetting(ref List<SavePathSetting> savePathSettingList, Guid userId, string server, string database, string user, string pwd)
        {
            bool ret = true;
            switch (_DatabaseType)
            {
                // Only the MySql branch uses the connection arguments, so it can query a server
                // other than the default one.
                case DataSourceKind.MySql:
                    savePathSettingList = MaterialMysqlDB.LoadSavePathSettingList(userId, server, database, user, pwd);
                    break;
                case DataSourceKind.Sqlite:
                    // The Sqlite branch ignores server, database, user and pwd and loads by userId
                    // alone, exactly as the two-argument overload does.
                    savePathSettingList = MaterialSqliteDB.LoadSavePathSettingList(userId);
                    break;
            }
            if (savePathSettingList == null || savePathSettingList.Count == 0)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 存储路径设置
        /// </summary>
        /// <param name="savePathSettingList"></param>
        public static bool SaveSavePathSetting(List<SavePathSetting> savePathSettingList)
        {
            // Saves a whole list of settings in one call to the selected store and returns its
            // result.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveSavePathSetting(savePathSettingList);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveSavePathSetting(savePathSettingList);
            }
            return false;
        }

        /// <summary>
        /// 保存存储路径
        /// </summary>
        /// <param name="savePath"></param>
        /// <returns></returns>
        public static bool SaveSavePathSetting(SavePathSetting savePath)
        {
            // Single-setting form of the list overload above; the store decides whether this
            // inserts or updates.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveSavePathSetting(savePath);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveSavePathSetting(savePath);
            }
            return false;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="user">用户</param>
        /// <returns></returns>
        public static ClientOptions Login(string name, string password, ref UserInfo user)
        {
            // The service fills user through ref; its ClientOptions is returned unchanged.
            return MaterialService.Login(name, password, ref user);
        }

        /// <summary>
        /// 从数据库加载素材大分类
        /// </summary>
        /// <param name="categoryList">素材大分类</param>
        /// <returns></returns>
        public static bool LoadCategory(bool isCustom, ref List<MaterialCategory> categoryList)
        {
            // categoryList is replaced by whatever the store returns, which may be null. With no
            // matching case the caller's list is kept.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    categoryList = MaterialMysqlDB.LoadCategory(isCustom);
                    break;
                case DataSourceKind.Sqlite:
                    categoryList = MaterialSqliteDB.LoadCategory(isCustom);
                    break;
            }
            // Always true, whatever was loaded, so only the list itself shows whether categories
            // were found.
            return true;
        }

        /// <summary>
        /// 保存从服务器获取的素材大分类信息
        /// </summary>
        /// <param name="Categories">素材大分类数组</param>
        /// <returns></returns>
        public static bool SaveCategory(List<MaterialCategory> Categories)
        {
            // Writes the category list to the selected store; the server fetch that produces it is
            // LoadAllCategory.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveCategory(Categories);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveCategory(Categories);
            }
            return false;
        }

        /// <summary>
        /// 从数据库加载素材文件信息
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        public static bool LoadMaterialFile(Guid mateiralId, ref List<MaterialFile> files)
        {
            // The store fills files through ref and its boolean is returned; mateiralId is passed
            // through as given.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.LoadMaterialFile(mateiralId, ref files);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.LoadMaterialFile(mateiralId, ref files);
            }
            return false;
        }

        /// <summary>
        /// 删除素材（如果是自己创建的素材，那么只删除映射关系即可；如果是下载后的素材，那么删除映射后要删除本地素材Id）
        /// </summary>
        /// <param name="materialId"></param>
        /// <returns></returns>
        public static bool DeleteMaterial(Guid materialId, ref bool isNeedDeleteFile)
        {
            // The store sets isNeedDeleteFile to tell the caller whether local files must also be
            // removed; this method passes the flag through and deletes no files itself.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.DeleteMaterial(materialId, ref isNeedDeleteFile);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.DeleteMaterial(materialId, ref isNeedDeleteFile);
            }
            return false;
        }

        /// <summary>
        /// 发送一条删除素材的信息到服务器
        /// </summary>
        /// <param name="materia">素材</param>
        /// <returns></returns>
        public static ClientOptions SendDeleteMaterial(Material materia)
        {
            ClientOptions result;
            ClientOptions operResult = new ClientOptions(false);

            // Offline, nothing is looked up or sent and a failed result is returned. materia
            // must not be null once online, because its MaterialId is read below.
            if (IP_HAVE_NET)
            {
                // Origin sent to the server when no local member record exists for the material or
                // the first record is null.
                MemberMaterialFrom _memberMaterialFrom = MemberMaterialFrom.All;
                MemberMaterial _memberMaterial;

                List<MemberMaterial> memberMaterials = new List<MemberMaterial>();
                // Stays failed when no store case matches. In that case the failure is returned
                // without contacting the server.
                result = new ClientOptions(false);

                // The member record is read from the local store, not the server.
                switch (_DatabaseType)
                {
                    case DataSourceKind.MySql:
                        result = MaterialMysqlDB.LoadMemberMaterial(materia.MaterialId, ref memberMaterials);
                        break;
                    case DataSourceKind.Sqlite:
                        result = MaterialSqliteDB.LoadMemberMaterial(materia.MaterialId, ref memberMaterials);
                        break;
                }
                // A failed local lookup is returned as is, so the delete request is never sent in
                // that case.
                if (result.IsSuccess())
                {
                    // Only the first record is used; if several exist for the material, the others
                    // do not affect the origin.
                    _memberMaterial = ListHelper.FirstOrDefault(memberMaterials);
                    if (_memberMaterial != null)
                    {
                        _memberMaterialFrom = _memberMaterial.MemberMaterialFrom;
                    }

                    // Returns the server's result. This only sends the request; removing the local
                    // copy is DeleteMaterial's job.
                    return MaterialService.SendDeleteMaterial(materia, _memberMaterialFrom);
                }
                else
                {
                    return result;
                }


            }
            // Reached only while offline.
            return operResult;
        }

        /// <summary>
        /// 保存素材信息
        /// </summary>
        /// <param name="material">素材信息</param>
        /// <returns></returns>
        public static bool SaveMaterial(Material material, bool deleteFile = false)
        {
            // deleteFile defaults to false and reaches the store unchanged.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveMaterial(material, deleteFile);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveMaterial(material, deleteFile);
            }
            return false;
        }

        /// <summary>
        /// 从远程服务器根据Id加载素材
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="MemberMaterials"></param>
        /// <param name="Materials"></param>
        /// <param name="Files"></param>
        /// <param name="Tags"></param>
        /// <returns></returns>
        public static ClientOptions GetMaterialById(Guid materialId, ref List<MemberMaterial> MemberMaterials, ref List<Material> Materials, ref List<MaterialFile> Files, ref List<TagMaterial> Tags)
        {
            // Stays failed while offline, and the four ref lists then keep the caller's values.
            ClientOptions result = new ClientOptions(false);
            if (IP_HAVE_NET)
            {
                // The single id is wrapped in a one-element list so the batch service call can
                // serve a single lookup.
                List<Guid> idList = new List<Guid>();
                idList.Add(materialId);
                result = MaterialService.GetMaterialsByIds(idList, ref MemberMaterials, ref Materials, ref Files, ref Tags);
            }
            return result;
        }

        /// <summary>
        /// 从数据库加载素材
        /// </summary>
        /// <param name="mainCategoryId">素材大分类Id</param>
        /// <param name="smallCategoryId">素材小分类Id</param>
        /// <param name="tag">标签</param>
        /// <param name="startIndex">起始位置</param>
        /// <param name="num">数量</param>
        /// <param name="totalCount">总数量</param>
        /// <param name="materialList">素材list</param>
        /// <returns>是否获取成功</returns>
        public static ClientOptions LoadMaterial(MemberMaterialFrom from, Guid mainCategoryId, Guid smallCategoryId, string tag, int startIndex, int num, ref int totalCount, ref List<Material> materialList)
        {
            // Filtering by origin, categories and tag, and paging by startIndex and num, happen in
            // the store. totalCount and materialList come back through ref.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.LoadMaterial(from, mainCategoryId, smallCategoryId, tag, startIndex, num, ref totalCount, ref materialList);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.LoadMaterial(from, mainCategoryId, smallCategoryId, tag, startIndex, num, ref totalCount, ref materialList);
            }
            return new ClientOptions(false);
        }

        /// <summary>
        /// 加载收藏清单的素材
        /// </summary>
        /// <param name="mainCategoryId"></param>
        /// <param name="smallCategoryId"></param>
        /// <param name="tag"></param>
        /// <param name="startIndex"></param>
        /// <param name="num"></param>
        /// <param name="totalCount"></param>
        /// <param name="materialList"></param>
        /// <returns></returns>
        public static ClientOptions LoadFavoriteHit(Guid mainCategoryId, Guid smallCategoryId, string tag, int startIndex, int num, ref int totalCount, ref List<Material> materialList)
        {
            // Same paging and filtering arguments as LoadMaterial without an origin. The store
            // picks the favourite and hit records.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.LoadFavoriteHit(mainCategoryId, smallCategoryId, tag, startIndex, num, ref totalCount, ref materialList);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.LoadFavoriteHit(mainCategoryId, smallCategoryId, tag, startIndex, num, ref totalCount, ref materialList);
            }
            return new ClientOptions(false);
        }

        /// <summary>
        /// 加载所有素材
        /// </summary>
        /// <param name="materialList"></param>
        /// <param name="from"></param>
        /// <returns></returns>
        public static ClientOptions LoadAllMaterial(ref List<Material> materialList, MemberMaterialFrom from)
        {
            // The list comes first here, unlike LoadMaterial. The store fills it by origin with no
            // paging.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.LoadAllMaterial(ref materialList, from);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.LoadAllMaterial(ref materialList, from);
            }
            return new ClientOptions(false);
        }

        /// <summary>
        /// 从数据库加载素材标签信息
        /// </summary>
        /// <param name="tagInfoList"></param>
        /// <returns></returns>
        public static bool LoadMaterialTag(Guid mateiralId, ref List<TagInfo> tagInfoList)
        {
            // The store fills tagInfoList through ref; mateiralId is passed through as given.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.LoadMaterialTag(mateiralId, ref tagInfoList);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.LoadMaterialTag(mateiralId, ref tagInfoList);
            }
            return false;
        }

        /// <summary>
        /// Only material.MaterialId reaches the store, so material must not be null. tag is passed
        /// by ref for the store to fill or change.
        /// </summary>
        public static bool SaveMaterialTag(Material material, string tagStr, ref TagInfo tag)
        {
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveMaterialTag(material.MaterialId, tagStr, ref tag);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveMaterialTag(material.MaterialId, tagStr, ref tag);
            }
            return false;
        }

        /// <summary>
        /// Builds the record before any store is chosen, so it is built even when no case matches.
        /// AppSession.GetCurrentUser() is read twice and must return a user here, or reading Id
        /// throws. The time is local DateTime.Now.
        /// </summary>
        public static bool SaveMaterialFavoriteHit(Material material, int hitsType)
        {
            MaterialFavoriteHit bean = new MaterialFavoriteHit()
            {
                MaterialId = material.MaterialId,
                MaterialName = material.MaterialName,
                HitsType = hitsType,
                CreateBy = AppSession.GetCurrentUser().Id,
                CreateByName = AppSession.GetCurrentUser().Name,
                CreateTime = DateTime.Now
            };
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveMaterialFavoriteHit(bean);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveMaterialFavoriteHit(bean);
            }
            return false;
        }

        /// <summary>
        /// Unlike the save above, no record is built here; the material object and hitsType go to
        /// the store as they are.
        /// </summary>
        public static bool DeleteMaterialFavoriteHit(Material material, int hitsType)
        {
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.DeleteMaterialFavoriteHit(material, hitsType);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.DeleteMaterialFavoriteHit(material, hitsType);
            }
            return false;
        }

        /// <summary>
        /// Records a use of one material; isCustom is passed through for the store to interpret.
        /// </summary>
        public static bool SaveMaterialRecentlyUsed(Guid materialId, bool isCustom)
        {
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveMaterialRecentlyUsed(materialId, isCustom);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveMaterialRecentlyUsed(materialId, isCustom);
            }
            return false;
        }

        #endregion

        #region 服务器

        /// <summary>
        /// 从服务器获取所有的素材大分类数据
        /// </summary>
        /// <param name="Categories">素材大分类列表</param>
        /// <returns></returns>
        public static ClientOptions LoadAllCategory(ref List<MaterialCategory> Categories)
        {
            // Stays failed while offline, and Categories then keeps the caller's value. Saving the
            // fetched list locally is SaveCategory's or SaveData_New's job.
            ClientOptions result = new ClientOptions(false);
            if (IP_HAVE_NET)
            {
                result = MaterialService.LoadCategories(ref Categories);
            }
            return result;
        }

        /// <summary>
        /// 从服务器获取所有的标签数据
        /// </summary>
        /// <param name="TagInfos">标签列表</param>
        /// <returns></returns>
        public static ClientOptions LoadAllTag(ref List<TagInfo> TagInfos)
        {
            // Fetches tags from the server only; offline, TagInfos is left as passed and a failed
            // result comes back.
            ClientOptions result = new ClientOptions(false);
            if (IP_HAVE_NET)
            {
                result = MaterialService.LoadTags(ref TagInfos);
            }
            return result;
        }

        /// <summary>
        /// 从服务器获取所有的MemberMaterial，Material，MaterialField，MaterialFile，MaterialTag数据
        /// </summary>
        /// <param name="lastGetDataTime"></param>
        /// <param name="memberMaterials"></param>
        /// <param name="Materials"></param>
        /// <param name="Files"></param>
        /// <param name="Tags"></param>
        /// <returns></returns>
        public static ClientOptions LoadAllData_New(ref DateTime lastGetDataTime, ref List<MemberMaterial> memberMaterials, ref List<Material> Materials, ref List<MaterialFile> Files, ref List<TagMaterial> Tags)
        {
            // lastGetDataTime is passed by ref, so the service receives the caller's timestamp and
            // may replace it. Offline it stays unchanged.
            ClientOptions result = new ClientOptions(false);
            if (IP_HAVE_NET)
            {
                // The origin is fixed to All, so member materials of every origin are requested.
                result = MaterialService.QueryMaterialHistory(ref lastGetDataTime, ref memberMaterials, ref Materials, ref Files, ref Tags, MemberMaterialFrom.All);
            }
            return result;
        }

        /// <summary>
        /// 保存从服务器获取的MemberMaterial， Material， MaterialField，和MaterialFile，MaterialTag数据到本地数据库
        /// </summary>
        /// <param name="memberMaterials"></param>
        /// <param name="Materials"></param>
        /// <param name="Files"></param>
        /// <param name="Tags"></param>
        /// <param name="isCategoryUpdate"></param>
        /// <param name="isMaterialUpdate"></param>
        /// <returns></returns>
        public static bool SaveData_New(List<MemberMaterial> memberMaterials, List<Material> Materials, List<MaterialFile> Files, List<TagMaterial> Tags, List<TagInfo> TagInfos, List<MaterialCategory> Categories, ref bool isCategoryUpdate, ref bool isMaterialUpdate)
        {
            // Forwards to the stores' SaveData_All, which also takes tag infos and categories. The
            // two ref flags are passed through for the store to set.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveData_All(memberMaterials, Materials, Files, Tags, TagInfos, Categories, ref isCategoryUpdate, ref isMaterialUpdate);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveData_All(memberMaterials, Materials, Files, Tags, TagInfos, Categories, ref isCategoryUpdate, ref isMaterialUpdate);
            }
            return false;
        }

        /// <summary>
        /// 保存从服务器获取的MemberMaterial， Material， MaterialField，和MaterialFile，MaterialTag数据到本地数据库
        /// </summary>
        /// <param name="memberMaterials"></param>
        /// <param name="Materials"></param>
        /// <param name="Files"></param>
        /// <param name="Tags"></param>
        /// <returns></returns>
        public static bool SaveData(List<MemberMaterial> memberMaterials, List<Material> Materials, List<MaterialFile> Files, List<TagMaterial> Tags)
        {
            // Narrower save without tag infos, categories or update flags, forwarded to the
            // stores' SaveData.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveData(memberMaterials, Materials, Files, Tags);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveData(memberMaterials, Materials, Files, Tags);
            }
            return false;
        }

        /// <summary>
        /// 加载配置信息
        /// </summary>
        /// <param name="config">配置信息</param>
        /// <returns></returns>
        public static ClientOptions LoadConfig(ref FileServiceConfig config)
        {
            // Offline, config keeps the caller's value and a failed result comes back.
            ClientOptions result = new ClientOptions(false);
            if (IP_HAVE_NET)
            {
                result = MaterialService.LoadConfig(ref config);
            }
            return result;
        }


        /// <summary>
        /// 保存素材分组
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool SaveGroup(MaterialGroupInfo group)
        {
            // Writes one group record to the selected store and returns its result.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveGroup(group);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveGroup(group);
            }
            return false;
        }

        /// <summary>
        /// 获取素材分组
        /// </summary>
        /// <param name="groupList"></param>
        /// <returns></returns>
        public static ClientOptions LoadGroup(ref List<MaterialGroupInfo> groupList)
        {
            ClientOptions result = new ClientOptions(false);
            // Stays failed, and groupList is left untouched, when no store case matches.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    result = MaterialMysqlDB.LoadGroup(ref groupList);
                    break;
                case DataSourceKind.Sqlite:
                    result = MaterialSqliteDB.LoadGroup(ref groupList);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 删除素材分组映射
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="materialId"></param>
        /// <returns></returns>
        public static bool DeleteGroupMapping(Guid groupId, Guid materialId, ref bool ownerGroup)
        {
            // ownerGroup is passed by ref for the store to set; this method only forwards it.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.DeleteGroupMapping(groupId, materialId, ref ownerGroup);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.DeleteGroupMapping(groupId, materialId, ref ownerGroup);
            }
            return false;
        }

        /// <summary>
        /// 保存素材分组映射
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static bool SaveGroupMapping(MaterialGroupMapping map)
        {
            // Stores one group-to-material mapping; DeleteGroupMapping removes it.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.SaveGroupMapping(map);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.SaveGroupMapping(map);
            }
            return false;
        }

        /// <summary>
        /// 删除素材分组
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool DeleteGroup(MaterialGroupInfo group)
        {
            // Removes the group through the selected store.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.DeleteGroup(group);
                case DataSourceKind.Sqlite:
                    return MaterialSqliteDB.DeleteGroup(group);
            }
            return false;
        }

        /// <summary>
        /// 获取素材额外数据
        /// </summary>
        /// <param name="materialId"></param>
        /// <param name="memberMaterial"></param>
        /// <returns></returns>
        public static ClientOptions LoadMemberMaterial(Guid materialId, ref MemberMaterial memberMaterial)
        {
            // Starts failed, so a store kind with no case returns failure and memberMaterial is
            // left as the caller passed it.
            ClientOptions result = new ClientOptions(false);
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    // The store loads a list, and this method reduces it to one record.
                    List<MemberMaterial> memberMaterialList = new List<MemberMaterial>();
                    result = MaterialMysqlDB.LoadMemberMaterial(materialId, ref memberMaterialList);
                    if (result.IsSuccess())
                    {
                        // memberMaterial is overwritten only when the lookup succeeds, with
                        // whatever ListHelper.FirstOrDefault returns for the list.
                        memberMaterial = ListHelper.FirstOrDefault(memberMaterialList);
                    }
                    break;
                case DataSourceKind.Sqlite:
                    // Named differently from the MySql list because all sections of a switch share
                    // one declaration space.
                    List<MemberMaterial> sqliteMemberMaterialList = new List<MemberMaterial>();
                    result = MaterialSqliteDB.LoadMemberMaterial(materialId, ref sqliteMemberMaterialList);
                    if (result.IsSuccess())
                    {
                        memberMaterial = ListHelper.FirstOrDefault(sqliteMemberMaterialList);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 上传素材
        /// </summary>
        /// <returns></returns>
        public static ClientOptions UploadMaterial(MaterialDetail request)
        {
            // Not gated by IP_HAVE_NET.
            return MaterialService.UploadMaterial(request);
        }

        /// <summary>
        /// 素材段上传完成
        /// </summary>
        /// <returns></returns>
        public static ClientOptions UploadMaterialSuccess(Guid MaterialId, List<Guid> MaterialFieldIds, Material material = null)
        {
            // Reports the given segment ids as uploaded for MaterialId; material defaults to null
            // and goes to the service as is.
            return MaterialService.UploadMaterialSuccess(MaterialId, MaterialFieldIds, material);
        }

        /// <summary>
        /// 修改素材覆盖图
        /// </summary>
        /// <returns></returns>
        public static ClientOptions UpdateMaterialCover(CoverFile request)
        {
            // Sends the cover change straight to the service and returns its result.
            return MaterialService.UpdateMaterialCover(request);
        }

        /// <summary>
        /// 修改素材信息
        /// </summary>
        /// <returns></returns>
        public static ClientOptions UpdateMaterialInfo(InfoUpdateRequest request)
        {
            // Sends the info change straight to the service, with no local store update here.
            return MaterialService.UpdateMaterialInfo(request);
        }
        #endregion

        #region 其他

        /// <summary>
        /// 检查数据库链接是否正常
        /// </summary>
        /// <returns></returns>
        public static bool CheckSql(string _server, string _database, string _userid, string _pwd)
        {
            // The connection arguments are used only for MySql.
            switch (_DatabaseType)
            {
                case DataSourceKind.MySql:
                    return MaterialMysqlDB.CheckSql(_server, _database, _userid, _pwd);
                case DataSourceKind.Sqlite:
                    // The SQLite check takes no arguments, so under the current store kind
                    // _server, _database, _userid and _pwd are ignored.
                    return MaterialSqliteDB.CheckSql();
            }
            return false;
        }

        /// <summary>
        /// 发送一条检举素材的信息到服务器
        /// </summary>
        /// <param name="materialId">素材Id</param>
        /// <param name="materialName">素材名称</param>
        /// <param name="remark">检举的内容</param>
        /// <param name="violationType">检举类型</param>
        /// <param name="email">检举人的邮箱</param>
        /// <returns></returns>
        public static ClientOptions SendViolationMaterial(Guid materialId, string materialName, string remark, ViolationType violationType, string email)
        {
            ClientOptions result = new ClientOptions(false);
            // Offline, the report is dropped and a failed result is returned. Nothing is queued
            // for a later retry.
            if (IP_HAVE_NET)
            {
                // The service takes these in a different order from this method's parameters:
                // email before violationType, and remark last.
                result = MaterialService.ReportViolation(materialId, materialName, email, violationType, remark);
            }
            return result;
        }
        #endregion
    }
}
