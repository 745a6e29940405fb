using SQLite;
using BrineNix.Material.Tools;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaterialClient.Models {
	/// <summary>
	/// Asset record kept in the Material table. MaterialFiles and MaterialTags are excluded from
	/// the table, the table tool and JSON, so they are loaded and saved separately. DownloadFinish
	/// and SavePath are left out of JSON only, so they stay local.
	/// </summary>
	[BrineNix.Material.Tools.Table("Material")]
	public class Material {		
		/// <summary>
		/// 素材ID
		/// </summary>
		[BrineNix.Material.Tools.PrimaryKey]
		[SQLite.PrimaryKey]
		public Guid MaterialId { get; set; }

		/// <summary>
		/// 素材编号
		/// </summary>
		public string MaterialNo { get; set; }

		/// <summary>
		/// 素材名称
		/// </summary>
		public string MaterialName { get; set; }

		/// <summary>
		/// 大类Id
		/// </summary>
		public Guid CategoryId { get; set; }

		/// <summary>
		/// 大类名称
		/// </summary>
		public string CategoryName { get; set; }

		/// <summary>
		/// 小类Id
		/// </summary>
		public Guid SmallCategoryId { get; set; }

		/// <summary>
		/// 小类名称
		/// </summary>
		public string SmallCategoryName { get; set; }

		/// <summary>
		/// 是否自定义分类
		/// </summary>
		public bool IsCustom { get; set; }

		/// <summary>
		/// 使用次数
		/// </summary>
		public int UsageCount { get; set; }

		/// <summary>
		/// 是否需要水印
		/// </summary>
		public bool IsNeedWaterMark { get; set; }

		/// <summary>
		/// 价格
		/// </summary>
		public decimal Price { get; set; }

		/// <summary>
		/// 计价周期
		/// </summary>
		public PriceCycleType PriceType { get; set; }

		/// <summary>
		/// 作者
		/// </summary>
		public string Authorship { get; set; }

		/// <summary>
		/// 版权类型
		/// </summary>
		public CopyrightType Copyright { get; set; }

		/// <summary>
		/// 审核状态
		/// </summary>
		public AuditStatus IsAudit { get; set; }
		
		/// <summary>
		/// 是否发售
		/// </summary>
		public bool IsSale { get; set; }
		
		/// <summary>
		/// 建模软件
		/// </summary>
		public string Software { get; set; }
		
		/// <summary>
		/// 建模软件版本
		/// </summary>
		public string SoftwareVersion { get; set; }

		/// <summary>
		/// 渲染器名称
		/// </summary>
		public string Render { get; set; }

		/// <summary>
		/// 渲染器版本
		/// </summary>
		public string RenderVersion { get; set; }

		/// <summary>
		/// 风格
		/// </summary>
		public string Style { get; set; }

		/// <summary>
		/// 几何体格式
		/// </summary>
		public string Geometry { get; set; }

		/// <summary>
		/// 面数
		/// </summary>
		public int Polygons { get; set; }

		/// <summary>
		/// 宽度
		/// </summary>
		public string Width { get; set; }

		/// <summary>
		/// 长度
		/// </summary>
		public string Length { get; set; }

		/// <summary>
		/// 高度
		/// </summary>
		public string Height { get; set; }

		/// <summary>
		/// 是否含灯光
		/// </summary>
		public bool HasLight { get; set; }

		/// <summary>
		/// 是否含摄像机
		/// </summary>
		public bool HasCamera { get; set; }

		/// <summary>
		/// 顶点数
		/// </summary>
		public int Vertices { get; set; }

		/// <summary>
		/// 伽玛值
		/// </summary>
		public string Gamma { get; set; }

		/// <summary>
		/// 是否含贴图
		/// </summary>
		public bool HasTextures { get; set; }

		/// <summary>
		/// 是否含材质
		/// </summary>
		public bool HasMaterials { get; set; }

		/// <summary>
		/// 是否有装备
		/// </summary>
		public bool HasRigged { get; set; }

		/// <summary>
		/// 是否有动画
		/// </summary>
		public bool HasAnimated { get; set; }

		/// <summary>
		/// 备注
		/// </summary>
		public string Remark { get; set; }

		/// <summary>
		/// 素材类型
		/// </summary>
		public string MaterialType { get; set; }

		/// <summary>
		/// 漫反射
		/// </summary>
		public string Diffuse { get; set; }

		/// <summary>
		/// 反射
		/// </summary>
		public string Reflection { get; set; }

		/// <summary>
		/// 反射细节
		/// </summary>
		public string ReflectionSubdivs { get; set; }

		/// <summary>
		/// 折射率
		/// </summary>
		public string Refraction { get; set; }

		/// <summary>
		/// 折射率细节
		/// </summary>
		public string RefractionSubdivs { get; set; }

		/// <summary>
		/// 分辨率
		/// </summary>
		public string Resolution { get; set; }

		/// <summary>
		/// 小分辨率
		/// </summary>
		public string SmallResolution { get; set; }

		/// <summary>
		/// 时长
		/// </summary>
		public string Duration { get; set; }

		/// <summary>
		/// 格式
		/// </summary>
		public string Format { get; set; }

		/// <summary>
		/// 标题
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// 帧宽度
		/// </summary>
		public string FrameWidth { get; set; }

		/// <summary>
		/// 帧高度
		/// </summary>
		public string FrameHeight { get; set; }

		/// <summary>
		/// 码率
		/// </summary>
		public string OverallBitRate { get; set; }

		/// <summary>
		/// 帧率
		/// </summary>
		public string FrameRate { get; set; }

		/// <summary>
		/// 大小
		/// </summary>
		public string Size { get; set; }

		/// <summary>
		/// 比特率
		/// </summary>
		public string BitRates { get; set; }

		/// <summary>
		/// 类
		/// </summary>
		public string Genre { get; set; }
		
		/// <summary>
		/// 素材文件列表
		/// </summary>
		[Ignore]
		[JsonIgnore]
		[SqlIgnore]
		public List<MaterialFile> MaterialFiles { get; set; }

		/// <summary>
		/// 素材标签
		/// </summary>
		[Ignore]
		[JsonIgnore]
		[SqlIgnore]
		public List<TagInfo> MaterialTags { get; set; }

		/// <summary>
		/// 下载后重新分类重构时用到：是否已下载
		/// </summary>
		[Ignore]
		[JsonIgnore]
		public bool DownloadFinish { get; set; }

		/// <summary>
		/// 下载后重新分类重构时用到：保存素材文件的路径
		/// </summary>
		[Ignore]
		[JsonIgnore]
		public string SavePath { get; set; }

		/// <summary>
		/// DownloadFinish as the Material table's column.
		/// </summary>
		[JsonIgnore]
		[SqlIgnore]
		public bool IsDownloadFinish { get { return DownloadFinish; } set { DownloadFinish = value; } }

		/// <summary>
		/// SavePath as the Material table's column.
		/// </summary>
		[JsonIgnore]
		[SqlIgnore]
		public string LastSavePath { get { return SavePath; } set { SavePath = value; } }

		/// <summary>
		/// 下载完成时清空的下载进度
		/// </summary>
		public string LoadFinishJsonObj { get; set; }

		/// <summary>
		/// 本地排序时间
		/// </summary>
		public string IconTime { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CreateTime { get; set; }

		/// <summary>
		/// 标签名称，以 Config.SplitTagSign 连接
		/// </summary>
		public string Tag { get; set; }

		/// <summary>
		/// 标签Id列表（同步时转换为 Tag）
		/// </summary>
		[Ignore]
		[SqlIgnore]
		public List<Guid> TagList { get; set; }

		/// <summary>
		/// 所属用户
		/// </summary>
		public Guid UserId { get; set; }

		/// <summary>
		/// 会员素材排序
		/// </summary>
		public int MemberSort { get; set; }

		/// <summary>
		/// 首页项Id（ItemInfo 表）
		/// </summary>
		public Guid ItemId { get; set; }

		/// <summary>
		///  构造函数
		/// </summary>
		public Material() {
			// Every new instance gets a random id. Loading from the table or JSON sets the
			// property afterwards, so a stored id replaces this one. JSON without a MaterialId
			// keeps the random one.
			MaterialId = Guid.NewGuid();
			// Both lists start empty, never null, so callers can add to them without a null check.
			// Neither the table nor JSON fills them, so loading leaves them empty.
			MaterialFiles = new List<MaterialFile>();
			MaterialTags = new List<TagInfo>();
			// A new record counts as not yet downloaded and has no SavePath.
			DownloadFinish = false;
			// Watermarking is on by default, so data that omits IsNeedWaterMark keeps true rather
			// than false.
			IsNeedWaterMark = true;
		}
	}
}
