using System;
using SQLite;

namespace MaterialClient.Common
{
    /// <summary>
    /// Row of MaterialSqliteDB.DeleteMaterial's query: a material joined with its files.
    /// </summary>
    public class MaterialAndFile
    {
        public Guid UserId { get; set; }
        public string OriginalPath { get; set; }
        public string LastSavePath { get; set; }
    }

    /// <summary>
    /// Local tables that MaterialSqliteDB.CheckSql creates and nothing here reads yet: each holds
    /// its key, and SaveSetting the column CheckSql adds to older stores.
    /// </summary>
    public abstract class LocalTable
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }

    public class ReplaceRule : LocalTable { }

    public class SearchRecord : LocalTable { }

    public class DefaultIconInfo : LocalTable { }

    public class DefaultFrameInfo : LocalTable { }

    public class SaveSetting : LocalTable
    {
        public bool CheckClearCacheOnRun { get; set; }
    }

    /// <summary>
    /// A home page item: SaveData_All sets Tag to '-1' on the item of a removed material.
    /// </summary>
    public class ItemInfo
    {
        [PrimaryKey]
        public Guid ItemID { get; set; }
        public string Tag { get; set; }
    }
}
