using SQLite;
using BrineNix.Material.Tools;
using System;

namespace MaterialClient.Models {
	[BrineNix.Material.Tools.Table("MaterialFile")]
	public class MaterialFile {
		/// <summary>
		/// IsNeedRedownload is left out of the table but not out of JSON. It travels with the file
		/// data, but a local save and reload loses it.
		/// </summary>
		public MaterialFile() {
			MaterialFileId = Guid.NewGuid();
			// Defaults to no redownload, so a file read back from the table always comes back with
			// false.
			IsNeedRedownload = false;
		}

		/// <summary>
		/// 素材文件ID
		/// </summary>
		[SQLite.PrimaryKey]
		[BrineNix.Material.Tools.PrimaryKey]
		public Guid MaterialFileId { get; set; }

		/// <summary>
		/// 素材Id
		/// </summary>
		public Guid MaterialId { get; set; }

		/// <summary>
		/// 文件名称
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// 文件路径
		/// </summary>
		public string FilePath { get; set; }

		/// <summary>
		/// 文件大小
		/// </summary>
		public int FileSize { get; set; }

		/// <summary>
		/// 文件宽
		/// </summary>
		public int FileWidth { get; set; }

		/// <summary>
		/// 文件高
		/// </summary>
		public int FileHeight { get; set; }

		/// <summary>
		/// 文件类型
		/// </summary>
		public MaterialFileType FileType { get; set; }

		/// <summary>
		/// 文件扩展名
		/// </summary>
		public string FileExt { get; set; }
		
		/// <summary>
		/// 素材DES hashKey
		/// </summary>
		public string HashKey { get; set; }

		/// <summary>
		/// 是否是缺省封面文件
		/// </summary>
		public bool IsDefaultCover { get; set; }

		/// <summary>
		/// 排序号
		/// </summary>
		public int SortNo { get; set; }

		/// <summary>
		/// 本地文件路径：下载文件、大图、动图、原始路径、PPT
		/// </summary>
		public string LoadFileName { get; set; }
		public string BigFileName { get; set; }
		public string GifFileName { get; set; }
		public string OriginalPath { get; set; }
		public string PPTPath { get; set; }

		/// <summary>
		/// 客户端扩展属性
		/// 表示客户端更新本文件时，是否需要重新下载
		/// 为ture重新下载，false不重新下载
		/// </summary>
		[Ignore]
		[SqlIgnore]
		public bool IsNeedRedownload { get; set; }
	}
}
