/*
 * Stores one material's recent-use record: usage count, last use, creator and updater, enterprise
 * and a custom flag. A fresh UsedId is assigned to each new instance. Both timestamp getters clamp
 * any stored value earlier than 1 January 1900 up to that date, so an unset DateTime reads back as
 * 1900-01-01.
 */
using System;
using BrineNix.Material.Tools;

namespace MaterialClient.Models
{
    [Table("MaterialRecentlyUsed")]
    public class MaterialRecentlyUsed
    {
        public MaterialRecentlyUsed()
        {
            // The generated key is kept only until UsedId is assigned, for example when a stored
            // row is loaded.
            this.UsedId = Guid.NewGuid();
        }

        private DateTime _CreateTime;
        private DateTime _UpdateTime;
        private Guid _UsedId;
        private Guid _MaterialId;
        private Guid _CategoryId;
        private String _MaterialName;
        private Int32 _UsageCount;
        private DateTime _LastUsageDate;
        private Guid _CreateBy;
        private String _CreateByName;
        /// <summary>
        /// This is nullable, unlike CreateBy, so "never updated" can be null while an unset creator
        /// is Guid.Empty.
        /// </summary>
        private Guid? _UpdateBy;
        private String _UpdateByName;
        private int _NeedUpdateUsedCount;
        private Guid _EnterpriseId;
        private bool _IsCustom;

        /// <summary>
        /// The key is marked for both the BrineNix.Material.Tools mapping and sqlite-net. Removing
        /// either attribute leaves that layer without a key.
        /// </summary>
        [PrimaryKey]
        [SQLite.PrimaryKey]
        public Guid UsedId
        {
            get { return this._UsedId; }
            set { this._UsedId = value; }
        }

        public Guid MaterialId
        {
            get { return this._MaterialId; }
            set { this._MaterialId = value; }
        }

        public Guid CategoryId
        {
            get { return this._CategoryId; }
            set { this._CategoryId = value; }
        }

        public String MaterialName
        {
            get { return this._MaterialName; }
            set { this._MaterialName = value; }
        }

        public Int32 UsageCount
        {
            get { return this._UsageCount; }
            set { this._UsageCount = value; }
        }

        public DateTime LastUsageDate
        {
            get { return this._LastUsageDate; }
            set { this._LastUsageDate = value; }
        }

        public Guid CreateBy
        {
            get { return this._CreateBy; }
            set { this._CreateBy = value; }
        }

        public String CreateByName
        {
            get { return this._CreateByName; }
            set { this._CreateByName = value; }
        }

        public Guid? UpdateBy
        {
            get { return this._UpdateBy; }
            set { this._UpdateBy = value; }
        }

        public String UpdateByName
        {
            get { return this._UpdateByName; }
            set { this._UpdateByName = value; }
        }

        public DateTime CreateTime
        {
            get 
            {
                // Example: default(DateTime) is 0001-01-01, which is below this bound, so the
                // getter returns 1900-01-01. The field itself keeps 0001-01-01, so for such dates
                // the getter does not return what the setter was given.
                var mindate = new DateTime(1900, 1, 1);

                if (_CreateTime < mindate)
                {
                    return mindate;
                }

                return this._CreateTime; 
            }
            set { this._CreateTime = value; }
        }

        public DateTime UpdateTime
        {
            get
            {
                var mindate = new DateTime(1900, 1, 1);

                // Same clamp as CreateTime, applied to the update time.
                if (_UpdateTime < mindate)
                {
                    return mindate;
                }

                return this._UpdateTime;
            }
            set { this._UpdateTime = value; }
        }

        /// <summary>
        /// 1 为需要更新网站端使用次数
        /// </summary>
        public int NeedUpdateUsedCount
        {
            get { return _NeedUpdateUsedCount; }
            set { _NeedUpdateUsedCount = value; }
        }

        public Guid EnterpriseId
        {
            get { return _EnterpriseId; }
            set { _EnterpriseId = value; }
        }


        public bool IsCustom
        {
            get { return _IsCustom; }
            set { _IsCustom = value; }
        }
    }
}
