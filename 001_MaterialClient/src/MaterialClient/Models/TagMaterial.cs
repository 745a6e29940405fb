/*
 * Links one tag to one material as a row of the "TagMaterial" table, and each new instance gets
 * its own TagMaterialId. TagId and TagContent share one field: sqlite-net ignores the Guid form
 * and uses the text form.
 */
using System;
using Newtonsoft.Json;
using BrineNix.Material.Tools;

namespace MaterialClient.Models
{
    [Table("TagMaterial")]
    public class TagMaterial
    {
        public TagMaterial()
        {
            this.TagMaterialId = Guid.NewGuid();
        }

        private Guid _TagMaterialId;
        [PrimaryKey]
        [SQLite.PrimaryKey]
        public Guid TagMaterialId
        {
            get { return this._TagMaterialId; }
            set { this._TagMaterialId = value; }
        }

        private Guid _TagId;
        [SQLite.Ignore]
        public Guid TagId
        {
            get { return this._TagId; }
            set { this._TagId = value; }
        }

        /// <summary>
        /// TagId as text: the TagMaterial table's column that the store's SQL joins on.
        /// </summary>
        [SqlIgnore]
        public String TagContent
        {
            get { return this._TagId.ToString(); }
            // Invalid or null text sets TagId to Guid.Empty without raising an error.
            set { Guid.TryParse(value, out this._TagId); }
        }

        private Guid _MaterialId;
        public Guid MaterialId
        {
            get { return this._MaterialId; }
            set { this._MaterialId = value; }
        }

        private Guid _CreateBy;
        /// <summary>
        /// Left out of JSON, but this is still a mapped property for storage.
        /// </summary>
        [JsonIgnore]
        public Guid CreateBy
        {
            get { return this._CreateBy; }
            set { this._CreateBy = value; }
        }
    }
}
