/*
 * Links a member, an enterprise and a material, with a deadline and timestamps, as a row of the
 * "MemberMaterial" table. The constructor generates no Id, so Id stays Guid.Empty until it is
 * assigned. MemberMaterialFrom and From read and write one backing field, and each carries a
 * different ignore attribute, so each mapping layer sees only one of them.
 */
using MaterialClient.Net;
using BrineNix.Material.Tools;
using System;

namespace MaterialClient.Models
{
    [Table("MemberMaterial")]
    public class MemberMaterial
    {
        private Guid _Id;
        private Guid _MemberId;
        private Guid _EnterpriseId;
        private Guid _MaterialId;
        private DateTime _Deadline;
        private DateTime _CreateTime;
        private DateTime _UpdateTime;
        private MemberMaterialFrom _MemberMaterialFrom;
        /// <summary>
        /// Unlike the other records, no Guid is created here, so rows stored without setting Id all
        /// share Guid.Empty as their key.
        /// </summary>
        public MemberMaterial()
        {
        }
        [PrimaryKey]
        [SQLite.PrimaryKey]
        public Guid Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        public Guid MemberId
        {
            get { return this._MemberId; }
            set { this._MemberId = value; }
        }

        public Guid EnterpriseId
        {
            get { return this._EnterpriseId; }
            set { this._EnterpriseId = value; }
        }

        public Guid MaterialId
        {
            get { return this._MaterialId; }
            set { this._MaterialId = value; }
        }

        public DateTime Deadline
        {
            get { return this._Deadline; }
            set { this._Deadline = value; }
        }

        /// <summary>
        /// These timestamps are not clamped the way MaterialRecentlyUsed's are, so an unset value
        /// reads as DateTime.MinValue.
        /// </summary>
        public DateTime CreateTime
        {
            get { return this._CreateTime; }
            set { this._CreateTime = value; }
        }

        public DateTime UpdateTime
        {
            get { return this._UpdateTime; }
            set { this._UpdateTime = value; }
        }

		/// <summary>
		/// Hidden from sqlite-net; setting either this or From changes the other.
		/// </summary>
		[SQLite.Ignore]
		public MemberMaterialFrom MemberMaterialFrom {
			get { return _MemberMaterialFrom; }
			set { _MemberMaterialFrom = value; }
		}

        /// <summary>
        /// MemberMaterialFrom as the MemberMaterial table's column.
        /// </summary>
        [SqlIgnore]
        public MemberMaterialFrom From
        {
            get { return _MemberMaterialFrom; }
            set { _MemberMaterialFrom = value; }
        }

        public bool IsAttention { get; set; }

        public Guid UserId { get; set; }

        public bool IsJoined { get; set; }
	}
}
