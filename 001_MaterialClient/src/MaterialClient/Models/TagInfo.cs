/*
 * A tag record mapped as "TagInfo" for the BrineNix.Material.Tools layer and as "Tag" for
 * sqlite-net. TagID is the Guid key and TagId exposes the same field as text. Copy duplicates
 * every field, and the class also acts as its own equality comparer, matching tags by TagName
 * alone.
 */
using System;
using System.Collections.Generic;
using BrineNix.Material.Tools;

namespace MaterialClient.Models
{
    [Table("TagInfo")]
    [SQLite.Table("Tag")]
    public class TagInfo:IEqualityComparer<TagInfo>
    {
        public TagInfo()
        {
            this.TagID = Guid.NewGuid();
        }

        private Guid _TagID;
        [PrimaryKey]
        [SQLite.PrimaryKey]
        public Guid TagID
        {
            get { return this._TagID; }
            set { this._TagID = value; }
        }

        /// <summary>
        /// TagID as text, as the store's SQL reads and writes it.
        /// </summary>
        [SQLite.Ignore]
        [SqlIgnore]
        public String TagId
        {
            get { return this._TagID.ToString(); }
            // If the text is null or not a valid Guid, TryParse leaves the key as Guid.Empty and
            // no error is raised.
            set { Guid.TryParse(value, out this._TagID); }
        }

        private String _TagName;
        public String TagName
        {
            get { return this._TagName; }
            set { this._TagName = value; }
        }

        private String _TagEnName;
        public String TagEnName
        {
            get { return this._TagEnName; }
            set { this._TagEnName = value; }
        }

        private String _ShortCode;
        public String ShortCode
        {
            get { return this._ShortCode; }
            set { this._ShortCode = value; }
        }

        private decimal _SP;
        public decimal SP
        {
            get { return this._SP; }
            set { this._SP = value; }
        }

        private TagType _TagType;
        public TagType TagType
        {
            get { return this._TagType; }
            set { this._TagType = value; }
        }

        private bool _IsCustomer;
        public bool IsCustomer
        {
            get { return _IsCustomer; }
            set { _IsCustomer = value; }
        }

        /// <summary>
        /// The copy takes this tag's TagID, replacing the one its constructor generated, so it has
        /// the same key as the original.
        /// </summary>
        public TagInfo Copy()
        {
            var item = new TagInfo();
            item.TagID = this.TagID;
            item.TagName = this.TagName;
            item.TagEnName = this.TagEnName;
            item.ShortCode = this.ShortCode;
            item.SP = this.SP;
            item.TagType = this.TagType;
            item.IsCustomer = this.IsCustomer;

            return item;
        }

        public bool Equals(TagInfo x, TagInfo y)
        {
 	        // Compares names by ordinal, case-sensitive string equality and ignores TagID. A null
 	        // x or y throws NullReferenceException.
 	        return x.TagName == y.TagName;
        }

        public int GetHashCode(TagInfo obj)
        {
            // ToString is not overridden in this class, so every tag gets the same hash. This
            // stays consistent with the name-only Equals.
            return obj.ToString().GetHashCode();
        }
    }
}
