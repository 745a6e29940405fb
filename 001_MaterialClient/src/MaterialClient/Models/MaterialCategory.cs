using SQLite;
using BrineNix.Material.Tools;
using System;

namespace MaterialClient.Models {
	/// <summary>
	/// 素材大小类别
	/// </summary>
	[BrineNix.Material.Tools.Table("MaterialCategory")]
	public class MaterialCategory {
		/// <summary>
		/// 构造函数
		/// </summary>
		public MaterialCategory() {
			// Each new category gets a random id, which is replaced when a stored row or JSON
			// supplies one. ParentId is not set here and stays Guid.Empty until assigned.
			CategoryId = Guid.NewGuid();
		}
		/// <summary>
		/// 分类ID
		/// </summary>
		[BrineNix.Material.Tools.PrimaryKey]
		[SQLite.PrimaryKey]
		public Guid CategoryId { get; set; }

		/// <summary>
		/// 父级ID
		/// </summary>
		[Ignore]
		public Guid ParentId { get; set; }

		/// <summary>
		/// ParentId as the MaterialCategory table's column.
		/// </summary>
		[SqlIgnore]
		public Guid ParentCategory { get { return ParentId; } set { ParentId = value; } }

		/// <summary>
		/// 中文名称
		/// </summary>
		public string CategoryCnName { get; set; }

		/// <summary>
		/// 名称（CategoryCnName，由视图模型写入）
		/// </summary>
		[Ignore]
		[SqlIgnore]
		public string CategoryName { get; set; }

		/// <summary>
		/// 英文名称
		/// </summary>
		public string CategoryEnName { get; set; }

		/// <summary>
		/// 类型
		/// </summary>
		public CategoryType CategoryType { get; set; }
		
		/// <summary>
		/// 排序号
		/// </summary>
		public int SortNo { get; set; }

		/// <summary>
		/// 是否自定义分类
		/// </summary>
		public bool IsCustom { get; set; }

		/// <summary>
		/// 是否前台展示
		/// </summary>
		public bool IsDisplay { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime ModifyTime { get; set; }

		/// <summary>
		/// A copy of every field of category.
		/// </summary>
		public static MaterialCategory Copy(MaterialCategory category) {
			return (MaterialCategory)category.MemberwiseClone();
		}
	}
}
