using SQLite;
using BrineNix.Material.Tools;
using System;
using System.Collections.Generic;

namespace MaterialClient.Models {
	/// <summary>
	/// 素材分组
	/// </summary>
	[BrineNix.Material.Tools.Table("MaterialGroupInfo")]
	public class MaterialGroupInfo {
		public MaterialGroupInfo() {
			// Each new group gets a random id. ParentId stays Guid.Empty until set.
			GroupId = Guid.NewGuid();
		}

		/// <summary>
		/// 素材分组序列号
		/// </summary>
		[BrineNix.Material.Tools.PrimaryKey]
		[Ignore]
		public Guid GroupId { get; set; }

		/// <summary>
		/// GroupId as the MaterialGroupInfo table's key column.
		/// </summary>
		[SQLite.PrimaryKey]
		[SqlIgnore]
		public Guid GroupInfoId { get { return GroupId; } set { GroupId = value; } }

		/// <summary>
		/// 所属会员
		/// </summary>
		public Guid MemberId { get; set; }

		/// <summary>
		/// 所属用户
		/// </summary>
		public Guid UserId { get; set; }

		/// <summary>
		/// 父级分组
		/// </summary>
		public Guid ParentId { get; set; }

		/// <summary>
		/// 子分组
		/// </summary>
		[Ignore]
		[SqlIgnore]
		public List<MaterialGroupInfo> Childrens { get; set; }

		/// <summary>
		/// 是否展开
		/// </summary>
		[Ignore]
		[SqlIgnore]
		public bool IsExpanded { get; set; }

		/// <summary>
		///	分组名称
		/// </summary>
		public string GroupName { get; set; }

		/// <summary>
		///	排序
		/// </summary>
		public int SortNo { get; set; }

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
			// Values before 1900-01-01 read as that date, so DateTime.MinValue comes back as
			// 1900-01-01 00:00:00. The field keeps the raw value.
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
			// Same floor as CreateTime. UpdateTime is not nullable, so a group whose UpdateTime
			// was never set reports 1900-01-01 even while UpdateBy is null.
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
