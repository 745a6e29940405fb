using System.ComponentModel;
using MaterialClient.Common.UserControls;
using BrineNix.Material.Tools;

namespace MaterialClient.Models
{
    /// <summary>
    /// 审核状态 -1：待审核 0：审核不通过 1：审核通过
    /// </summary>
    public enum AuditStatus
    {
        /// <summary>
        /// 审核不通过 
        /// </summary>
        [EnumDescription("审核不通过")]
        Fail = 0,

        /// <summary>
        /// 审核通过
        /// </summary>
        [EnumDescription("审核通过")]
        Pass = 1,

        /// <summary>
        /// 待审核
        /// </summary>
        [EnumDescription("待审核")]
        Normal = -1
    }

    /// <summary>
    /// 材质类型
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// Every kind but All is its own power of two, so kinds combine bitwise, e.g. Model |
        /// Texture = 3. All is 0, so (x &amp; All) is always 0 and cannot test membership; compare
        /// to All directly.
        /// </summary>
        All=0,
        Model = 1,
        Texture = 2,
        Material = 4,
        HDRI = 8,
        IES = 16,

        /// <summary>
        /// A new kind needs the next unused power of two (128) so its bit overlaps no other kind.
        /// </summary>
        BIP=32,

        /// <summary>
        /// A category node that holds material categories of its own.
        /// </summary>
        MaterialCategory = 64
    }

    /// <summary>
    /// 版权类别
    /// </summary>
    public enum CopyrightType
    {
        /// <summary>
        /// 原创可商用
        /// </summary>
        [Description("原创可商用")]
        Commercially = 0,

        /// <summary>
        /// 原创不可商用
        /// </summary>
        [Description("原创不可商用")]
        NotCommercially = 1,

        /// <summary>
        /// 非原创
        /// </summary>
        [Description("非原创")]
        NotOriginal = 2,
    }

    /// <summary>
    /// 材质文件分类
    /// </summary>
    public enum MaterialFileType
    {
        /// <summary>
        /// 主文件（上传向导中拖入的素材文件）：0
        /// </summary>
        Main = 0,

        /// <summary>
        /// 3Dmax模型：1
        /// </summary>
        Model = 1,

        /// <summary>
        /// 贴图：2
        /// </summary>
        Map = 2,

        /// <summary>
        /// 材质球：3
        /// </summary>
        Material = 3,

        /// <summary>
        /// 光栅文件：4
        /// </summary>
        Raster = 4,

        /// <summary>
        /// 缩略图（原图）：5
        /// </summary>
        Cover = 5,

        /// <summary>
        /// .vrmesh：6
        /// </summary>
        Vrmesh = 6,

        /// <summary>
        /// 原始缩略图：7
        /// </summary>
        OriginalCover = 7,

        /// <summary>
        /// Obj：8
        /// </summary>
        Obj = 8,

        /// <summary>
        /// BMP：9
        /// </summary>
        Bitmap = 9,

        /// <summary>
        /// 视频：10
        /// </summary>
        Video = 10,

        /// <summary>
        /// 宣传片：11
        /// </summary>
        VideoBrief = 11,

        /// <summary>
        /// 音频：12
        /// </summary>
        Audio = 12,

        /// <summary>
        /// 其他：13
        /// </summary>
        Other = 13,

        /// <summary>
        /// 压缩包文件：14
        /// </summary>
        Zip = 14,

        /// <summary>
        /// 素材demo
        /// </summary>
        Demo = 15,

        /// <summary>
        /// office类型
        /// </summary>
        Office = 16,

        /// <summary>
        /// cad
        /// </summary>
        CAD = 17
    }

    /// <summary>
    /// 会员类型
    /// </summary>
    public enum MemberType
    {
        /// <summary>
        /// 个人会员
        /// </summary>
        PersonUser = 1,

        /// <summary>
        /// 企业管理员 
        /// </summary>
        EnterpriseAdmin = 2,

        /// <summary>
        /// 企业会员
        /// </summary>
        EnterpriseUser = 3
    }

    /// <summary>
    /// 计费周期类型 0：永久性 1：周 2：月 3：年
    /// </summary>
    public enum PriceCycleType
    {
        /// <summary>
        /// 永久性
        /// </summary>
        Ever = 0,
        /// <summary>
        /// Ever is 0, the default, so an unset cycle reads as permanent; the others count up as
        /// listed in the type summary.
        /// </summary>
        Week = 1,
        Month = 2,
        Year = 3
    }


    /// <summary>
    /// 标签类型
    /// </summary>
    public enum TagType
    {
        /// <summary>
        /// Normal is 0, so an unset tag type reads as Normal.
        /// </summary>
        Normal = 0,
        Tones = 1,
        /// <summary>
        /// Inside TagType the bare name CategoryType means this member, not the CategoryType enum;
        /// qualify the enum if needed here.
        /// </summary>
        CategoryType = 2,
        NickName=3,
        Style = 4,
    }

}
