using SQLite;
using BrineNix.Material.Tools;
using System;

namespace MaterialClient.Models {
	[BrineNix.Material.Tools.Table("MaterialFavoriteHit")]
	public class MaterialFavoriteHit {
		public MaterialFavoriteHit() {
			// Each new favourite, like or hit gets its own random id.
			FavoriteId = Guid.NewGuid();
		}

		/// <summary>
		/// 收藏/点赞序列号
		/// </summary>
		[BrineNix.Material.Tools.PrimaryKey]
		[SQLite.PrimaryKey]
		public Guid FavoriteId { get; set; }

		/// <summary>
		/// 素材序列号
		/// </summary>
		public Guid MaterialId { get; set; }

		/// <summary>
		/// 类型ID
		/// </summary>
		public Guid CategoryId { get; set; }

		/// <summary>
		/// 素材名称
		/// </summary>
		public string MaterialName { get; set; }

		/// <summary>
		/// 0=ccollection，1=like，2=hit
		/// </summary>
		public int HitsType { get; set; }

		/// <summary>
		/// 缩略图
		/// </summary>
		public string Cover { get; set; }

		/// <summary>
		/// 用户
		/// </summary>
		public Guid CreateBy { get; set; }

		/// <summary>
		/// 本地用户（本地库用 Guid.Empty）
		/// </summary>
		public Guid UserId { get; set; }

		/// <summary>
		/// 用户姓名
		/// </summary>
		public string CreateByName { get; set; }

		private DateTime _createTime;
		/// <summary>
		/// 操作时间
		/// </summary>
		public DateTime CreateTime {
			// Values before 1900-01-01 read as that date, so an unset DateTime.MinValue reads as
			// 1900-01-01 00:00:00. The setter stores the raw value unchanged.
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
	}
	
}
