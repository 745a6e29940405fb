using SQLite;
using BrineNix.Material.Tools;
using System;

namespace MaterialClient.Models {
	/// <summary>
	/// 素材分组映射
	/// </summary>
	[BrineNix.Material.Tools.Table("MaterialGroupMapping")]
	public class MaterialGroupMapping {
		/// <summary>
		/// Links one asset to one group. Each new mapping gets its own random id, so nothing here
		/// stops the same MaterialId and GroupId pair from being stored twice.
		/// </summary>
		public MaterialGroupMapping() {
			MappingId = Guid.NewGuid();
		}

		/// <summary>
		/// 映射序列号
		/// </summary>
		[BrineNix.Material.Tools.PrimaryKey]
		[SQLite.PrimaryKey]
		public Guid MappingId { get; set; }

		/// <summary>
		/// 素材序列号
		/// </summary>
		public Guid MaterialId { get; set; }

		/// <summary>
		/// 分组序列号
		/// </summary>
		[Ignore]
		public Guid GroupId { get; set; }

		/// <summary>
		/// GroupId as the MaterialGroupMapping table's column.
		/// </summary>
		[SqlIgnore]
		public Guid GroupInfoId { get { return GroupId; } set { GroupId = value; } }

		/// <summary>
		/// 创建人
		/// </summary>
		public Guid CreateBy { get; set; }

		/// <summary>
		/// 创建人姓名
		/// </summary>
		public string CreateByName { get; set; }

		/// <summary>
		/// 修改人
		/// </summary>
		public Guid? UpdateBy { get; set; }

		/// <summary>
		/// 修改人姓名
		/// </summary>
		public string UpdateByName { get; set; }

		private DateTime _createTime;
		/// <summary>
		/// 创建日期
		/// </summary>
		public DateTime CreateTime {
			// Raised to 1900-01-01 when earlier, e.g. an unset DateTime.MinValue. The raw value is
			// kept in the field.
			get {
				DateTime minDate = new DateTime(1900, 1, 1, 0, 0, 0);
				if( _createTime < minDate ) {
					return minDate;
				} else {
					return _createTime;
				}
			}
			set {
				_createTime = value;
			}
		}

		private DateTime _updateTime;
		/// <summary>
		/// 修改日期
		/// </summary>
		public DateTime UpdateTime {
			// Same 1900-01-01 floor, so an unset UpdateTime reads as that date.
			get {
				DateTime minDate = new DateTime(1900, 1, 1, 0, 0, 0);
				if( _updateTime < minDate ) {
					return minDate;
				} else {
					return _updateTime;
				}
			}
			set {
				_updateTime = value;
			}
		}
	}
}
